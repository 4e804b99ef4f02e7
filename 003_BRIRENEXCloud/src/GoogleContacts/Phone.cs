/*
 * Maps one contact phone number together with its kind, held as rel text, an optional custom label
 * and a primary flag. Type is worked out on each read. A non-empty label means Custom; otherwise
 * the rel text, with its schema prefix stripped, is parsed as the enum.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleContacts
{
    [Serializable]
    [DataContract]
    public class Phone
    {
        private string number;
        private string typeString;

        [DataMember(Name = "$t")]
        public string Number
        {
            get
            {
                return number ?? (number = string.Empty);
            }
            set
            {
                number = value;
            }
        }

        [DataMember(Name = "rel")]
        public string TypeString
        {
            get
            {
                // A null rel is stored as empty. The schema prefix is removed on every read, so
                // JSON written back carries the short form.
                return (this.typeString ?? (this.typeString = string.Empty)).Replace("http://schemas.google.com/g/2005#", "");
            }
            set
            {
                typeString = value;
            }
        }

        public GPhoneType Type
        {
            get
            {
                if (!string.IsNullOrEmpty(CustomType))
                {
                    return GPhoneType.Custom;
                }
                GPhoneType result;
                Enum.TryParse<GPhoneType>(TypeString, true, out result);
                return result;
            }
            set
            {
                // Only rel changes here, so a non-empty CustomType still makes Type read back as
                // Custom.
                typeString = value.ToString();
            }
        }

        [DataMember(Name = "label")]
        public string CustomType
        {
            get;
            set;
        }

        [DataMember(Name = "primary")]
        public bool Primary
        {
            get;
            set;
        }
    }
}
