/*
 * Part of the Google stand-in (Google.cs): stands in for the Google Calendar API v3
 * (www.googleapis.com/calendar/v3) as BRIRENEX.Cloud.GoogleCalendar.GoogleCalendar calls it:
 * users/me/calendarList, and a calendar's events: list (maxResults, updatedMin, timeMin/timeMax,
 * ordered by start), insert, update and delete. Each account has its primary calendar
 * ("primary", or the account's address) with its events in memory. An event needs a start and an
 * end of the same kind (dateTime, or date for an all-day event) and may not end before it starts;
 * an all-day event ends on a later date. Recurring events are listed once, not expanded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace StandIns
{
    internal static partial class Google
    {
        private static readonly Dictionary<string, CalendarData> calendars = new Dictionary<string, CalendarData>();

        internal static void CalendarApi(StandInRequest request)
        {
            Serve(request, account =>
            {
                CalendarData calendar;
                if (!calendars.TryGetValue(account, out calendar))
                {
                    calendar = new CalendarData { Id = account + "@example.com", Summary = account };
                    calendars[account] = calendar;
                }
                string[] at = request.Path.Substring("/calendar/v3/".Length).Split('/');
                if (at.Length == 3 && at[0] == "users" && at[2] == "calendarList" && request.Method == "GET")
                {
                    if (at[1] != "me")
                    {
                        throw new ApiError(404, "notFound", "Not Found");
                    }
                    // Only the account's primary calendar is listed, and its time zone is fixed at
                    // UTC. The real calendarList returns every calendar on the user's list, each
                    // with its own time zone.
                    SendJson(request, new Dictionary<string, object>
                    {
                        { "kind", "calendar#calendarList" },
                        { "items", new[] { new Dictionary<string, object> { { "kind", "calendar#calendarListEntry" }, { "id", calendar.Id },
                                                                           { "summary", calendar.Summary }, { "timeZone", "UTC" } } } }
                    });
                    return;
                }
                if (at.Length < 3 || at[0] != "calendars" || at[2] != "events" || (at[1] != "primary" && at[1] != calendar.Id))
                {
                    throw new ApiError(404, "notFound", "Not Found");
                }
                CalendarEvent found = null;
                if (at.Length == 4 && !calendar.Events.TryGetValue(at[3], out found))
                {
                    throw new ApiError(404, "notFound", "Not Found");
                }
                switch (request.Method + " " + at.Length)
                {
                    case "GET 3":
                        ListEvents(request, calendar);
                        break;
                    case "POST 3":
                        var added = new CalendarEvent { Created = DateTime.UtcNow };
                        added.Json["id"] = NewId("event");
                        calendar.Events[(string)added.Json["id"]] = added;
                        SendJson(request, SetEvent(added, ReadJson(request.Body)));
                        break;
                    case "PUT 4":
                        SendJson(request, SetEvent(found, ReadJson(request.Body)));
                        break;
                    case "DELETE 4":
                        // The event is removed outright, so no later list shows it. The real API
                        // keeps a deleted event with status cancelled and includes it in a list
                        // when updatedMin is given.
                        calendar.Events.Remove(at[3]);
                        request.Send(204, null, new byte[0]);
                        break;
                    default:
                        throw new ApiError(404, "notFound", "Not Found");
                }
            });
        }

        private static void ListEvents(StandInRequest request, CalendarData calendar)
        {
            IEnumerable<CalendarEvent> events = calendar.Events.Values;
            if (request.Param("updatedMin") != null)
            {
                DateTimeOffset since = DateTimeOffset.Parse(request.Param("updatedMin"), CultureInfo.InvariantCulture);
                events = events.Where(e => e.Updated >= since);
            }
            // The time window is applied only when both bounds are sent. The real API also accepts
            // timeMin or timeMax on its own.
            if (request.Param("timeMin") != null && request.Param("timeMax") != null)
            {
                DateTimeOffset from = DateTimeOffset.Parse(request.Param("timeMin"), CultureInfo.InvariantCulture);
                DateTimeOffset to = DateTimeOffset.Parse(request.Param("timeMax"), CultureInfo.InvariantCulture);
                events = events.Where(e => e.End > from && e.Start < to);
            }
            events = events.OrderBy(e => e.Start).Take(int.Parse(request.Param("maxResults") ?? "250"));
            SendJson(request, new Dictionary<string, object> { { "kind", "calendar#events" }, { "items", events.Select(e => e.Json).ToArray() } });
        }

        // Takes the event's fields from the JSON sent, and stamps it as changed now.
        private static Dictionary<string, object> SetEvent(CalendarEvent calendarEvent, Dictionary<string, object> json)
        {
            bool allDay;
            DateTimeOffset start = EventTime(json, "start", out allDay);
            bool endAllDay;
            DateTimeOffset end = EventTime(json, "end", out endAllDay);
            if (allDay != endAllDay)
            {
                throw new ApiError(400, "invalid", "The start and end must both be dates or both be times.");
            }
            if (end < start || (allDay && end == start))
            {
                throw new ApiError(400, "timeRangeEmpty", "The specified time range is empty.");
            }
            calendarEvent.Start = start;
            calendarEvent.End = end;
            calendarEvent.Updated = DateTime.UtcNow;
            Dictionary<string, object> stored = calendarEvent.Json;
            // Fields outside this list, such as reminders or colorId, are dropped, and the status
            // set below is always confirmed. The real API keeps those fields and stores the status
            // that was sent.
            foreach (string name in new[] { "summary", "description", "location", "visibility", "recurrence", "start", "end", "attendees" })
            {
                stored.Remove(name);
                object value;
                if (json.TryGetValue(name, out value))
                {
                    stored[name] = value;
                }
            }
            foreach (Dictionary<string, object> attendee in (stored.ContainsKey("attendees") ? (object[])stored["attendees"] : new object[0]).Cast<Dictionary<string, object>>())
            {
                if (!attendee.ContainsKey("responseStatus"))
                {
                    attendee["responseStatus"] = "needsAction";
                }
            }
            stored["kind"] = "calendar#event";
            stored["status"] = "confirmed";
            stored["sequence"] = Convert.ToInt32(Text(json, "sequence") ?? "0", CultureInfo.InvariantCulture);
            stored["etag"] = "\"" + calendarEvent.Updated.Ticks + "\"";
            stored["created"] = Rfc3339(calendarEvent.Created);
            stored["updated"] = Rfc3339(calendarEvent.Updated);
            return stored;
        }

        private static DateTimeOffset EventTime(Dictionary<string, object> json, string name, out bool allDay)
        {
            object value;
            var time = json.TryGetValue(name, out value) ? value as Dictionary<string, object> : null;
            allDay = time != null && Text(time, "date") != null;
            try
            {
                return allDay
                    ? new DateTimeOffset(DateTime.ParseExact(Text(time, "date"), "yyyy-MM-dd", CultureInfo.InvariantCulture), TimeSpan.Zero)
                    : DateTimeOffset.Parse(Text(time, "dateTime"), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                throw new ApiError(400, "required", "Missing or invalid " + name + " time.");
            }
        }

        private sealed class CalendarData
        {
            public string Id;
            public string Summary;
            public readonly Dictionary<string, CalendarEvent> Events = new Dictionary<string, CalendarEvent>();
        }

        private sealed class CalendarEvent
        {
            public readonly Dictionary<string, object> Json = new Dictionary<string, object>();
            public DateTimeOffset Start;
            public DateTimeOffset End;
            public DateTime Created;
            public DateTime Updated;
        }
    }
}
