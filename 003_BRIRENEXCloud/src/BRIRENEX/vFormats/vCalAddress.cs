/*
 * Maps a calendar user address and its CN, DELEGATED-FROM and CUTYPE parameters to typed
 * properties for vCalendar; vCard calls throw NotImplementedException.
 */
using System;
using BRIRENEX.Common;

namespace BRIRENEX.vFormats
{
    public class vCalAddress : vTypeBase
    {
        public vCalAddress() { }

        /// <summary>
        /// Both lists start empty, so callers can add entries without creating them.
        /// </summary>
        StringList delegatedFrom = new StringList(); 
        StringList delgatedTo = new StringList(); 
        vEventCuType cutype;

        public string Value { get; set; }
        public string CommonName { get; set; }
        public StringList DelegatedFrom {
            get{ return delegatedFrom; }
            set{ delegatedFrom = value;}
        }
        public vEventCuType CuType { get { return cutype; } set { cutype = value; } }
        public StringList DelgatedTo { get { return delgatedTo; } set { delgatedTo = value; } }

        public override void Encode(vCalenderVersion version)
        {
            Params["CN"].Value = CommonName;
            Params["DELEGATED-FROM"].Value = DelegatedFrom.CommaText;
            // The enum name is written upper-cased.
            Params["CUTYPE"].Value = CuType.ToString().ToUpper();
            base.Value = Value;
        }

        public override void Decode(vCalenderVersion version)
        {
            Value = base.Value;
            CommonName = Params["CN"].Value;
            // DELEGATED-FROM travels as comma-separated text and is split into the list through
            // CommaText.
            DelegatedFrom.CommaText = Params["DELEGATED-FROM"].Value;
            // Parses case-insensitively; text that matches no enum name leaves cutype at the enum
            // default.
            Enum.TryParse(Params["CUTYPE"].Value, true, out cutype);
        }

        public override void Encode(vCardVersion version)
        {
            throw new System.NotImplementedException();
        }

        public override void Decode(vCardVersion version)
        {
            throw new System.NotImplementedException();
        }

        public override vValueType ValueType
        {
            get { return vValueType.CalAddress; }
        }
    }
}
