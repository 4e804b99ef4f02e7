using System;

namespace BRIRENEX.vFormats
{
    /// <summary>
    /// A journal entry (VJOURNAL). Properties other than those below are kept as read.
    /// </summary>
    public class vJournal : vComponent
    {
        public vJournal() : base("VJOURNAL")
        {
            Declare("UID", vValueType.Text, false, 1);
            Declare("SUMMARY", vValueType.TextMemo, false, 2);
            Declare("DESCRIPTION", vValueType.TextMemo, false, 3);
            Id = Guid.NewGuid().ToString();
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
