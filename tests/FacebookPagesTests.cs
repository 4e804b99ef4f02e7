/*
 * Covers the Facebook component's notes, events, friends, groups, interests, messaging, app
 * requests, scores, achievements and page administration. Accounts are opened through
 * FacebookTests.Open, and several tests open a second or third account to act as friend, page
 * owner or store. A user's first Accounts entry serves as that user's page, named after the
 * account with " page" appended. Results are checked through the component's id-based Read and
 * Create methods and through the collections on UserProfile, whose staged changes are sent with
 * Post.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.Facebook;
using BRIRENEX.Common;
using Xunit;

namespace BRIRENEX.Tests
{
    /// <summary>
    /// Shares the StandIns xUnit collection, so it doesn't run in parallel with the Dropbox and
    /// FacebookTests classes.
    /// </summary>
    [Collection("StandIns")]
    public class FacebookPagesTests
    {
        /// <summary>
        /// Reuses the sign-in helper of FacebookTests so both classes open accounts the same way.
        /// </summary>
        static Facebook Open(string account) => FacebookTests.Open(account);

        [Fact]
        public void Notes()
        {
            var facebook = Open("fb-notes");
            var me = facebook.UserProfile;
            string note = facebook.UserCreateNote(me.Id, "Subject", "text");
            // Insert(0) adds a new note at the front of the collection. Setting ItemState to
            // InsertedInClient marks it to be created on the server when the collection is posted.
            var listed = me.Notes.Insert(0);
            listed.Subject = "Listed";
            listed.Message = "from the list";
            listed.ItemState = ItemState.InsertedInClient;
            me.Notes.Post();

            // Notes read back newest first: the one created through the list, after the direct
            // one, comes first.
            Assert.Equal(new[] { "Listed", "Subject" }, facebook.ReadNotes(me.Id).Select(n => n.Subject));
            facebook.DeleteNote(note);
            // Delete only stages the removal. The following Post sends it, after which ReadNotes
            // is empty.
            listed.Delete();
            me.Notes.Post();
            Assert.Empty(me.ReadNotes());
        }

        [Fact]
        public void Events()
        {
            var facebook = Open("fb-events");
            var me = facebook.UserProfile;
            var start = new DateTime(2030, 1, 2, 18, 0, 0);
            string party = facebook.UserCreateEvent(me.Id, "Party", start, start.AddHours(2), "fun", "Home", null, EventPrivacy.Friends);
            // The edit passes nulls for the other fields and sets name, start and location. The
            // end time stays two hours after the original start.
            Assert.True(facebook.EditEvent(me.Id, party, "Big party", start.AddHours(1), null, null, "Hall", null, null));

            var read = facebook.ReadEvents(me.Id).Single();
            Assert.Equal(new object[] { party, "Big party", "Hall", start.AddHours(1), start.AddHours(2) },
                new object[] { read.Id, read.Name, read.Location, read.StartTime, read.EndTime });
            facebook.DeleteEvent(me.Id, party);
            Assert.Empty(me.ReadEvents());
        }

        [Fact]
        public void FriendsAndGroups()
        {
            var facebook = Open("fb-friends");
            var me = facebook.UserProfile;
            var friend = Open("fb-friends-friend").UserProfile;
            var third = Open("fb-friends-third").UserProfile;

            // Only the first two friends are compared, in a fixed order with the third account
            // first, and me.Friends agrees on that first entry.
            Assert.Equal(new[] { third.Id, friend.Id }, facebook.ReadFriends(me.Id).Take(2).Select(f => f.Id));
            Assert.Equal(third.Id, me.Friends[0].Id);
            // FriendsBelongTo checks a single friendship and is empty for a user paired with
            // themselves.
            Assert.Equal("fb-friends-friend", facebook.FriendsBelongTo(me.Id, friend.Id).Single().Name);
            Assert.Empty(facebook.FriendsBelongTo(me.Id, me.Id));
            // The friend's mutual friends include the third account but not the signed-in user.
            var mutual = facebook.ReadMutualFriends(friend.Id).Select(f => f.Id).ToList();
            Assert.Contains(third.Id, mutual);
            Assert.DoesNotContain(me.Id, mutual);
            Assert.Equal(third.Id, facebook.ReadSubscribers(me.Id)[0].Id);
            Assert.Equal(third.Id, facebook.ReadSubscribedo(me.Id)[0].Id);
            // ThirdPartyId is the profile id prefixed with "tp-".
            Assert.Equal("tp-" + friend.Id, facebook.GetProfile(friend.Id).ThirdPartyId);

            Assert.Equal("fb-friends group", facebook.ReadGroups(me.Id).Single().Name);
            // Administrator is a string flag, compared with "true".
            Assert.Equal("true", me.Groups.Single().Administrator);
            string list = facebook.UserCreateFriendList(me.Id, "Close friends");
            Assert.Equal(list, facebook.ReadFriendLists(me.Id).Single().Id);
            Assert.Equal("Close friends", me.FriendLists.Single().Name);
        }

        [Fact]
        public void InterestsActivityAndPaymentLists()
        {
            var facebook = Open("fb-interests");
            var me = facebook.UserProfile;
            string page = Open("fb-interests-other").UserProfile.Accounts[0].Id;
            // The seven readers share the signature (user id, extra parameters) returning
            // UserActivityCollection, so one loop checks them all with null parameters.
            foreach (var read in new Func<string, Dictionary<string, string>, UserActivityCollection>[] {
                facebook.ReadInterests, facebook.ReadActivities, facebook.ReadBooks, facebook.ReadMusic,
                facebook.ReadMovies, facebook.ReadTelevision, facebook.ReadPokes })
                Assert.Empty(read(me.Id, null));
            Assert.Empty(me.Activities);
            Assert.Empty(me.Books);
            Assert.Empty(facebook.ReadQuestions(me.Id));
            Assert.Empty(facebook.ReadLocations(me.Id));
            Assert.Empty(facebook.ReadPayments(me.Id));
            Assert.Empty(facebook.ReadPaymentTransactions(me.Id));

            // LikesBelongs checks whether the user likes one page. It is empty before Like and
            // holds the page afterwards, which also shows up in me.Likes.
            Assert.Empty(facebook.LikesBelongs(me.Id, page));
            Assert.True(facebook.Like(page));
            Assert.Equal("fb-interests-other page", facebook.LikesBelongs(me.Id, page).Single().Name);
            Assert.Equal(page, me.Likes.Single().Id);
        }

        [Fact]
        public void MessagesAndNotifications()
        {
            var facebook = Open("fb-messages");
            var me = facebook.UserProfile;
            var friend = Open("fb-messages-friend");
            Assert.Empty(facebook.ReadInbox(me.Id));
            Assert.Empty(facebook.ReadOutbox(me.Id));
            Assert.Empty(facebook.ReadUpdates(me.Id));
            // PageReadConversations takes the user's page id and null parameters.
            Assert.Empty(facebook.PageReadConversations(me.Accounts[0].Id, null));

            // A notification created by one account for the friend's id appears once, both in the
            // friend's ReadNotifications and in Notifications.
            Assert.True(facebook.CreateNotification(friend.UserProfile.Id, "You have a new level", "/levels/2"));
            Assert.Single(friend.ReadNotifications(friend.UserProfile.Id));
            Assert.Single(friend.UserProfile.Notifications);
        }

        [Fact]
        public void AppsAndGames()
        {
            var facebook = Open("fb-apps");
            var me = facebook.UserProfile;
            var friend = Open("fb-apps-friend");
            // The result lists recipient ids in To and the request id in Request, which matches
            // the id the recipient reads.
            var request = facebook.CreateAppRequest(friend.UserProfile.Id, "Join me", "level=2");
            Assert.Equal(friend.UserProfile.Id, request.To.Single());
            Assert.Equal(request.Request, friend.ReadApplicationRequests(friend.UserProfile.Id).Single().Id);
            facebook.DeleteAppRequest(request.Request);
            // Deletion by the sender empties the recipient's ApplicationRequests.
            Assert.Empty(friend.UserProfile.ApplicationRequests);

            // Two scores for the same user leave a single entry with the value 42, both the later
            // and the higher of the two.
            Assert.True(facebook.CreateScore(me.Id, 10));
            Assert.True(facebook.CreateScore(me.Id, 42));
            var score = facebook.ReadScores(me.Id).Single();
            Assert.Equal(42, score.ScoreValue);
            Assert.Equal("fb-apps", score.User.Name);

            string achievement = facebook.UserCreateAchievement(me.Id, "https://example.com/achievements/first");
            Assert.Equal(achievement, me.Achievements.Single().Id);
            facebook.DeleteAchievement(me.Id, achievement);
            Assert.Empty(facebook.ReadAchievements(me.Id));
        }

        [Fact]
        public void PageAdministration()
        {
            var facebook = Open("fb-page-admin");
            var me = facebook.UserProfile;
            string page = me.Accounts[0].Id;
            string other = Open("fb-page-admin-other").UserProfile.Id;
            // Get returns the raw JSON for a graph path built from ApiBase, and LoadFromJson turns
            // it into a Page.
            Assert.Equal("fb-page-admin page", JsonComponentUtil.LoadFromJson<Page>(facebook.Get(Facebook.ApiBase + "/" + page)).Name);
            Assert.Equal(me.Id, facebook.PageReadAdmins(page, null).Single().Id);
            Assert.Single(facebook.PageAdminBelongs(page, me.Id));
            Assert.Empty(facebook.PageAdminBelongs(page, other));

            // The checks below match substrings of the raw JSON text, spacing included, to see
            // that about, cover and picture were stored.
            facebook.UpdatePageAttributes(page, "About us", null, null, "https://example.com", "555 0100");
            facebook.SetPageCover(page, 123, 10, true);
            facebook.SetPagePhoto(page, null, "picture.png", FacebookTests.Png(2, 2));
            string json = facebook.Get(Facebook.ApiBase + "/" + page);
            Assert.Contains("\"about\": \"About us\"", json);
            Assert.Contains("\"cover\": 123", json);
            // The uploaded page photo is served from a URL under ApiBase.
            Assert.Contains("\"picture\": {\"url\": \"" + Facebook.ApiBase + "/", json);

            // The setting reads back as an upper-case name with underscores, and its value as the
            // string "false".
            Assert.True(facebook.UpdatePageSettings(page, PageSettingType.UsersCanPost, false));
            var setting = facebook.PageReadSettings(page, null).Single();
            Assert.Equal(new[] { "USERS_CAN_POST", "false" }, new[] { setting.Settings, setting.value });

            // PageBlockedBelongs returns the one blocked user or null, while PageReadBlocked
            // returns a collection.
            Assert.True(facebook.PageCreateBlocked(page, new StringList { other }));
            Assert.Equal(other, facebook.PageReadBlocked(page).Single().Id);
            Assert.Equal(other, facebook.PageBlockedBelongs(page, other).Id);
            facebook.PageDeleteBlocked(page, other);
            Assert.Null(facebook.PageBlockedBelongs(page, other));
            Assert.Empty(facebook.PageReadBlocked(page));
            Assert.Empty(facebook.PageReadCheckins(page, null));
        }

        [Fact]
        public void PageTabs()
        {
            var facebook = Open("fb-page-tabs");
            string page = facebook.UserProfile.Accounts[0].Id;
            // The tab is keyed by the app id "777". TestAppInstalled returns one entry for that
            // app and none for another id.
            Assert.True(facebook.CreateProfileTab(page, "777"));
            Assert.Equal("777", facebook.ReadPageTabs(page).Single().Id);
            Assert.Single(facebook.TestAppInstalled(page, "777"));
            Assert.Empty(facebook.TestAppInstalled(page, "888"));

            // Position, custom name and the landing-tab flag all read back as strings.
            Assert.True(facebook.UpdateProfileTab(page, "777", 2, "Shop", true, null, "tab.png", FacebookTests.Png(2, 2)));
            var tab = facebook.ReadPageTabs(page).Single();
            Assert.Equal(new[] { "Shop", "2", "true" }, new[] { tab.CustomName, tab.Position, tab.IsNonConenctionLandingTab });
            Assert.True(facebook.DeleteProfileTab(page, "777"));
            Assert.Empty(facebook.ReadPageTabs(page));
        }

        [Fact]
        public void PageMilestonesAndOffers()
        {
            var facebook = Open("fb-page-offers");
            string page = facebook.UserProfile.Accounts[0].Id;
            string milestone = facebook.PageCreateMileStone(page, "Opened", "We opened", new DateTime(2020, 1, 1), null);
            // A milestone created for the page is listed by id and is gone after DeleteMileStone.
            Assert.Equal(milestone, facebook.ReadMileStones(page).Single().Id);
            facebook.DeleteMileStone(milestone);
            Assert.Empty(facebook.ReadMileStones(page));

            var expires = new DateTime(2030, 6, 1, 12, 0, 0);
            // The coupon type reads back as "in_store_only" and the claim limit 100 as the string
            // "100". The scheduled publish time, given as a TimeSpan of seconds, returns
            // unchanged.
            string offer = facebook.PageCreateOffer(page, "10% off", expires, "One a customer", null, null, 100,
                CouponType.InStoryOnly, null, null, null, null, true, TimeSpan.FromSeconds(1900000000), null, null);
            var read = facebook.ReadOffers(page).Single();
            Assert.Equal(new object[] { offer, "10% off", expires, "in_store_only", "100", true, TimeSpan.FromSeconds(1900000000) },
                new object[] { read.Id, read.Title, read.ExpirationTime, read.CouponType, read.ClaimLimit, read.Published, read.ScheduledPublishTime });
            facebook.DeleteOffer(offer);
            Assert.Empty(facebook.ReadOffers(page));
        }

        [Fact]
        public void PageLocations()
        {
            var facebook = Open("fb-page-locations");
            string page = facebook.UserProfile.Accounts[0].Id;
            // Another account's page id, parsed to long, serves as the store's page.
            long store = long.Parse(Open("fb-page-locations-store").UserProfile.Accounts[0].Id);
            // The page id is passed both as a string and as a long. After the update, StoreNumber
            // reads 2.
            string location = facebook.PageAddLocation(page, long.Parse(page), 1, store, null);
            facebook.PageUpdateLocation(page, long.Parse(page), store, 2, 1,
                new Dictionary<string, string> { { "street", "Main 1" }, { "city", "Springfield" } }, new List<int> { 1, 2 }, "555 0100",
                new Dictionary<string, string> { { "mon_1_open", "09:00" } }, "shop", false, true);

            var read = facebook.PageReadLocations(page, null).Single();
            Assert.Equal(new object[] { location, 2L }, new object[] { read.Id, read.StoreNumber });
            string json = facebook.Get(Facebook.ApiBase + "/" + location);
            // The place topics and hours read back in the raw JSON exactly as they were passed.
            Assert.Contains("\"place_topics\": [1,2]", json);
            Assert.Contains("\"hours\": {\"mon_1_open\":\"09:00\"}", json);
            Assert.Contains("Springfield", json);
        }
    }
}
