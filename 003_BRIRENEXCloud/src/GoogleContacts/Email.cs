/*
 * Holds one email of a contact, with its kind derived from the rel string or from a custom label.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleContacts
{
    [Serializable()]
    [DataContract()]
    public class Email
    {

        [DataMember(Name = "address")]
        public string Address { get; set; }
        
        private string _rel;
        [DataMember(Name = "rel")]
        public string TypeString
        {
            get
            {
                _rel = _rel ?? string.Empty;
                // Only the schema prefix up to "#" is removed, so a rel ending in "#work" reads as
                // "work"; text without that prefix passes through unchanged.
                return _rel.Replace("http://schemas.google.com/g/2005#", "");
            }
            set { _rel = value; }
        }

        public GFieldType Type
        {
            get
            {
                // A non-empty label wins over rel and makes the kind Custom.
                if (!string.IsNullOrEmpty(CustomType))
                {
                    return GFieldType.Custom;
                }
                GFieldType enval;
                // Parsing ignores case; when the text matches no GFieldType name, TryParse leaves
                // enval at the enum's default value, which is returned.
                Enum.TryParse(TypeString, true, out enval);
                return enval;
            }
            set { _rel = value.ToString(); }
        }

        [DataMember(Name = "label")]
        public string CustomType { get; set; }

        [DataMember(Name = "primary")]
        public bool Primary { get; set; }
    }
}
