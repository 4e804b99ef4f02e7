/*
 * Maps one contact entry of the Google Contacts JSON feed onto a data-contract class, each
 * property tied by its DataMember name to a feed key such as "gd$email". Every property except Id
 * is backed by a private field. Its getter fills that field with an empty object or list when it
 * is null, so callers can read or append without null checks. The data contract sits on the
 * properties, so the serializer reads through these getters and writes through the setters. An
 * absent key leaves the field null until its first read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleContacts
{
    [Serializable()]
    [DataContract()]
    public class Contact
    {
        /// <summary>
        /// Id has no lazy default, so it stays null when the feed entry carries no "id" key.
        /// </summary>
        [DataMember(Name = "id")]
        public PropertyID Id { get; set; }

        /// <summary>
        /// The data contract serializer creates the object without running field initializers, so
        /// the null check in each getter, not an initializer, is what supplies the default.
        /// </summary>
        private PropertyValue _title;
        [DataMember(Name = "title")]
        public PropertyValue Title
        {
            get
            {
                // Setting null is accepted; the next read then returns a new empty PropertyValue
                // rather than null.
                if (_title == null)
                    _title = new PropertyValue();
                return _title;
            }
            set { _title = value; }
        }

        private Name _name;
        [DataMember(Name = "gd$name")]
        public Name Name
        {
            get
            {
                if (_name == null)
                    _name = new Name();
                return _name;
            }
            set { _name = value; }
        }

        private PropertyValue _notes;
        /// <summary>
        /// Notes are read from and written to the feed's "content" key.
        /// </summary>
        [DataMember(Name = "content")]
        public PropertyValue Notes
        {
            get
            {
                if (_notes == null)
                    _notes = new PropertyValue();
                return _notes;
            }
            set { _notes = value; }
        }

        private PropertyValue _nickname;
        [DataMember(Name = "gContact$nickname")]
        public PropertyValue NickName
        {
            get
            {
                if (_nickname == null)
                    _nickname = new PropertyValue();
                return _nickname;
            }
            set { _nickname = value; }
        }

        /// <summary>
        /// Birthday uses PropertyDate rather than PropertyValue; the same lazy default applies.
        /// </summary>
        private PropertyDate _birthday;
        [DataMember(Name = "gContact$birthday")]
        public PropertyDate Birthday
        {
            get
            {
                if (_birthday == null)
                    _birthday = new PropertyDate();
                return _birthday;
            }
            set { _birthday = value; }
        }

        /// <summary>
        /// Collection properties follow the same rule: a missing array in the feed leaves the field
        /// null, and the first read stores a new empty list that later Add calls fill in place.
        /// </summary>
        private List<Website> _websites;
        [DataMember(Name = "gContact$website")]
        public List<Website> Website
        {
            get
            {
                if (_websites == null)
                    _websites = new List<Website>();
                return _websites;
            }
            set { _websites = value; }
        }

        private List<Email> _emails;
        [DataMember(Name = "gd$email")]
        public List<Email> Email
        {
            get
            {
                if (_emails == null)
                    _emails = new List<Email>();
                return _emails;
            }
            set { _emails = value; }
        }

        private List<Phone> _phones;
        [DataMember(Name = "gd$phoneNumber")]
        public List<Phone> Phone
        {
            get
            {
                if (_phones == null)
                    _phones = new List<Phone>();
                return _phones;
            }
            set { _phones = value; }
        }

        private List<PostalAddress> _addresses;
        [DataMember(Name = "gd$structuredPostalAddress")]
        public List<PostalAddress> PostalAddress
        {
            get
            {
                if (_addresses == null)
                    _addresses = new List<PostalAddress>();
                return _addresses;
            }
            set { _addresses = value; }
        }

        /// <summary>
        /// User-defined fields come back as KeyValuePair items, a type without type arguments and
        /// so not the generic one from System.Collections.Generic.
        /// </summary>
        private List<KeyValuePair> _userFields;
        [DataMember(Name = "gContact$userDefinedField")]
        public List<KeyValuePair> UserDefinedField
        {
            get
            {
                if (_userFields == null)
                    _userFields = new List<KeyValuePair>();
                return _userFields;
            }
            set { _userFields = value; }
        }

        private List<Relation> _relations;
        [DataMember(Name = "gContact$relation")]
        public List<Relation> Relation
        {
            get
            {
                if (_relations == null)
                    _relations = new List<Relation>();
                return _relations;
            }
            set { _relations = value; }
        }

        private List<InstantMessenger> _inms;
        [DataMember(Name = "gd$im")]
        public List<InstantMessenger> InstantMessenger
        {
            get
            {
                if (_inms == null)
                    _inms = new List<InstantMessenger>();
                return _inms;
            }
            set { _inms = value; }
        }

        private List<GroupInfo> _groupados;
        [DataMember(Name = "gContact$groupMembershipInfo")]
        public List<GroupInfo> GroupInfo
        {
            get
            {
                if (_groupados == null)
                    _groupados = new List<GroupInfo>();
                return _groupados;
            }
            set { _groupados = value; }
        }

        private List<Organization> _companies;
        [DataMember(Name = "gd$organization")]
        public List<Organization> Organization
        {
            get
            {
                if (_companies == null)
                    _companies = new List<Organization>();
                return _companies;
            }
            set { _companies = value; }
        }

        /// <summary>
        /// Because serialization reads through the getters, any value or list that is still null at
        /// that point is written out as an empty one rather than left out.
        /// </summary>
        private List<Link> _links;
        [DataMember(Name = "link")]
        public List<Link> Link
        {
            get
            {
                if (_links == null)
                    _links = new List<Link>();
                return _links;
            }
            set { _links = value; }
        }
    }
}
