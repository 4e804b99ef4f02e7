/*
 * Exercises the LiveCalendar client. Opened gives a calendar opened from an issued token, and
 * SignedIn signs in through the login panel by setting Active. The tests list calendars, send
 * events through add, update and delete, filter events by date range, check that an expired access
 * token is refreshed, and check refused requests. Failures surface as CloudWebException carrying
 * an HttpStatusCode.
 */
using System;
using System.Linq;
using System.Net;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.LiveCalendar;
using StandIns;
using Xunit;

namespace BRIRENEX.Tests
{
    [Collection("StandIns")]
    public class LiveCalendarTests
    {
        private static LiveCalendar Opened(string account)
        {
            var calendar = new LiveCalendar();
            calendar.Authenticator.SetTokens("access_token=" + SignIn.IssueToken(account));
            calendar.Open();
            return calendar;
        }

        /// <summary>
        /// Setting Active drives the sign-in through the panel registered with the given key;
        /// callers run this inside Ui.Run.
        /// </summary>
        private static LiveCalendar SignedIn(string key)
        {
            var calendar = new LiveCalendar();
            Ui.WithLoginPanel(calendar, calendar.Authenticator, key);
            calendar.Active = true;
            return calendar;
        }

        /// <summary>
        /// The description holds embedded quotes, and the add test checks it comes back unchanged.
        /// </summary>
        private static Event NewEvent(string calendarId, DateTime start)
        {
            return new Event
            {
                CalendarID = calendarId, Name = "Planning", Description = "Plan \"Q3\"", Location = "Room 1",
                StartTime = start, EndTime = start.AddHours(1), Availability = Availability.Tentative, Visibility = Visibility.Private
            };
        }

        [Fact]
        public void SignInThroughLoginPanel()
        {
            Ui.Run(() =>
            {
                var calendar = SignedIn("live-sign-in");
                Assert.True(calendar.Active);
                Assert.True(calendar.Authenticator.SignedIn);
                Assert.NotEmpty(calendar.Authenticator.GetValues("refresh_token"));
            });
        }

        [Fact]
        public void ListCalendars()
        {
            var calendar = Opened("live-list");
            Calendar own = Assert.Single(calendar.GetCalendars());
            Assert.Equal("My Calendar", own.Name);
        }

        [Fact]
        public void AddUpdateAndDeleteEvent()
        {
            var calendar = Opened("live-events");
            string id = calendar.GetCalendars()[0].Id;
            var start = new DateTime(2030, 5, 6, 9, 30, 0);

            Event added = calendar.AddEvent(NewEvent(id, start));
            Assert.Equal(new[] { "Planning", "Plan \"Q3\"", "Room 1", id }, new[] { added.Name, added.Description, added.Location, added.CalendarID });
            Assert.Equal(start, added.StartTime);
            Assert.Equal(start.AddHours(1), added.EndTime);
            Assert.Equal(Availability.Tentative, added.Availability);
            Assert.Equal(Visibility.Private, added.Visibility);

            added.Name = "Review";
            added.IsAllDay = true;
            added.Availability = Availability.OutOfOffice;
            added.Visibility = Visibility.Public;
            Event updated = calendar.UpdateEvent(added);
            Assert.Equal(added.Id, updated.Id);
            Assert.Equal("Review", updated.Name);
            Assert.True(updated.IsAllDay);
            Assert.Equal(Availability.OutOfOffice, updated.Availability);
            Assert.Equal(Visibility.Public, updated.Visibility);
            // MinValue for both bounds applies no date filter, so every event in the calendar is
            // listed.
            Assert.Equal("Review", Assert.Single(calendar.GetCalendar(id, DateTime.MinValue, DateTime.MinValue)).Name);

            calendar.DeleteEvent(updated);
            Assert.Empty(calendar.GetCalendar(id, DateTime.MinValue, DateTime.MinValue));
            // After deletion, updating the same event fails with NotFound.
            Assert.Equal(HttpStatusCode.NotFound, Assert.ThrowsAny<CloudWebException>(() => calendar.UpdateEvent(updated)).StatusCode);
        }

        [Fact]
        public void ListEventsInDateRange()
        {
            var calendar = Opened("live-range");
            foreach (int day in new[] { 3, 10, 20 })
                calendar.AddEvent(NewEvent("me", new DateTime(2030, 1, day, 12, 0, 0)));

            // An empty calendar Id with MinValue bounds still returns all three events added to
            // "me".
            Assert.Equal(3, calendar.GetCalendar("", DateTime.MinValue, DateTime.MinValue).Count);
            // Of the events on days 3, 10 and 20, only the one on day 10 falls between the 5th and
            // the 15th.
            Event[] inRange = calendar.GetCalendar("me", new DateTime(2030, 1, 5), new DateTime(2030, 1, 15)).ToArray();
            Assert.Equal(new DateTime(2030, 1, 10, 12, 0, 0), Assert.Single(inRange).StartTime);
        }

        [Fact]
        public void ExpiredTokenIsRefreshed()
        {
            Ui.Run(() =>
            {
                var calendar = SignedIn("live-refresh");
                // The overwritten access token is one the service never issued. GetCalendars still
                // succeeds and the stored access token changes, showing the client fetched a new
                // one with the refresh token it got at sign-in.
                calendar.Authenticator.Values["access_token"] = "expired";
                Assert.Single(calendar.GetCalendars());
                Assert.NotEqual("expired", calendar.Authenticator.GetValues("access_token"));
            });
        }

        [Fact]
        public void UnknownUserAndMissingTokenAreRefused()
        {
            var calendar = Opened("live-refused");
            // Asking for another user's calendars fails with NotFound.
            Assert.Equal(HttpStatusCode.NotFound, Assert.ThrowsAny<CloudWebException>(() => calendar.GetCalendars("someone-else")).StatusCode);

            var stranger = new LiveCalendar();
            stranger.Authenticator.Values["access_token"] = "not-issued";
            // Open does not check the token; the Unauthorized error appears only on the first
            // request.
            stranger.Open();
            Assert.Equal(HttpStatusCode.Unauthorized, Assert.ThrowsAny<CloudWebException>(() => stranger.GetCalendars()).StatusCode);
        }
    }
}
