/*
 * Data-contract list of IdBase items, with all behaviour from its base.
 */
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [CollectionDataContract]
    public class IdBaseCollection : LinkedinCollectionBase<IdBase>
    {
    }
}
