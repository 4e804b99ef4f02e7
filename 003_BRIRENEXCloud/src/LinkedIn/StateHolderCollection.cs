/*
 * Data-contract list of StateHolder items, with all behaviour from its base.
 */
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [CollectionDataContract]
    public class StateHolderCollection : LinkedinCollectionBase<StateHolder>
    {
    }
}
