using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base.JSONObjects;

namespace BRIRENEX.Cloud.LinkedIn
{
    [CollectionDataContract]
    public class LanguageCollection : LinkedinCollectionBase<Language>
    {
    }
}
