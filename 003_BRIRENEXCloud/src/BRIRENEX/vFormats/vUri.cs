namespace BRIRENEX.vFormats
{
    /// <summary>
    /// A URI value. Its text is kept as read (Value).
    /// </summary>
    public class vUri : vTypeBase
    {
        public override vValueType ValueType
        {
            get { return vValueType.Uri; }
        }
    }
}
