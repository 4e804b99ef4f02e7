/*
 * Collection data contract for lists of IMAccount items, behaviour inherited unchanged.
 */
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [CollectionDataContract]
    public class IMAccountCollection : LinkedinCollectionBase<IMAccount>
    {

    }
}
