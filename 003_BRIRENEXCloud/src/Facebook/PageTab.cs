/*
 * Data-contract models for a page tab and for a global brand child page, plus the typed collection
 * that Page.Tabs fills with tabs. PageTab flags such as IsPermanent and Position are kept as
 * strings, so nothing is parsed on deserialization and callers convert them as needed.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Facebook
{
    [Serializable]
    [DataContract]
    public class PageTab : FacebookItemBase
    {
        [DataMember(Name = "id")]
        public override string Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "Application")]
        public string Application { get; set; }

        [DataMember(Name = "custom_name")]
        public string CustomName { get; set; }

        [DataMember(Name = "is_permanent")]
        public string IsPermanent { get; set; }

        [DataMember(Name = "position")]
        public string Position { get; set; }

        [DataMember(Name = "is_non_connection_landing_tab")]
        public string IsNonConenctionLandingTab { get; set; }
    }

    [Serializable]
    [DataContract]
    public class PageTabChildren : FacebookItemBase
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "category")]
        public string Category { get; set; }
    }

    public class PageTabCollection : FacebookCollectionBase<PageTab>
    {
    }

}
