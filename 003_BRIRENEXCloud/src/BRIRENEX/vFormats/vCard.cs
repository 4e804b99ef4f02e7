namespace BRIRENEX.vFormats
{
    /// <summary>
    /// A vCard file: one or more contacts (BEGIN:VCARD ... END:VCARD), each written in its own version.
    /// </summary>
    public class vCard : vFormat, IvFormatInfo
    {
        public vCard() : base(null)
        {
            vProperties.Add("VCARD", new vContactCollection { Order = 1 });
        }

        public vContactCollection Contacts
        {
            get { return GetValue<vContactCollection>("VCARD"); }
        }

        int IvFormatInfo.FormatVersion
        {
            get { return (int)vCardVersion.v30; }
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
