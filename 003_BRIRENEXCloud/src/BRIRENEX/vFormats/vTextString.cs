namespace BRIRENEX.vFormats
{
    /// <summary>
    /// A single text value (also any property a component does not declare). Its text is kept as read (Value).
    /// </summary>
    public class vTextString : vTypeBase
    {
        public override vValueType ValueType
        {
            get { return vValueType.Text; }
        }
    }
}
