namespace BRIRENEX.vFormats
{
    /// <summary>
    /// A FLOAT value. Its text is kept as read (Value).
    /// </summary>
    public class vFloat : vTypeBase
    {
        public override vValueType ValueType
        {
            get { return vValueType.Float; }
        }
    }
}
