/*
 * Declares attendee response, event status and visibility choices; Visibility's explicit values 0
 * to 2 match its declaration order.
 */
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.GoogleCalendar
{
    public enum ResponseStatus
    {
        NeedsAction,
        Declined,
        Tentative,
        Accepted
    }

    public enum Status
    {
        Confirmed,
        Tentative,
        Cancelled
    }

    public enum Visibility
    {
        Default = 0,
        Public = 1,
        Private = 2
    }
}
