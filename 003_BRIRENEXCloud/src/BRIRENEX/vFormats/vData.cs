/*
 * Holds binary content either as bytes with their Base64 text or as an external URL, with Encoding
 * telling which form is in use. Setting Data or Url switches the form. Encode writes the FMTTYPE,
 * ENCODING and VALUE parameters for that form, and Decode picks the form from ENCODING. The vCard
 * calls map onto the vCalendar ones. AppendToStringBuilder writes the property text and then the
 * Base64 text in chunks.
 */
using System;
using System.Text;
using BRIRENEX.Common;

namespace BRIRENEX.vFormats
{
    public class vData : vTypeBase
    {
        public vData() : base()
        {
            ((IvType)this).IsMultiLine = true;
        }

        /// <summary>
        /// Returns empty unless Encoding is ExternalUrl; setting it drops any bytes and switches to
        /// ExternalUrl.
        /// </summary>
        public string Url
        {
            get
            {
                return (Encoding != vFileEncoding.ExternalUrl) ? "" :  _innerUrl;}
            set
            {
                _innerUrl = value;
                Data = null;
                Encoding = vFileEncoding.ExternalUrl;
            }
        }

        /// <summary>
        /// Setting the Base64 text decodes it into bytes at once so both forms stay in step;
        /// Encoding is not changed.
        /// </summary>
        public string StrValue { get{ return _strValue; } 
              set { _byteValue = Utility.DecodeBase64(value.ToCharArray());
                    _strValue = value; } }
        protected string _strValue;

        private string _innerUrl;
        public string FormatType { get; set; }
        public override vValueType ValueType
        {
            get { return vValueType.Data; }
        }
        public vFileEncoding Encoding { get; set; }

        private byte[] _byteValue; 
        /// <summary>
        /// Setting bytes also refreshes StrValue and selects Base64; setting null clears the text
        /// and selects ExternalUrl.
        /// </summary>
        public byte[] Data
        {
            get { return _byteValue; }
            set
            {
                if (value != null)
                {
                    Encoding = vFileEncoding.Base64;
                           _strValue = Utility.EncodeBase64(value);
                }
                else
                {
                    _strValue = null;
                    Encoding = vFileEncoding.ExternalUrl;
                }
                _byteValue = value;
            }
        }

        public override void Encode(vCalenderVersion version)
        {
            if (!string.IsNullOrEmpty(FormatType))
                Params["FMTTYPE"].Value = FormatType;
            // Bytes win over a URL: Value is cleared and the Base64 text is rebuilt from Data.
            if (Data != null)
            {
                Value = null;
                var s = Utility.EncodeBase64(Data);
                _strValue = s;

                if (Encoding == vFileEncoding.Base64)
                {
                    Params["ENCODING"].Value = Encoding.ToString().ToUpper();
                }
                else
                {
                    Params["ENCODING"].Value = "";
                }
                Params["VALUE"].Value = "BINARY";
            }
            else
            {
                Params["ENCODING"].Value = "";
                // VALUE is URL for version 1 and uri otherwise, or empty when no URL is set.
                Params["VALUE"].Value = string.IsNullOrEmpty(Url) ? "" : version == vCalenderVersion.v1 ? "URL" : "uri";
                Value = Url;
            }
        }

        public override void Decode(vCalenderVersion version)
        {
            vValueType valueType;
            Enum.TryParse(Params["VALUE"].Value, true, out valueType);
            string encoding = (Params["ENCODING"].Value ?? "").ToUpper();
            // The parameter is upper-cased, so base64 or b also select Base64; anything else is
            // treated as a URL, and the Url setter then switches Encoding to ExternalUrl.
            Encoding = encoding == "BASE64" || encoding == "B" ? vFileEncoding.Base64 : vFileEncoding.AutoDetect;
            if (Encoding == vFileEncoding.Base64)
            {
                // Writes the byte field directly, so StrValue is not refreshed here.
                _byteValue = Utility.DecodeBase64(Value.ToCharArray());
            }
            else
            {
                Url = Value;
            }
        }

        public override void Encode(vCardVersion version)
        {
            // vCard 2.1 is encoded by the vCalendar v1 rules and other vCard versions by v2, which
            // decides between URL and uri.
            Encode(version == vCardVersion.v21 ? vCalenderVersion.v1 : vCalenderVersion.v2);
        }

        public override void Decode(vCardVersion version)
        {
            vValueType valueType;
            Enum.TryParse(Params["VALUE"].Value, true, out valueType);
                // vCard always decodes by the vCalendar v2 rules.
                Decode(vCalenderVersion.v2);
        }

        public override void AppendToStringBuilder(StringBuilder sb, vFormatType formatType, int formatVersion)
        {
            switch (formatType)
            {
                case vFormatType.vCalendar:
                    Encode((vCalenderVersion)formatVersion);
                    break;
                case vFormatType.vCard:
                    Encode((vCardVersion)formatVersion);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("formatType");
            }

            // Encoding runs first so StrValue is current; a required value with no Base64 text
            // throws FileFormatException.
            if (string.IsNullOrEmpty(StrValue) && ((IvType)this).Required)
                throw new System.IO.FileFormatException( string.Format("{0} Is a required field", PropertyName));

            // Nothing is written when there is no URL, no Base64 text and FillIfEmpty is off.
            if (!string.IsNullOrEmpty(Url) || !string.IsNullOrEmpty(StrValue) || ((IvType)this).FillIfEmpty)
            {

                if(sb.Length >0)
                    sb.Append(System.Environment.NewLine);

                sb.AppendLine(Text);
                if(Encoding == vFileEncoding.Base64)
                {
                    // Splits the Base64 text into chunks of at most 74 characters, each prefixed
                    // by !LF and a space, with \n after every full chunk; 160 characters give
                    // chunks of 74, 74 and 12, and no \n follows the last.
                    for (int i = 0; i < StrValue.Length; i += 74)
                    {
                        sb.Append( "!LF " + StrValue.Substring(i, StrValue.Length - i < 74 ? StrValue.Length - i : 74) + (StrValue.Length - i < 74 ? "" : "\n"));
                    }
                }
                

            }
        }
    }

}
