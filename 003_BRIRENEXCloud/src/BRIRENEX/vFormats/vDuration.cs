namespace BRIRENEX.vFormats
{
    /// <summary>
    /// A DURATION value (e.g. PT1H30M). Its text is kept as read (Value).
    /// </summary>
    public class vDuration : vTypeBase
    {
        public override vValueType ValueType
        {
            get { return vValueType.Duration; }
        }
    }
}
