/*
 * Maps one contact postal address. It holds a formatted address plus the street, post code, city,
 * country, region, neighborhood and PO box parts, each a PropertyValue, together with a kind, a
 * custom label and a primary flag. Every part and the label are created empty on first read, so
 * none of those getters return null and the serializer writes them all. Type is worked out from
 * the label and the rel text in the same way as for phones, but parsed into GFieldType.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleContacts
{
    [Serializable]
    [DataContract]
    public class PostalAddress
    {
        private PropertyValue address;
        private PropertyValue street;
        private PropertyValue postCode;
        private PropertyValue city;
        private PropertyValue country;
        private PropertyValue region;
        private PropertyValue neighborhood;
        private PropertyValue pOBox;
        private string typeString;
        private string customType;

        /// <summary>
        /// The formatted address is a separate value; nothing here builds it from the other parts
        /// or splits it into them.
        /// </summary>
        [DataMember(Name = "gd$formattedAddress")]
        public PropertyValue Address
        {
            get
            {
                return address ?? (address = new PropertyValue());
            }
            set
            {
                address = value;
            }
        }

        [DataMember(Name = "gd$street")]
        public PropertyValue Street
        {
            get
            {
                return street ?? (street = new PropertyValue());
            }
            set
            {
                street = value;
            }
        }

        [DataMember(Name = "gd$postcode")]
        public PropertyValue PostCode
        {
            get
            {
                return postCode ?? (postCode = new PropertyValue());
            }
            set
            {
                postCode = value;
            }
        }

        [DataMember(Name = "gd$city")]
        public PropertyValue City
        {
            get
            {
                return city ?? (city = new PropertyValue());
            }
            set
            {
                city = value;
            }
        }

        [DataMember(Name = "gd$country")]
        public PropertyValue Country
        {
            get
            {
                return country ?? (country = new PropertyValue());
            }
            set
            {
                country = value;
            }
        }

        [DataMember(Name = "gd$region")]
        public PropertyValue Region
        {
            get
            {
                return region ?? (region = new PropertyValue());
            }
            set
            {
                region = value;
            }
        }

        [DataMember(Name = "gd$neighborhood")]
        public PropertyValue Neighborhood
        {
            get
            {
                return neighborhood ?? (neighborhood = new PropertyValue());
            }
            set
            {
                neighborhood = value;
            }
        }

        [DataMember(Name = "gd$pobox")]
        public PropertyValue POBox
        {
            get
            {
                return pOBox ?? (pOBox = new PropertyValue());
            }
            set
            {
                pOBox = value;
            }
        }

        [DataMember(Name = "rel")]
        public string TypeString
        {
            get
            {
                // Reading strips the schema prefix and turns a null rel into an empty string,
                // which then parses to the enum's zero value.
                return (this.typeString ?? (this.typeString = string.Empty)).Replace("http://schemas.google.com/g/2005#", "");
            }
            set
            {
                typeString = value;
            }
        }

        public GFieldType Type
        {
            get
            {
                // The label takes precedence: when it has any text, the rel value is ignored.
                if (!string.IsNullOrEmpty(CustomType))
                {
                    return GFieldType.Custom;
                }
                GFieldType result;
                // The parse ignores case; unknown text leaves the zero member.
                Enum.TryParse<GFieldType>(TypeString, true, out result);
                return result;
            }
            set
            {
                // Writes the bare member name without the schema prefix, so Custom writes
                // "Custom". The label is left untouched.
                typeString = value.ToString();
            }
        }

        [DataMember(Name = "label")]
        public string CustomType
        {
            get
            {
                // Unlike the phone label, this one is never null, so the IsNullOrEmpty check above
                // only ever sees either empty or text.
                return customType ?? (customType = string.Empty);
            }
            set
            {
                customType = value;
            }
        }

        [DataMember(Name = "primary")]
        public bool Primary
        {
            get;
            set;
        }
    }
}
