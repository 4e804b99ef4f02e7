namespace BRIRENEX.vFormats
{
    /// <summary>
    /// A UTC-OFFSET value (e.g. +0100). Its text is kept as read (Value).
    /// </summary>
    public class vUtcOffset : vTypeBase
    {
        public override vValueType ValueType
        {
            get { return vValueType.UtcOffset; }
        }
    }
}
