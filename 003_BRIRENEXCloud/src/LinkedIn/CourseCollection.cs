/*
 * Data-contract list of Course items, with all behaviour from its base.
 */
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [CollectionDataContract]
    public class CourseCollection : LinkedinCollectionBase<Course>
    {
    }
}
