/*
 * Holds one property value and writes it as a content line. AppendToStringBuilder first calls the
 * Encode overload for the format so that Value holds the text to write, then checks Required, then
 * appends Text. Subclasses change only ValueType and, where needed, Encode and Decode. Required,
 * FillIfEmpty and Order are explicit IvType members, so they are reachable only through an IvType
 * cast, as vSerializer does.
 */
using System;
using System.Text;

namespace BRIRENEX.vFormats
{
    /// <summary>
    /// One property value of a vCard or iCalendar component: its name, parameters and raw text.
    /// A type that does not override Encode/Decode keeps its text as read.
    /// </summary>
    public abstract class vTypeBase : IvType, IvStreamWriter
    {
        private readonly vParamCollection _params = new vParamCollection();

        /// <summary>
        /// Gets or sets the raw text of the value, as written after the colon.
        /// </summary>
        public string Value { get; set; }

        public vParamCollection Params
        {
            get { return _params; }
        }

        public string PropertyName { get; set; }

        public abstract vValueType ValueType { get; }

        public virtual void Encode(vCalenderVersion version)
        {
        }

        public virtual void Decode(vCalenderVersion version)
        {
        }

        public virtual void Encode(vCardVersion version)
        {
        }

        public virtual void Decode(vCardVersion version)
        {
        }

        /// <summary>
        /// Gets the content line NAME;PARAMS:VALUE.
        /// </summary>
        public string Text
        {
            get
            {
                var sb = new StringBuilder(PropertyName);
                foreach (vParam param in Params)
                {
                    // A parameter with text is written as NAME=value. An empty one is written as a
                    // bare NAME only when flagged. Example: TEL with TYPE=HOME, a bare PREF and
                    // Value +1 gives TEL;TYPE=HOME;PREF:+1.
                    if (!string.IsNullOrEmpty(param.Value))
                        sb.Append(';').Append(param.Name).Append('=').Append(vParamCollection.Quote(param.Name, param.Value));
                    else if (param.RenderIfEmpty || param.Required)
                        sb.Append(';').Append(param.Name);
                }
                return sb.Append(':').Append(Value).ToString();
            }
        }

        public virtual void AppendToStringBuilder(StringBuilder sb, vFormatType formatType, int formatVersion)
        {
            switch (formatType)
            {
                case vFormatType.vCalendar:
                    // formatVersion is cast straight to the version enum of the chosen format.
                    Encode((vCalenderVersion)formatVersion);
                    break;
                case vFormatType.vCard:
                    Encode((vCardVersion)formatVersion);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("formatType");
            }

            // This runs after Encode, so the check sees the encoded text.
            if (string.IsNullOrEmpty(Value) && ((IvType)this).Required)
                throw new System.IO.FileFormatException(string.Format("{0} Is a required field", PropertyName));

            // An empty value is skipped unless FillIfEmpty is set; then the line ends at the
            // colon, as in DUE:.
            if (!string.IsNullOrEmpty(Value) || ((IvType)this).FillIfEmpty)
                sb.AppendLine(Text);
        }

        public bool IsComponent()
        {
            return false;
        }

        #region IvType
        bool IvType.Required { get; set; }
        bool IvType.FillIfEmpty { get; set; }
        int IvType.Order { get; set; }
        bool IvType.IsIterative { get { return false; } }
        bool IvType.IsMultiLine { get; set; }

        string IvType.Text
        {
            get { return Text; }
            // Text is computed from the other parts, so it can only be read.
            set { throw new NotSupportedException(); }
        }
        #endregion
    }
}
