using System;

namespace BRIRENEX.vFormats
{
    /// <summary>
    /// A journal entry (VJOURNAL). Properties other than those below are kept as read.
    /// </summary>
    public class vJournal : vCalendarComponent
    {
        public vJournal() : base("VJOURNAL")
        {
            Declare("UID", vValueType.Text, false, 1);
            Declare("SUMMARY", vValueType.TextMemo, false, 2);
            Declare("DESCRIPTION", vValueType.TextMemo, false, 3);
            Id = Guid.NewGuid().ToString();
        }
    }
}
