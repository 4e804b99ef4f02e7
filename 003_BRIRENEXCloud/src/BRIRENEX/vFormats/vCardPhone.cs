/*
 * Maps a vCard TEL value to a phone number and phone-type flags; the vCalendar calls do nothing.
 */
using System;

namespace BRIRENEX.vFormats
{
    public class vCardPhone : vTypeBase
    {
        public string PhoneNumber { get; set; }
        public vPhoneTypes PhoneType { get; set; }
        /// <summary>
        /// Reads and sets only the Pref bit of PhoneType, keeping every other flag.
        /// </summary>
        public bool Preferred
        {
            get { return (PhoneType & vPhoneTypes.Pref) > 0; }
            set
            {
                PhoneType = value
                    ? (PhoneType | vPhoneTypes.Pref)
                    : PhoneType & ~vPhoneTypes.Pref;
            }
        }

        public override void Encode(vCalenderVersion version)
        {
            return;
        }

        public override void Decode(vCalenderVersion version)
        {
            return;
        }

        public override void Encode(vCardVersion version)
        {
            // Cleared so only parameters written from PhoneType appear on output.
            Params.Clear();

            vUtility.ReadForward(PhoneType, Params, version);

            Value = PhoneNumber;
        }

        public override void Decode(vCardVersion version)
        {
            // The type flags are rebuilt from the parameters, and the number is the raw value.
            PhoneType = vUtility.StartReceive(Params, version);
            PhoneNumber = Value;
        }

        public override vValueType ValueType
        {
            get { return vValueType.CardPhone; }
        }
    }
}
