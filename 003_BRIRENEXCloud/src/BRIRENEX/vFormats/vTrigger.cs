namespace BRIRENEX.vFormats
{
    /// <summary>
    /// An alarm TRIGGER (a duration or a date-time). Its text is kept as read (Value).
    /// </summary>
    public class vTrigger : vTypeBase
    {
        public override vValueType ValueType
        {
            get { return vValueType.Trigger; }
        }
    }
}
