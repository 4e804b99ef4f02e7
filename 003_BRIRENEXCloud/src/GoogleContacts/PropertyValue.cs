/*
 * Wraps one text value under $t, storing line breaks as \n and handing them out as \r\n.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleContacts
{
    [Serializable]
    [DataContract]
    public class PropertyValue
    {
        private string value;

        [DataMember(Name = "$t")]
        public string Value
        {
            get
            {
                return (this.value ?? (this.value = string.Empty)).Replace("\n", "\r\n");
            }
            set
            {
                // Example: setting "a\r\nb" stores "a\nb", and reading returns "a\r\nb". A null
                // stays null until it is read, and then it becomes empty.
                this.value = value == null ? null : value.Replace("\r\n", "\n");
            }
        }
    }
}
