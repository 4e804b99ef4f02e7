/*
 * Maps a contact's name block, in which each of six parts sits in its own gd-prefixed JSON object
 * holding the text. Every part is created empty on first read, so callers can use GivenName.Value
 * without null checks. Because the serializer reads through these getters, all six parts are
 * written even if they were never set.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleContacts
{
    [Serializable]
    [DataContract]
    public class Name
    {
        private PropertyValue fullName;
        private PropertyValue givenName;
        private PropertyValue middleName;
        private PropertyValue familyName;
        private PropertyValue namePrefix;
        private PropertyValue nameSuffix;

        /// <summary>
        /// A JSON null or an absent key leaves the field null, and the first read then replaces it
        /// with an empty value.
        /// </summary>
        [DataMember(Name = "gd$fullName")]
        public PropertyValue FullName
        {
            get
            {
                // The ?? assignment creates the object once and keeps it. If null is set later,
                // the next read creates a fresh empty one.
                return fullName ?? (fullName = new PropertyValue());
            }
            set
            {
                fullName = value;
            }
        }

        [DataMember(Name = "gd$givenName")]
        public PropertyValue GivenName
        {
            get
            {
                return givenName ?? (givenName = new PropertyValue());
            }
            set
            {
                givenName = value;
            }
        }

        /// <summary>
        /// The middle name is exchanged under the additionalName key.
        /// </summary>
        [DataMember(Name = "gd$additionalName")]
        public PropertyValue MiddleName
        {
            get
            {
                return middleName ?? (middleName = new PropertyValue());
            }
            set
            {
                middleName = value;
            }
        }

        [DataMember(Name = "gd$familyName")]
        public PropertyValue FamilyName
        {
            get
            {
                return familyName ?? (familyName = new PropertyValue());
            }
            set
            {
                familyName = value;
            }
        }

        [DataMember(Name = "gd$namePrefix")]
        public PropertyValue NamePrefix
        {
            get
            {
                return namePrefix ?? (namePrefix = new PropertyValue());
            }
            set
            {
                namePrefix = value;
            }
        }

        [DataMember(Name = "gd$nameSuffix")]
        public PropertyValue NameSuffix
        {
            get
            {
                return nameSuffix ?? (nameSuffix = new PropertyValue());
            }
            set
            {
                nameSuffix = value;
            }
        }
    }
}
