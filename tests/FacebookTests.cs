/*
 * Tests the Facebook component's sign-in, profiles, paged timelines, posting through methods and
 * through UserProfile collections, comments and likes, albums, photos, videos and error reporting.
 * Open signs an account in with an issued access token, and Png builds a small image stream for
 * uploads; the page tests use both. Most tests open a second account as a friend and check one
 * account's actions from the other's side.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.Facebook;
using StandIns;
using Xunit;

namespace BRIRENEX.Tests
{
    /// <summary>
    /// Shares the StandIns xUnit collection, so it doesn't run in parallel with the other classes
    /// in it.
    /// </summary>
    [Collection("StandIns")]
    public class FacebookTests
    {
        /// <summary>
        /// Sets an issued access_token before Open so that UserProfile and later calls act as the
        /// account. It is internal so the page tests can reuse it.
        /// </summary>
        internal static Facebook Open(string account)
        {
            var facebook = new Facebook();
            facebook.Authenticator.SetTokens("access_token=" + SignIn.IssueToken(account));
            facebook.Open();
            return facebook;
        }

        /// <summary>
        /// Returns a PNG of the given size with Position reset to 0, ready to upload. The Bitmap is
        /// disposed after saving, while the stream stays open for the caller.
        /// </summary>
        internal static MemoryStream Png(int width, int height)
        {
            var stream = new MemoryStream();
            using (var image = new Bitmap(width, height))
                image.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            return stream;
        }

        [Fact]
        public void SignInThroughLoginPanel()
        {
            // Runs inside Ui.Run with the login panel attached. Setting Active signs in as
            // fb-panel, after which the profile and its page are loaded and TestTokens reports the
            // tokens valid.
            Ui.Run(() =>
            {
                var facebook = new Facebook();
                Ui.WithLoginPanel(facebook, facebook.Authenticator, "fb-panel");
                facebook.Active = true;
                Assert.True(facebook.Authenticator.SignedIn);
                Assert.Equal("fb-panel", facebook.UserProfile.Name);
                Assert.Equal("fb-panel page", facebook.UserProfile.Accounts[0].Name);
                Assert.Equal(TokensValidation.TokensAreValid, facebook.TestTokens());

                // A token written straight into Values that was never issued is reported as
                // invalid or expired.
                var refused = new Facebook();
                refused.Authenticator.Values["access_token"] = "not-issued";
                Assert.Equal(TokensValidation.InvalidTokensOrExpired, refused.TestTokens());
            });
        }

        [Fact]
        public void ReadProfile()
        {
            var friend = Open("fb-profile-friend").UserProfile;
            var facebook = Open("fb-profile");
            var profile = facebook.GetProfile(friend.Id);
            Assert.Equal("fb-profile-friend", profile.Name);
            Assert.Equal(facebook.UserProfile.Id, facebook.GetProfile("me").Id);
            // Picture URLs are built on graph.facebook.com from the id: a named size adds type,
            // explicit dimensions add width and height, and PictureUrl has no query.
            Assert.Equal("https://graph.facebook.com/" + friend.Id + "/picture?type=large", profile.PictureBySize(PictureSize.Large));
            Assert.Equal("https://graph.facebook.com/" + friend.Id + "/picture?width=40&height=30", profile.PictureBySize(40, 30));
            Assert.Equal("https://graph.facebook.com/" + friend.Id + "/picture", profile.PictureUrl);
        }

        [Fact]
        public void ReadTimelines()
        {
            var facebook = Open("fb-timelines");
            var me = facebook.UserProfile;
            var friend = Open("fb-timelines-friend").UserProfile;
            // With 10 per page and 13 posts (11 statuses, a link and a tagged post), the first
            // page holds the 10 newest.
            facebook.DefaultPageCount = 10;
            for (int i = 0; i < 11; i++)
                facebook.UserCreateStatus(me.Id, "status " + i);
            facebook.UserCreateLink(me.Id, "https://example.com/", "a link");
            var tags = new NameTagCollection();
            tags.Add().Id = friend.Id;
            string tagged = facebook.UserCreatePost(me.Id, "with a friend", null, tags: tags);

            var feed = facebook.ReadFeeds(me.Id);
            Assert.Equal(10, feed.Count);
            Assert.Equal("with a friend", feed[0].Message);
            Assert.Equal("https://example.com/", feed[1].Link);
            Assert.True(feed.HaveNext());
            Assert.False(feed.HavePrior());
            // Next returns false here yet moves to page 1, which holds the three oldest statuses.
            // Prior also returns false and goes back to page 0 with 10 items.
            Assert.False(feed.Next());
            Assert.Equal(new[] { "status 2", "status 1", "status 0" }, feed.Select(p => p.Message));
            Assert.Equal(1, feed.CurrentPage);
            Assert.False(feed.Prior());
            Assert.Equal(new[] { 10, 0 }, new[] { feed.Count, feed.CurrentPage });

            // In Continues mode More appends the next page to the same collection, so all 13 posts
            // end up held.
            facebook.LoadType = CursorLoadType.Continues;
            var all = facebook.ReadPosts(me.Id);
            Assert.True(all.More());
            Assert.Equal(13, all.Count);

            Assert.Equal(feed[0].Id, facebook.ReadHome(me.Id)[0].Id);
            // The post that tags the friend shows up in the friend's tagged list.
            Assert.Equal(tagged, facebook.ReadTagged(friend.Id).Single().Id);
            // Statuses are paged too: 11 exist but 10 come back.
            Assert.Equal(10, facebook.ReadStatuses(me.Id).Count);
            Assert.Equal(10, me.Statuses.Count);
            Assert.Equal(10, me.Feed.Count);
            Assert.Equal(me.Feed[0].Id, me.Home[0].Id);
            // Feed items carry the owning user's id as ParentId.
            Assert.Equal(me.Id, me.Feed[0].ParentId);
        }

        [Fact]
        public void PublishPosts()
        {
            var facebook = Open("fb-publish");
            var me = facebook.UserProfile;
            // Named arguments fill the optional parameters. The Self privacy keeps this post out
            // of the friend's read below.
            string post = facebook.UserCreatePost(me.Id, "hello", "https://example.com/a", name: "A", privacy: FeedPrivacy.Self,
                actions: new LinkBaseCollection { new LinkBase { Name = "Read", LinkUrl = "https://example.com/read" } });
            string status = facebook.UserCreateStatus(me.Id, "a status");
            string link = facebook.UserCreateLink(me.Id, "https://example.com/b", "see this");
            string page = me.Accounts[0].Id;
            // The item is staged with a page as its place and created by its own Post. Its new id
            // begins with the user id and an underscore.
            var inserted = me.Feed.InsertItem("from the list", null, place: page, privacy: "SELF");
            inserted.Post();
            Assert.StartsWith(me.Id + "_", inserted.Id);

            var feed = facebook.ReadFeeds(me.Id);
            Assert.Equal(new[] { inserted.Id, link, status, post }, feed.Select(p => p.Id));
            Assert.Equal(new[] { page, "fb-publish page" }, new[] { feed[0].Place.Id, feed[0].Place.Name });
            // The friend sees only the link and the status. The post with Self privacy and the
            // item posted with SELF are left out.
            Assert.Equal(new[] { link, status }, Open("fb-publish-friend").ReadFeeds(me.Id).Select(p => p.Id));
            Assert.Equal("https://example.com/read", feed[3].Actions[0].LinkUrl);
            Assert.Equal("see this", facebook.ReadLinks(me.Id)[0].Message);

            facebook.DeletePost(post);
            var links = me.ReadLinks();
            // Delete followed by Post on the item removes it from the server and from the links
            // collection.
            links[0].Delete();
            links[0].Post();
            Assert.Empty(links);
            Assert.Equal(new[] { inserted.Id, status }, facebook.ReadFeeds(me.Id).Select(p => p.Id));
            // Insert, InsertedInClient and a collection Post create the link, and its Id is filled
            // in afterwards.
            var shared = links.Insert(0);
            shared.LinkUrl = "https://example.com/c";
            shared.Message = "from the links";
            shared.ItemState = ItemState.InsertedInClient;
            links.Post();
            Assert.Equal(new[] { shared.Id, "from the links" }, facebook.ReadLinks(me.Id).Select(l => new[] { l.Id, l.Message }).Single());
            inserted.Delete();
            inserted.Post();
            // Deleting and posting the inserted item also drops it from me.Feed.
            Assert.DoesNotContain(inserted, me.Feed);

            string pagePost = facebook.UserCreatePost(page, "on the page");
            // A hidden page post is left out of ReadFeeds until it is unhidden.
            facebook.SetPagePostHidden(pagePost, true);
            Assert.Empty(facebook.ReadFeeds(page));
            facebook.SetPagePostHidden(pagePost, false);
            Assert.Equal(pagePost, facebook.ReadFeeds(page).Single().Id);
        }

        [Fact]
        public void CommentAndLike()
        {
            var facebook = Open("fb-comments");
            var friend = Open("fb-comments-friend");
            string post = facebook.UserCreateStatus(facebook.UserProfile.Id, "comment on me");
            string comment = friend.CreateComment(post, "first");
            facebook.CreateComment(post, "second");
            // Comments read back newest first, each with its author in From.
            Assert.Equal(new[] { "second", "first" }, facebook.ReadComments(post).Select(c => c.Message));
            Assert.Equal("fb-comments-friend", facebook.ReadComments(post)[1].From.Name);
            // Local authentication values go in place of the component's.
            string third = facebook.CreateComment(post, "third", new Dictionary<string, string> { { "access_token", friend.Authenticator.GetValues("access_token") } });
            // The third comment was posted with the friend's token, so it is attributed to the
            // friend.
            Assert.Equal("fb-comments-friend", facebook.ReadComments(post)[0].From.Name);
            friend.DeleteComment(third);
            // An unissued token in the local parameters makes the read fail with OAuthException.
            Assert.Throws<OAuthException>(() => facebook.ReadComments(post, new Dictionary<string, string> { { "access_token", "not-issued" } }));
            Assert.True(friend.Like(post));
            Assert.Equal(friend.UserProfile.Id, facebook.ReadLikes(post).Single().Id);

            // The feed item's Comments and Likes come as loaded, while ReadComments and ReadLikes
            // fetch again after others' changes.
            var item = facebook.UserProfile.ReadFeed()[0];
            Assert.Equal(2, item.Comments.Count);
            Assert.Single(item.Likes);
            Assert.True(item.Like());
            friend.Unlike(post);
            facebook.DeleteComment(comment);
            Assert.Equal(facebook.UserProfile.Id, item.ReadLikes().Single().Id);
            Assert.Equal("second", item.ReadComments().Single().Message);
            Assert.True(item.Unlike());
            Assert.Empty(item.ReadLikes());
        }

        [Fact]
        public void Albums()
        {
            var facebook = Open("fb-albums");
            var me = facebook.UserProfile;
            // InsertItem only stages the album, whereas CreateAlbum creates one at once. Post
            // moves the staged album to InsertedInServer and gives it an id.
            var added = me.Albums.InsertItem("Home", "at home", null);
            string trip = facebook.CreateAlbum(me.Id, "Trip", "summer", new PrivacyParameters { Value = "SELF" });
            me.Albums.Post();
            Assert.Equal(ItemState.InsertedInServer, added.ItemState);

            var albums = facebook.ReadAlbums(me.Id);
            // Albums read back newest first: the staged album reached the server only at Post,
            // after Trip.
            Assert.Equal(new[] { added.Id, trip }, albums.Select(a => a.Id));
            Assert.Equal("summer", albums[1].Description);

            facebook.DeleteAlbum(trip);
            // DeleteItem(0) stages removal of the remaining album, and after Post the local
            // collection is empty.
            me.Albums.DeleteItem(0);
            me.Albums.Post();
            Assert.Empty(me.Albums);
            Assert.Empty(me.ReadAlbums());
        }

        [Fact]
        public void Photos()
        {
            var facebook = Open("fb-photos");
            var me = facebook.UserProfile;
            var friend = Open("fb-photos-friend").UserProfile;
            string album = facebook.CreateAlbum(me.Id, "Pictures", null, null);
            string photo = facebook.CreatePhoto(album, "a.png", Png(3, 2), "caption");
            var inserted = me.Photos.InsertItem("b.png", Png(4, 4), "mine");
            me.Photos.Post();

            // The photo reports the 3x2 pixel size of the uploaded PNG and its caption as Name.
            var info = facebook.GetPhotoInfo(photo);
            Assert.Equal(new long[] { 3, 2 }, new[] { info.Width, info.Height });
            Assert.Equal("caption", info.Name);
            Assert.Equal(photo, facebook.ReadPhotos(album).Single().Id);
            // A photo inserted through me.Photos counts as a profile photo. The uploaded list
            // holds both, newest first.
            Assert.Equal(inserted.Id, facebook.ReadProfilePhotos(me.Id).Single().Id);
            Assert.Equal(new[] { inserted.Id, photo }, facebook.ReadProfileUploadedPhotos(me.Id).Select(p => p.Id));

            Assert.True(facebook.CreatePhotoTag(photo, friend.Id, "my friend", 10, 20));
            var tag = facebook.GetPhotoInfo(photo).Tags.Single();
            // Tag coordinates passed as integers come back as doubles.
            Assert.Equal(new object[] { friend.Id, "my friend", 10.0, 20.0 }, new object[] { tag.Id, tag.Name, tag.X, tag.Y });
            facebook.DeleteTag(photo, friend.Id);
            Assert.Empty(facebook.GetPhotoInfo(photo).Tags);

            // DeletePhoto takes the owner id and the photo id.
            facebook.DeletePhoto(me.Id, photo);
            Assert.Empty(facebook.ReadPhotos(album));
            me.Photos.DeleteItem(0);
            me.Photos.Post();
            Assert.Empty(me.ReadUploadedPhotos());
        }

        [Fact]
        public void Videos()
        {
            var facebook = Open("fb-videos");
            var me = facebook.UserProfile;
            string video = facebook.UserCreateVideo(me.Id, "a.mp4", new MemoryStream(new byte[] { 1, 2, 3 }), "first", "a video");
            var inserted = me.Videos.InsertItem("b.mp4", new MemoryStream(new byte[] { 4 }), "second");
            me.Videos.Post();

            // Videos read back newest first by title. The description stays on the first video.
            Assert.Equal(new[] { "second", "first" }, facebook.ReadVideos(me.Id).Select(v => v.Title));
            Assert.Equal("a video", facebook.ReadVideos(me.Id)[1].Description);
            facebook.DeleteVideo(video);
            me.Videos.DeleteItem(0);
            me.Videos.Post();
            Assert.Empty(me.ReadVideos());
        }

        [Fact]
        public void GraphErrorRaisesException()
        {
            var facebook = Open("fb-errors");
            // A graph error for an unknown id becomes an OAuthException carrying the message, a
            // code and subcode string with an empty subcode, and HTTP 400.
            var error = Assert.Throws<OAuthException>(() => facebook.GetProfile("404404"));
            Assert.Contains("Object with ID '404404' does not exist", error.Message);
            Assert.Equal("Code:100\nSubcode:", error.ErrorCode);
            Assert.Equal(HttpStatusCode.BadRequest, error.StatusCode);
            Assert.Throws<OAuthException>(() => facebook.DeletePost("404404"));
        }
    }
}
