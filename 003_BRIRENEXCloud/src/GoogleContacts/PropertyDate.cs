/*
 * Maps a contact date held as text in the when field and exposes it as a DateTime through
 * BRIRENEXBase date helpers.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Common;

namespace BRIRENEX.Cloud.GoogleContacts
{
    [Serializable]
    [DataContract]
    public class PropertyDate
    {
        [DataMember(Name = "when")]
        private string when
        {
            get;
            set;
        }

        public DateTime Date
        {
            get
            {
                // Null is turned into empty. Empty reads as 1 January 1753, and text shorter than
                // ten characters gets 1800 put in front before parsing.
                when = when ?? string.Empty;
                if (when == string.Empty)
                {
                    return new DateTime(1753, 1, 1);
                }
                if (when.Length < 10)
                {
                    return BRIRENEXBase.WLToDate(1800.ToString() + when);
                }
                return BRIRENEXBase.WLToDate(when);
            }
            set
            {
                when = BRIRENEXBase.DateToWL(value);
            }
        }
    }
}
