/*
 * Maps a vCard EMAIL value and its preferred mark; the type is always written as INTERNET, and
 * vCalendar calls throw NotImplementedException.
 */
using System;
using BRIRENEX.Common;
using BRIRENEX.Cloud;

namespace BRIRENEX.vFormats
{
    public class vCardEmail : vTypeBase
    {
        public string EmailAddress { get; set; }
        public vEmailType EmailType { get; set; }
        public bool Preferred { get; set; }

        public override void Encode(vCalenderVersion version)
        {
            throw new NotImplementedException();
        }

        public override void Decode(vCalenderVersion version)
        {
            throw new NotImplementedException();
        }

        public override void Encode(vCardVersion version)
        {
            Params.Clear();
            // vCard 2.1 marks the type with an empty-valued INTERNET parameter flagged Required,
            // while other versions write TYPE=INTERNET.
            if (version == vCardVersion.v21)
            {
                Params["INTERNET"].Value = "";
                Params["INTERNET"].Required = true;
            }
            else
            {
                Params["TYPE"].Value = "INTERNET";
            }
            // vUtility is given Preferred only when it is true.
            if (Preferred)
                vUtility.IsBoolean(Preferred, Params, version);
            Value = EmailAddress;
        }

        public override void Decode(vCardVersion version)
        {
            // Preferred comes from the parameters through vUtility, and the address is the raw
            // value.
            Preferred = vUtility.IncludeMethods(Params, version);
            EmailAddress = Value;
        }

        public override vValueType ValueType
        {
            get { return vValueType.CardEmail; }
        }
    }
}
