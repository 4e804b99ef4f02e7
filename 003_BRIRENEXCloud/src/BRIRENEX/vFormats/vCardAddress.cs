/*
 * Maps a vCard ADR value, a semicolon-structured list of seven parts, to named fields. It also
 * carries address type flags in parameters and a mailing label in a LABEL parameter. The vCalendar
 * overrides leave the object unchanged.
 */
using System;
using System.Text.RegularExpressions;
using BRIRENEX.Cloud;
using BRIRENEX.Common;

namespace BRIRENEX.vFormats
{
    #region vCardAddress
    public class vCardAddress :vTypeBase
    {
        public string PoBox { get; set; }
        public string Number { get; set; }
        public string Street;
        public string City { get; set; }
        public string Region { get; set; }
        public string PostCode { get; set; }
        public string Country { get; set; }
        public string AddressTypeString { get; set; }
        public vAddressType AddressType { get; set; }

        StringList MailingLabelList = new StringList(); 
        /// <summary>
        /// This string is used for displaying a delivery label.
        /// </summary>
        public StringList MailingLabel
        {
            get { return MailingLabelList; }
            set { MailingLabelList = value; }
        }

        /// <summary>
        /// Reads and sets only the Pref bit of AddressType; setting false clears that bit and keeps
        /// every other flag.
        /// </summary>
        public bool Preferred
        {
            get { return (AddressType & vAddressType.Pref) > 0; }
            set
            {
                AddressType = value
                    ? AddressType | vAddressType.Pref
                    : AddressType & ~vAddressType.Pref;
            }
        }


        public override void Encode(vCardVersion version)
        {
            // Cleared first so parameters from an earlier decode or encode are not written again.
            Params.Clear();
            vUtility.IsBoolean(Preferred, Params, version);
            vUtility.SetRhc(AddressType, Params, version);

            if (MailingLabel.Count > 0)
            {
                // Folds the label into one parameter value: trailing line breaks are trimmed, CRLF
                // becomes LF, then each LF becomes a backslash and n, so lines A and B give A\nB.
                Params["LABEL"].Value = MailingLabel.Text.TrimEnd('\r', '\n').Replace("\r\n", "\n").Replace("\n", "\\n");
            }

            // Part order is fixed as PO box, Number, Street, City, Region, PostCode, Country;
            // Decode reads them back by the same positions.
            StringList sl = new StringList();
            sl.Delimiter = ';';
            sl.Add(PoBox);
            sl.Add(Number);
            sl.Add(Street);
            sl.Add(City);
            sl.Add(Region);
            sl.Add(PostCode);
            sl.Add(Country);

            Value = vUtility.JoinStructured(sl, version);
        }

        public override void Decode(vCardVersion version)
        {
            AddressType = vUtility.IsSymbolFont(Params, version);

            StringList sl = vUtility.SplitStructured(Value, version);
            
            // Parts are assigned by index, so a value with fewer than seven parts leaves the later
            // fields as they were, and parts past the seventh are ignored.
            for (var i = 0; i < sl.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        PoBox = sl[i];
                        break;
                    case 1:
                        Number = sl[i];
                        break;
                    case 2:
                        Street = sl[i];
                        break;
                    case 3:
                        City = sl[i];
                        break;
                    case 4:
                        Region = sl[i];
                        break;
                    case 5:
                        PostCode = sl[i];
                        break;
                    case 6:
                        Country = sl[i];
                        break;
                }
            }
        }

        public override void Encode(vCalenderVersion version)
        {
        }

        public override void Decode(vCalenderVersion version)
        {
        }

        public override vValueType ValueType
        {
            get { return vValueType.CardAddress; }
        }
    }
    #endregion
}
