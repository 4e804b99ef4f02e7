namespace BRIRENEX.vFormats
{
    /// <summary>
    /// A time zone (VTIMEZONE) with its STANDARD and DAYLIGHT rules, kept as read.
    /// </summary>
    public class vTimeZone : vComponent
    {
        public vTimeZone() : base("VTIMEZONE")
        {
            Declare("TZID", vValueType.Text, false, 1);
            DeclareComponents("STANDARD", () => new vComponent("STANDARD"), 1000);
            DeclareComponents("DAYLIGHT", () => new vComponent("DAYLIGHT"), 1001);
        }

        /// <summary>
        /// Gets or sets the TZID.
        /// </summary>
        public string Id
        {
            get { return GetValue<vTextString>("TZID").Value; }
            set { GetValue<vTextString>("TZID").Value = value; }
        }
    }
}
