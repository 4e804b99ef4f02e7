namespace BRIRENEX.vFormats
{
    /// <summary>
    /// A vCard PHOTO: inline (base64) data or a URL.
    /// </summary>
    public class vPhoto : vData
    {
        public override vValueType ValueType
        {
            get { return vValueType.Photo; }
        }
    }
}
