/*
 * Data-contract list of Education items, with all behaviour from its base.
 */
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [CollectionDataContract]
    public class EducationCollection : LinkedinCollectionBase<Education>
    {
    }
}
