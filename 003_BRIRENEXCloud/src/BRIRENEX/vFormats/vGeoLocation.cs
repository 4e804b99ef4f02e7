namespace BRIRENEX.vFormats
{
    /// <summary>
    /// A GEO value (latitude;longitude). Its text is kept as read (Value).
    /// </summary>
    public class vGeoLocation : vTypeBase
    {
        public override vValueType ValueType
        {
            get { return vValueType.GeoLocation; }
        }
    }
}
