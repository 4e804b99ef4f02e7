/*
 * Builds a VCALENDAR that declares VERSION and PRODID as single text values and four component
 * lists, each filled by its own factory when an item is added. The order numbers put the two
 * properties (1, 2) ahead of the lists (1000 to 1003). The typed properties read those declared
 * values back by name through GetValue, so every name must match its declaration exactly.
 */
namespace BRIRENEX.vFormats
{
    /// <summary>
    /// An iCalendar (BEGIN:VCALENDAR ... END:VCALENDAR) with its time zones, events, to-dos and journals.
    /// Properties and components other than those below are kept as read.
    /// </summary>
    public class vCalendar : vFormat, IvFormatInfo
    {
        public vCalendar() : base("VCALENDAR")
        {
            Declare("VERSION", vValueType.Text, false, 1);
            Declare("PRODID", vValueType.Text, false, 2);
            DeclareComponents("VTIMEZONE", () => new vTimeZone(), 1000);
            DeclareComponents("VEVENT", () => new vEvent(), 1001);
            DeclareComponents("VTODO", () => new vTodo(), 1002);
            DeclareComponents("VJOURNAL", () => new vJournal(), 1003);
            // The defaults are set only after Declare has created the VERSION and PRODID values,
            // because GetValue indexes them by name.
            Version = vCalenderVersion.v2;
            GetValue<vTextString>("PRODID").Value = "-//BRIRENEX//BRIRENEX Cloud//EN";
        }

        /// <summary>
        /// Gets or sets the VERSION: 2.0 (the default) or 1.0.
        /// </summary>
        public vCalenderVersion Version
        {
            // Only the exact text "1.0" reads as v1. Any other text, including null or "2.0",
            // reads as v2.
            get { return GetValue<vTextString>("VERSION").Value == "1.0" ? vCalenderVersion.v1 : vCalenderVersion.v2; }
            // Any value other than v1 writes "2.0", so an undefined enum value falls back to
            // version 2.
            set { GetValue<vTextString>("VERSION").Value = value == vCalenderVersion.v1 ? "1.0" : "2.0"; }
        }

        public vComponentCollection<vTimeZone> vTimeZones
        {
            get { return GetValue<vComponentCollection<vTimeZone>>("VTIMEZONE"); }
        }

        public vComponentCollection<vEvent> vEvents
        {
            get { return GetValue<vComponentCollection<vEvent>>("VEVENT"); }
        }

        public vComponentCollection<vTodo> vTodos
        {
            get { return GetValue<vComponentCollection<vTodo>>("VTODO"); }
        }

        public vComponentCollection<vJournal> vJournals
        {
            get { return GetValue<vComponentCollection<vJournal>>("VJOURNAL"); }
        }

        int IvFormatInfo.FormatVersion
        {
            // Gives the numeric value of the Version enum, whatever its members are declared as.
            get { return (int)Version; }
        }

        QueryConstants IvFormatInfo.QueryConstant
        {
            // No query constant applies: default(QueryConstants) is the enum's zero value.
            get { return default(QueryConstants); }
        }

        vFormatType IvFormatInfo.FormatType
        {
            get { return vFormatType.vCalendar; }
        }
    }
}
