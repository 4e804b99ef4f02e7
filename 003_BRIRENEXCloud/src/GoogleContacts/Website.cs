/*
 * Maps a contact website: its href, its kind as rel text and an optional custom label. Type reads
 * Custom when a label is set. Otherwise it parses the rel text into GWebsiteType after removing
 * the schema prefix and every hyphen.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleContacts
{
    [Serializable]
    [DataContract]
    public class Website
    {
        private string typeString;

        [DataMember(Name = "href")]
        public string URL
        {
            get;
            set;
        }

        [DataMember(Name = "rel")]
        public string TypeString
        {
            get
            {
                return (this.typeString ?? (this.typeString = string.Empty)).Replace("http://schemas.google.com/g/2005#", "");
            }
            set
            {
                typeString = value;
            }
        }

        public GWebsiteType Type
        {
            get
            {
                if (!string.IsNullOrEmpty(CustomType))
                {
                    return GWebsiteType.Custom;
                }
                GWebsiteType result;
                // Example: "home-page" is tried as "homepage", so a hyphenated rel can match a
                // member whose name has no hyphen. Unknown text gives the zero member.
                Enum.TryParse<GWebsiteType>(TypeString.Replace("-", ""), true, out result);
                return result;
            }
            set
            {
                typeString = value.ToString();
            }
        }

        [DataMember(Name = "label")]
        public string CustomType
        {
            get;
            set;
        }
    }
}
