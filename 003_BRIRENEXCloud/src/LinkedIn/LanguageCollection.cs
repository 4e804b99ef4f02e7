/*
 * Collection data contract for lists of Language items, behaviour inherited unchanged.
 */
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    [CollectionDataContract]
    public class LanguageCollection : LinkedinCollectionBase<Language>
    {
    }
}
