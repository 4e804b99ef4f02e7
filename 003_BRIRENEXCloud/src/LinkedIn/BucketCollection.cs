/*
 * Data-contract list of Bucket items, with all behaviour from its base.
 */
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [CollectionDataContract]
    public class BucketCollection : LinkedinCollectionBase<Bucket>
    {
    }
}
