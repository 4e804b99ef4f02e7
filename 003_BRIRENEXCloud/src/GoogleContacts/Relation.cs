/*
 * Maps a contact relation: the related person's name text, the relation kind as rel text, and an
 * optional custom label. Type reads Custom when a label is set. Otherwise it parses the rel text,
 * stripped of its schema prefix, into GRelationType, ignoring case.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleContacts
{
    [Serializable]
    [DataContract]
    public class Relation
    {
        private string typeString;

        [DataMember(Name = "$t")]
        public string Name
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

        public GRelationType Type
        {
            get
            {
                if (!string.IsNullOrEmpty(CustomType))
                {
                    return GRelationType.Custom;
                }
                GRelationType result;
                Enum.TryParse<GRelationType>(TypeString, true, out result);
                return result;
            }
            set
            {
                // Writes only rel, so the label still decides whether Type reads back as Custom.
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
