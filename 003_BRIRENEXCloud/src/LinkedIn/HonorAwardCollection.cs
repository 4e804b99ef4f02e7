/*
 * Data-contract list of HonorAward items, with all behaviour from its base.
 */
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [CollectionDataContract]
    public class HonorAwardCollection : LinkedinCollectionBase<HonorAward>
    {
    }
}
