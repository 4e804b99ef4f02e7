/*
 * Data-contract list of Certification items, with all behaviour from its base.
 */
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [CollectionDataContract]
    public class CertificationCollection : LinkedinCollectionBase<Certification>
    {
    }
}
