/*
 * Stands in for the Windows Live (Live Connect) REST API v5.0 (apis.live.net/v5.0) as
 * BRIRENEX.Cloud.LiveCalendar.LiveCalendar calls it: USER/calendars, CALENDAR/events (all, or those
 * meeting a start_time..end_time date range; POST adds one) and EVENT (PUT updates, DELETE removes).
 * Each account (see SignIn.cs) has one calendar, "My Calendar", whose events are kept in memory;
 * "me" names the account and its calendar. Errors come as {"error": {"code", "message"}}: 401
 * without a token issued by SignIn, 404 for an unknown user, calendar or event, 400 for a bad body.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;

namespace StandIns
{
    /// <summary>
    /// Resolves the caller's account through SignIn and creates that account's calendar on first
    /// use, then routes on the HTTP method plus the second path segment. PUT and DELETE are routed
    /// only when the path has a single segment, which is taken as the event id. The static counter
    /// lastId issues both calendar ids and event ids, so neither repeats within a process. Fill
    /// checks the whole JSON body before it sets any field of an event, so a rejected POST or PUT
    /// changes nothing. Any ApiError thrown along the way is caught in Handle and sent as the JSON
    /// error body with its status.
    /// </summary>
    internal static class Live
    {
        private static readonly Dictionary<string, Calendar> calendars = new Dictionary<string, Calendar>();
        private static readonly string[] availabilities = { "free", "busy", "tentative", "oof" };
        private static readonly string[] visibilities = { "normal", "private" };
        private static int lastId;

        internal static void Handle(StandInRequest request)
        {
            try
            {
                string account = SignIn.AccountOf(request) ?? throw new ApiError(401, "request_token_invalid", "The access token is missing, or was not issued by this server.");
                Calendar calendar;
                if (!calendars.TryGetValue(account, out calendar))
                {
                    lastId++;
                    calendar = new Calendar { UserId = lastId.ToString("x16"), Id = "calendar." + lastId.ToString("x16") };
                    calendars[account] = calendar;
                }
                // The route sends only paths starting with "/v5.0/" here.
                string[] parts = request.Path.Substring(6).Trim('/').Split('/');
                switch (request.Method + " " + (parts.Length > 1 ? parts[1] : ""))
                {
                    case "GET calendars" when parts[0] == "me" || parts[0] == calendar.UserId:
                        request.SendJson(200, Json.Object("data", Json.Array(new[] { Json.Object("id", calendar.Id, "name", "My Calendar") })));
                        break;
                    case "GET events" when parts[0] == "me" || parts[0] == calendar.Id:
                        IEnumerable<Event> events = calendar.Events;
                        if (request.Param("start_time") != null && request.Param("end_time") != null)
                        {
                            DateTimeOffset from = Time(request.Param("start_time")), to = Time(request.Param("end_time"));
                            events = events.Where(e => e.Start < to && e.End > from);
                        }
                        request.SendJson(200, Json.Object("data", Json.Array(events.OrderBy(e => e.Start).Select(e => e.ToJson(calendar)))));
                        break;
                    case "POST events" when parts[0] == "me" || parts[0] == calendar.Id:
                        var added = new Event { Id = "event." + calendar.Id.Substring(9) + "." + (++lastId).ToString("x16") };
                        Fill(added, request);
                        calendar.Events.Add(added);
                        request.SendJson(201, added.ToJson(calendar));
                        break;
                    case "PUT ":
                        Event updated = Find(calendar, parts[0]);
                        Fill(updated, request);
                        request.SendJson(200, updated.ToJson(calendar));
                        break;
                    case "DELETE ":
                        calendar.Events.Remove(Find(calendar, parts[0]));
                        request.Send(204, null, new byte[0]);
                        break;
                    default:
                        throw new ApiError(404, "resource_not_found", "The resource '" + request.Path + "' doesn't exist.");
                }
            }
            catch (ApiError error)
            {
                request.SendJson(error.Status, Json.Object("error", new Json.Raw(Json.Object("code", error.Code, "message", error.Message))));
            }
        }

        private static Event Find(Calendar calendar, string id)
        {
            return calendar.Events.FirstOrDefault(e => e.Id == id) ?? throw new ApiError(404, "resource_not_found", "The event '" + id + "' doesn't exist.");
        }

        // Sets the event's fields from the JSON body; the whole body is checked before any is set.
        private static void Fill(Event target, StandInRequest request)
        {
            Dictionary<string, object> body;
            try
            {
                body = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(Encoding.UTF8.GetString(request.Body));
            }
            catch (ArgumentException)
            {
                throw new ApiError(400, "request_body_invalid", "The request body isn't valid JSON.");
            }
            Func<string, string> text = name => body != null && body.ContainsKey(name) ? body[name] as string : null;
            string title = text("name"), availability = text("availability") ?? "busy", visibility = text("visibility") ?? "normal";
            if (string.IsNullOrEmpty(title) || text("start_time") == null)
            {
                throw new ApiError(400, "request_body_invalid", "The event needs a name and a start_time.");
            }
            if (!availabilities.Contains(availability) || !visibilities.Contains(visibility))
            {
                throw new ApiError(400, "request_body_invalid", "Unknown availability or visibility: " + availability + ", " + visibility);
            }
            DateTimeOffset start = Time(text("start_time"));
            DateTimeOffset end = text("end_time") == null ? start.AddMinutes(30) : Time(text("end_time"));
            target.Name = title;
            target.Description = text("description") ?? "";
            target.Location = text("location") ?? "";
            target.Start = start;
            target.End = end;
            target.AllDay = body.ContainsKey("is_all_day_event") && true.Equals(body["is_all_day_event"]);
            target.Availability = availability;
            target.Visibility = visibility;
        }

        private static DateTimeOffset Time(string value)
        {
            DateTimeOffset time;
            if (!DateTimeOffset.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                throw new ApiError(400, "request_parameter_invalid", "Not a date or time: " + value);
            }
            return time;
        }

        private sealed class Calendar
        {
            public string UserId;
            public string Id;
            public readonly List<Event> Events = new List<Event>();
        }

        private sealed class Event
        {
            public string Id, Name, Description, Location, Availability, Visibility;
            public DateTimeOffset Start, End;
            public bool AllDay;

            public string ToJson(Calendar calendar)
            {
                return Json.Object("id", Id, "calendar_id", calendar.Id, "name", Name, "description", Description,
                                   "location", Location, "start_time", Start.ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture),
                                   "end_time", End.ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture),
                                   "is_all_day_event", AllDay, "availability", Availability, "visibility", Visibility);
            }
        }

        private sealed class ApiError : Exception
        {
            public ApiError(int status, string code, string message)
                : base(message)
            {
                Status = status;
                Code = code;
            }

            public int Status { get; private set; }

            public string Code { get; private set; }
        }
    }
}
