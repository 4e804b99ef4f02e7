/*
 * Runs the FourSquare component against per-test accounts: searching venues by place, coordinates,
 * query text and category, reading venues, tips, photos and categories, checking in and listing
 * check-ins. Open gives the authenticator only an access_token, and Central picks out the one
 * venue several tests share. The last test checks that refusals surface as CloudWebException with
 * the service's HTTP status.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.FourSquare;
using StandIns;
using Xunit;

namespace BRIRENEX.Tests
{
    [Collection("StandIns")]
    public class FourSquareTests
    {
        private static FourSquare Open(string account)
        {
            var foursquare = new FourSquare();
            // A single access_token field is enough here; unlike Flickr, no application key or
            // secret is set.
            foursquare.Authenticator.SetTokens("access_token=" + SignIn.IssueToken(account));
            foursquare.Open();
            return foursquare;
        }

        private static Venue Central(FourSquare foursquare)
        {
            // The place "Amsterdam" with the query "Central" must match exactly one venue, because
            // Single throws on none or several.
            return foursquare.GetNearbyVenues("Amsterdam", "Central").Response.Venues.Single();
        }

        [Fact]
        public void SignInThroughLoginPanel()
        {
            Ui.Run(() =>
            {
                var foursquare = new FourSquare();
                Ui.WithLoginPanel(foursquare, foursquare.Authenticator, "square-panel");
                // Once Active is set, UserProfile already holds the panel account, whose name is
                // read as FirstName.
                foursquare.Active = true;
                Assert.Equal("square-panel", foursquare.UserProfile.FirstName);
            });
        }

        [Fact]
        public void ReadProfile()
        {
            var foursquare = Open("square-profile");
            User me = foursquare.GetProfile();
            Assert.Equal("square-profile", me.FirstName);
            Assert.Equal(0, me.FriendsCount);
            // GetProfile with an id reads that user. Here the own id round-trips and "101"
            // resolves to another user.
            Assert.Equal(me.ID, foursquare.GetProfile(me.ID).ID);
            Assert.Equal("Berg", foursquare.GetProfile("101").LastName);
        }

        [Fact]
        public void SearchVenuesNearPlace()
        {
            var foursquare = Open("square-near");
            Venues found = foursquare.GetNearbyVenues("Amsterdam");
            // Besides the venues, the result carries the geocoded place, with its country code and
            // centre latitude.
            Assert.Equal(new[] { "Café Central", "Pizzeria Roma", "Café Noord", "Vondelpark" }, found.Response.Venues.Select(v => v.Name));
            Assert.Equal("NL", found.Location.CountryCode);
            Assert.Equal(52.3728, found.Location.Geometry.Center.Latitude);
            // The lowercase "amsterdam" still finds the place, and the query "café" keeps only the
            // two venues whose names contain Café.
            Assert.Equal(new[] { "Café Central", "Café Noord" }, foursquare.GetNearbyVenues("amsterdam", "café").Response.Venues.Select(v => v.Name));
            string park = found.Response.Venues[3].Categories[0].ID;
            // Vondelpark's category id is passed as the third argument with an empty query, and
            // only that venue matches.
            Assert.Equal("Vondelpark", foursquare.GetNearbyVenues("Amsterdam", "", park).Response.Venues.Single().Name);
        }

        [Fact]
        public void SearchVenuesNearPosition()
        {
            var foursquare = Open("square-position");
            Assert.Equal(new[] { "Café Mitte", "Bar Kreuzberg" }, foursquare.GetNearbyVenues(52.52, 13.405).Response.Venues.Select(v => v.Name));
            // resultCount limits the list to 2 of the 4 nearby venues.
            Assert.Equal(2, foursquare.GetNearbyVenues(52.3728, 4.8936, resultCount: 2).Response.Venues.Count);
            // A negative count asks for the default of 10.
            Assert.Equal(4, foursquare.GetNearbyVenues(52.3728, 4.8936, resultCount: -1).Response.Venues.Count);
            // Coordinates go out with a dot where the culture writes decimals with a comma.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(2, foursquare.GetNearbyVenues(52.52, 13.405).Response.Venues.Count);
            }
            finally
            {
                // The finally restores the thread's culture, so a failure cannot leave de-DE in
                // place for later tests.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ReadVenueAndSimilarVenues()
        {
            var foursquare = Open("square-venue");
            // GetVenue takes a Venue found by search and returns fuller details: address,
            // categories and stats.
            Venue venue = foursquare.GetVenue(Central(foursquare));
            Assert.Equal("Damrak 12", venue.Location.Address);
            Assert.Equal("NL", venue.Location.CountryCode);
            Assert.Equal("Café", venue.Categories[0].Name);
            Assert.Equal(3, venue.Stats.TipCount);
            Assert.Equal(new[] { "Café Noord", "Café Mitte" }, foursquare.GetSimilarVenues(venue.ID).Response.SimilarVenues.Venues.Select(v => v.Name));
        }

        [Fact]
        public void ReadVenueTips()
        {
            var foursquare = Open("square-tips");
            Venue venue = Central(foursquare);
            Assert.Equal(new[] { "Ask", "Quiet", "Best" }, foursquare.GetTips(venue).Select(t => t.Text.Split(' ')[0]));
            // Popular sorting reorders the same three tips, and Friends sorting returns none for
            // this account.
            Assert.Equal(new[] { "Ask", "Best", "Quiet" }, foursquare.GetTips(venue, FourSquareSort.Popular).Select(t => t.Text.Split(' ')[0]));
            Assert.Empty(foursquare.GetTips(venue, FourSquareSort.Friends));
            // Count 1 with offset 1 returns exactly one tip, the second recent one. Its Likes
            // comes back as the string "0".
            Tip second = foursquare.GetTips(venue, FourSquareSort.Recent, 1, 1).Single();
            Assert.Equal("Ben", second.User.FirstName);
            Assert.Equal(0, second.User.FriendsCount);
            Assert.Equal("0", second.Likes);
            // Without a count the offset still starts the query.
            Assert.Equal(2, foursquare.GetTips(venue, FourSquareSort.Popular, 0, 1).Count);
        }

        [Fact]
        public void ReadVenuePhotos()
        {
            var foursquare = Open("square-photos");
            // Count 2 and offset 1 give two photos. ImageURL is built from a fixed prefix, a
            // 100x100 size and the photo ID with .jpg.
            Photo[] photos = foursquare.GetPhotos(Central(foursquare), 2, 1).ToArray();
            Assert.Equal(2, photos.Length);
            Assert.Equal("https://fastly.4sqi.net/img/general/100x100/" + photos[0].ID + ".jpg", photos[0].ImageURL);
            // Zero for both count and offset returns all 4 photos.
            Assert.Equal(4, foursquare.GetPhotos(Central(foursquare), 0, 0).Count);
        }

        [Fact]
        public void ReadCategories()
        {
            var foursquare = Open("square-categories");
            Category food = foursquare.GetCategories()[0];
            Assert.Equal("Food", food.Name);
            Assert.Equal(new[] { "Café", "Pizza Place" }, food.SubCategories.Select(c => c.Name));
            Assert.EndsWith("_bg_32.png", food.IconURL);
        }

        [Fact]
        public void CheckInAtVenue()
        {
            var foursquare = Open("square-checkin");
            Venue noord = foursquare.GetNearbyVenues("Amsterdam", "Noord").Response.Venues.Single();
            // The "&" in the shout comes back intact, so the text is encoded in the request.
            CheckIn checkIn = foursquare.CheckIn(noord.ID, "Coffee & cake");
            Assert.Equal("Coffee & cake", checkIn.Shout);
            // The returned venue's check-in count is one higher than the count seen in search.
            Assert.Equal(noord.Stats.CheckInsCount + 1, checkIn.Venue.Stats.CheckInsCount);
            Assert.InRange(checkIn.Created, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            // An empty venue id makes CheckIn return null instead of throwing.
            Assert.Null(foursquare.CheckIn("", "nowhere"));
        }

        [Fact]
        public void ReadMyCheckIns()
        {
            var foursquare = Open("square-history");
            foreach (Venue venue in foursquare.GetNearbyVenues("Berlin").Response.Venues)
            {
                foursquare.CheckIn(venue.ID, "Hello " + venue.Name);
            }
            // Check-ins list newest first, so the Berlin venues come back in reverse of the order
            // they were checked into.
            Assert.Equal(new[] { "Bar Kreuzberg", "Café Mitte" }, foursquare.GetCheckIns().Select(c => c.Venue.Name));
            Assert.Equal(2, foursquare.GetProfile().CheckInsCount);
        }

        [Fact]
        public void RequestsRefusedWithTheServiceStatus()
        {
            Assert.Equal(HttpStatusCode.Unauthorized, Assert.ThrowsAny<CloudWebException>(() => new FourSquare().GetProfile()).StatusCode);
            var foursquare = Open("square-errors");
            // An unknown venue id is refused with 400, while the unsigned call above gets 401.
            Assert.Equal(HttpStatusCode.BadRequest, Assert.ThrowsAny<CloudWebException>(() => foursquare.GetVenue(new Venue { ID = "missing" })).StatusCode);
        }
    }
}
