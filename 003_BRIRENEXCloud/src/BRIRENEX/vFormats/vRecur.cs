namespace BRIRENEX.vFormats
{
    /// <summary>
    /// A RECUR value (e.g. FREQ=WEEKLY;BYDAY=MO). Its text is kept as read (Value).
    /// </summary>
    public class vRecur : vTypeBase
    {
        public override vValueType ValueType
        {
            get { return vValueType.Recur; }
        }
    }
}
