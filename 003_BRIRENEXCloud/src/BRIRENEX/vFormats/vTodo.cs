/*
 * Declares the to-do's five values with orders 1 to 5 and its VALARM blocks at 1000, so the alarms
 * are written after those values. Each new instance gets a fresh GUID as Id. DtStart and Due read
 * their values by name through GetValue.
 */
using System;

namespace BRIRENEX.vFormats
{
    /// <summary>
    /// A to-do (VTODO). Properties other than those below (and its alarms) are kept as read.
    /// </summary>
    public class vTodo : vCalendarComponent
    {
        public vTodo() : base("VTODO")
        {
            Declare("UID", vValueType.Text, false, 1);
            Declare("DTSTART", vValueType.DateTimeExtended, false, 2);
            Declare("DUE", vValueType.DateTimeExtended, false, 3);
            Declare("SUMMARY", vValueType.TextMemo, false, 4);
            Declare("DESCRIPTION", vValueType.TextMemo, false, 5);
            DeclareComponents("VALARM", () => new vComponent("VALARM"), 1000);
            Id = Guid.NewGuid().ToString();
        }

        public vDateTimeExtended DtStart
        {
            get { return GetValue<vDateTimeExtended>("DTSTART"); }
        }

        public vDateTimeExtended Due
        {
            get { return GetValue<vDateTimeExtended>("DUE"); }
        }
    }
}
