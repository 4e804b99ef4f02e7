/*
 * Builds one vCard contact. Its constructor declares nine properties by name, value type, whether
 * they repeat and an order number, then sets version 3.0 and a fresh GUID as UID. The typed
 * properties read and write those declared values through GetValue, so each name used in a getter
 * must match a declared one exactly. Because the class implements IvFormatInfo,
 * vComponent.AppendToStringBuilder writes the contact with its own Version instead of the version
 * the caller passes in.
 */
using System;

namespace BRIRENEX.vFormats
{
    /// <summary>
    /// One contact (BEGIN:VCARD ... END:VCARD). Properties other than those below are kept as read.
    /// </summary>
    public class vContact : vComponent, IvFormatInfo
    {
        public vContact() : base("VCARD")
        {
            Declare("VERSION", vValueType.Text, false, 1);
            Declare("N", vValueType.CardName, false, 2);
            Declare("FN", vValueType.TextMemo, false, 3);
            Declare("UID", vValueType.Text, false, 4);
            // TEL, EMAIL and ADR are declared as repeating. Phones, Emails and Addresses cast
            // their values to vTypeCollection.
            Declare("TEL", vValueType.CardPhone, true, 5);
            Declare("EMAIL", vValueType.CardEmail, true, 6);
            Declare("ADR", vValueType.CardAddress, true, 7);
            Declare("BDAY", vValueType.Date, false, 8);
            Declare("PHOTO", vValueType.Photo, false, 9);
            // The defaults come after the declarations because the setters find VERSION and UID by
            // name.
            Version = vCardVersion.v30;
            // Each new contact gets a random GUID as UID, so new contacts differ unless Id is set.
            Id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Gets or sets the VERSION: 2.1, 3.0 (the default) or 4.0.
        /// </summary>
        public vCardVersion Version
        {
            get
            {
                // Only "2.1" and "4.0" are recognised. Any other text, null included, reads as
                // 3.0.
                switch (GetValue<vTextString>("VERSION").Value)
                {
                    case "2.1":
                        return vCardVersion.v21;
                    case "4.0":
                        return vCardVersion.v40;
                    default:
                        return vCardVersion.v30;
                }
            }
            set
            {
                // Any value other than v21 or v40 writes "3.0", so an undefined enum value falls
                // back to the default.
                GetValue<vTextString>("VERSION").Value = value == vCardVersion.v21 ? "2.1" : value == vCardVersion.v40 ? "4.0" : "3.0";
            }
        }

        /// <summary>
        /// Gets or sets the UID.
        /// </summary>
        public string Id
        {
            get { return GetValue<vTextString>("UID").Value; }
            set { GetValue<vTextString>("UID").Value = value; }
        }

        /// <summary>
        /// Gets or sets the formatted name (FN).
        /// </summary>
        public string FullName
        {
            get { return GetValue<vTextMemo>("FN").Value; }
            set { GetValue<vTextMemo>("FN").Value = value; }
        }

        /// <summary>
        /// Gets the structured name (N).
        /// </summary>
        public vCardName Name
        {
            get { return GetValue<vCardName>("N"); }
        }

        /// <summary>
        /// FirstName and LastName read and write through the N value only. Changing them does not
        /// update FullName (FN).
        /// </summary>
        public string FirstName
        {
            get { return Name.FirstName; }
            set { Name.FirstName = value; }
        }

        public string LastName
        {
            get { return Name.LastName; }
            set { Name.LastName = value; }
        }

        public vTypeCollection<vCardPhone> Phones
        {
            get { return GetValue<vTypeCollection<vCardPhone>>("TEL"); }
        }

        public vTypeCollection<vCardEmail> Emails
        {
            get { return GetValue<vTypeCollection<vCardEmail>>("EMAIL"); }
        }

        public vTypeCollection<vCardAddress> Addresses
        {
            get { return GetValue<vTypeCollection<vCardAddress>>("ADR"); }
        }

        public vDate Birthday
        {
            get { return GetValue<vDate>("BDAY"); }
        }

        public vPhoto Photo
        {
            get { return GetValue<vPhoto>("PHOTO"); }
        }

        int IvFormatInfo.FormatVersion
        {
            // Casts Version to int. vComponent.AppendToStringBuilder uses this in place of the
            // parent's version, so each contact in a vCard file is written in its own version.
            get { return (int)Version; }
        }

        QueryConstants IvFormatInfo.QueryConstant
        {
            get { return default(QueryConstants); }
        }

        vFormatType IvFormatInfo.FormatType
        {
            get { return vFormatType.vCard; }
        }
    }
}
