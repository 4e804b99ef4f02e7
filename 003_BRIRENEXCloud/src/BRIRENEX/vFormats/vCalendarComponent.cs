namespace BRIRENEX.vFormats
{
    /// <summary>
    /// What the entries of a calendar (events, to-dos, journal entries) have in common: their UID,
    /// SUMMARY and DESCRIPTION, which each entry declares in its own order.
    /// </summary>
    public abstract class vCalendarComponent : vComponent
    {
        internal vCalendarComponent(string name) : base(name)
        {
        }

        /// <summary>
        /// Gets or sets the UID.
        /// </summary>
        public string Id
        {
            get { return GetValue<vTextString>("UID").Value; }
            set { GetValue<vTextString>("UID").Value = value; }
        }

        public string Summary
        {
            get { return GetValue<vTextMemo>("SUMMARY").Value; }
            set { GetValue<vTextMemo>("SUMMARY").Value = value; }
        }

        public string Description
        {
            get { return GetValue<vTextMemo>("DESCRIPTION").Value; }
            set { GetValue<vTextMemo>("DESCRIPTION").Value = value; }
        }
    }
}
