/*
 * Data-contract list of BandAccountType items, with all behaviour taken from its base.
 */
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [CollectionDataContract]
    public class BandAccountTypeCollection : LinkedinCollectionBase<BandAccountType>
    {
    }
}
