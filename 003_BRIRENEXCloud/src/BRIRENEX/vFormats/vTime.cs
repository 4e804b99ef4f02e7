namespace BRIRENEX.vFormats
{
    /// <summary>
    /// A TIME value. Its text is kept as read (Value).
    /// </summary>
    public class vTime : vTypeBase
    {
        public override vValueType ValueType
        {
            get { return vValueType.Time; }
        }
    }
}
