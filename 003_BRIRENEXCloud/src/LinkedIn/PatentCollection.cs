/*
 * Collection data contract for lists of Patent items, behaviour inherited unchanged.
 */
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [CollectionDataContract]
    public class PatentCollection : LinkedinCollectionBase<Patent>
    {
    }
}
