namespace BRIRENEX.vFormats
{
    /// <summary>
    /// A free text (SUMMARY, DESCRIPTION, FN, ...): Value is the plain text; backslash, semicolon, comma and
    /// line breaks are escaped in the written text (vCard 2.1 text is written as is).
    /// </summary>
    public class vTextMemo : vTypeBase
    {
        public new string Value { get; set; }

        public override void Encode(vCalenderVersion version)
        {
            base.Value = Value == null ? null : vUtility.EscapeText(Value);
        }

        public override void Decode(vCalenderVersion version)
        {
            Value = base.Value == null ? null : vUtility.UnescapeText(base.Value);
        }

        public override void Encode(vCardVersion version)
        {
            if (version == vCardVersion.v21)
                base.Value = Value;
            else
                Encode(vCalenderVersion.v2);
        }

        public override void Decode(vCardVersion version)
        {
            if (version == vCardVersion.v21)
                Value = base.Value;
            else
                Decode(vCalenderVersion.v2);
        }

        public override vValueType ValueType
        {
            get { return vValueType.TextMemo; }
        }
    }
}
