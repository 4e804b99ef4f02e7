/*
 * Exercises the Instagram component against a small fixed network of three accounts, described
 * above the class. A test opens the component with an issued access token through Opened and finds
 * user ids by name with IdOf. It then checks profiles, feeds, media queries, relationships, likes,
 * comments and downloads. The like, follow and comment tests undo their change before they end.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.Instagram;
using StandIns;
using Xunit;

namespace BRIRENEX.Tests
{
    // The stand-in's network has ana, ben and cleo: ana follows ben; ben has 3 photos, cleo 2
    // (one "cat" at the Tour Eiffel), ana 1; two are tagged "sunset".
    [Collection("StandIns")]
    public class InstagramTests
    {
        /// <summary>
        /// Only an access token is set, so requests run as the named account with no refresh token.
        /// </summary>
        private static Instagram Opened(string account)
        {
            var instagram = new Instagram();
            instagram.Authenticator.SetTokens("access_token=" + SignIn.IssueToken(account));
            instagram.Open();
            return instagram;
        }

        /// <summary>
        /// SearchUsers can return several partial matches. Single keeps the exact user name and
        /// fails when there is none or more than one.
        /// </summary>
        private static string IdOf(Instagram instagram, string name)
        {
            return instagram.SearchUsers(name).Single(u => u.UserName == name).ID;
        }

        [Fact]
        public void SignInThroughLoginPanel()
        {
            Ui.Run(() =>
            {
                var instagram = new Instagram();
                Ui.WithLoginPanel(instagram, instagram.Authenticator, "ig-sign-in");
                instagram.Active = true;
                Assert.True(instagram.Authenticator.SignedIn);
                Assert.Equal("ig-sign-in", instagram.GetProfile().UserName);
            });
        }

        [Fact]
        public void ReadProfile()
        {
            var instagram = Opened("ig-profile");
            // An empty id reads the signed-in account's own profile.
            Assert.Equal("ig-profile", instagram.GetProfile("").UserName);
            Profile ben = instagram.GetProfile(IdOf(instagram, "ben"));
            Assert.Equal("Ben Brandt", ben.FullName);
            Assert.Equal(3, ben.Counts.Media);
        }

        [Fact]
        public void ReadMediaLists()
        {
            var ana = Opened("ana");
            // GetFeed fills Media and returns true while more remains. Asking again from the third
            // item's id yields one item and false, so the feed holds four items and that id is
            // excluded from the next page.
            Assert.True(ana.GetFeed(3, "", ""));
            Assert.Equal(3, ana.Media.Count);
            Assert.False(ana.GetFeed(3, ana.Media[2].Id, ""));
            Media last = Assert.Single(ana.Media);
            Assert.Equal("ben", last.Caption.From.UserName);
            Assert.Equal(306, last.Images.LowRes.Width);
            Assert.Equal(612, last.Images.StandardRes.Width);
            Assert.True(last.Created > new DateTime(2020, 1, 1));

            Assert.Equal(3, ana.GetMediaByUser(IdOf(ana, "ben")).Count);
            // An empty user id lists the signed-in account's own media, a single photo captioned
            // "Hello".
            Assert.Equal("Hello", Assert.Single(ana.GetMediaByUser("")).Caption.Text);
            var sunsets = ana.GetMediaByTag("sunset", 0, "", "");
            Assert.Equal(2, sunsets.Count);
            Assert.All(sunsets, m => Assert.Contains("sunset", m.Tags));
            Media cat = Assert.Single(ana.GetMediaByLocation(48.8580f, 2.2950f));
            Assert.Equal("Tour Eiffel", cat.Location.Name);
        }

        [Fact]
        public void ReadFollowersAndFollowing()
        {
            var instagram = Opened("ig-followers");
            Assert.Contains(instagram.GetFollowers(IdOf(instagram, "ben")), u => u.UserName == "ana");
            Assert.Equal("ben", Assert.Single(instagram.GetFollowing(IdOf(instagram, "ana"))).UserName);
            // The account opened here follows nobody.
            Assert.Empty(instagram.GetFollowing(""));
        }

        [Fact]
        public void SearchUsersAndTags()
        {
            var instagram = Opened("ig&search");
            // User search matches part of the account name, and the "&" survives the query.
            Assert.Equal("ig&search", Assert.Single(instagram.SearchUsers("g&s")).FullName);
            Tag sunset = Assert.Single(instagram.SearchTags("#sun"));
            Assert.Equal("sunset", sunset.Name);
            Assert.Equal(2, sunset.MediaCount);
            // Tag search finds sunset for "#sun", but GetMediaByTag does not strip the "#" and
            // finds nothing for "#sunset".
            Assert.Empty(instagram.GetMediaByTag("#sunset", 0, "", ""));
        }

        [Fact]
        public void LikeAndUnlike()
        {
            var instagram = Opened("ig-like");
            string cleo = IdOf(instagram, "cleo");
            Media photo = instagram.GetMediaByUser(cleo)[0];

            instagram.Like(photo.Id);
            Media liked = instagram.GetMediaByUser(cleo)[0];
            Assert.True(liked.UserLikes);
            // The photo is read again because the earlier copy keeps its old like count, and
            // liking raises that count by one.
            Assert.Equal(photo.Likes.Count + 1, liked.Likes.Count);

            instagram.UnLike(photo.Id);
            Assert.False(instagram.GetMediaByUser(cleo)[0].UserLikes);
        }

        [Fact]
        public void FollowAndUnfollow()
        {
            var instagram = Opened("ig-follow");
            string cleo = IdOf(instagram, "cleo");

            instagram.Follow(cleo);
            Assert.Equal("cleo", Assert.Single(instagram.GetFollowing("")).UserName);
            // After following the account with two photos the feed fits in one call, so GetFeed
            // with a count of 0 returns false and two items.
            Assert.False(instagram.GetFeed(0, "", ""));
            Assert.Equal(2, instagram.Media.Count);

            instagram.UnFollow(cleo);
            Assert.Empty(instagram.GetFollowing(""));
        }

        [Fact]
        public void CommentAndDeleteComment()
        {
            var instagram = Opened("ig-comment");
            string cat = instagram.GetMediaByTag("cat", 0, "", "")[0].Id;

            instagram.PostComment(cat, "Nice & sharp +1");
            // The comment is looked up by its author because the photo may carry other comments.
            Comment comment = instagram.GetMediaByTag("cat", 0, "", "")[0].Comments.Items.Single(c => c.From.UserName == "ig-comment");
            Assert.Equal("Nice & sharp +1", comment.Text);

            instagram.DeleteComment(cat, comment.Id);
            Assert.DoesNotContain(instagram.GetMediaByTag("cat", 0, "", "")[0].Comments.Items, c => c.Id == comment.Id);
        }

        [Fact]
        public void DownloadFile()
        {
            var instagram = Opened("ig-download");
            Image image = instagram.GetMediaByTag("cat", 0, "", "")[0].Images.Thumbnail;
            string file = Path.GetTempFileName();
            try
            {
                instagram.DownloadFile(image.Url, file);
                // The file is decoded as an image and its width compared with the reported one.
                // The using block disposes the image, which keeps the file locked, before finally
                // deletes it.
                using (var picture = System.Drawing.Image.FromFile(file))
                    Assert.Equal(image.Width, picture.Width);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void UnknownIdsAndMissingTokenAreRefused()
        {
            var instagram = Opened("ig-refused");
            Assert.Equal(HttpStatusCode.BadRequest, Assert.ThrowsAny<CloudWebException>(() => instagram.GetProfile("999999")).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, Assert.ThrowsAny<CloudWebException>(() => instagram.Like("1_999999")).StatusCode);
            // Unknown ids give BadRequest, while a component that was never given a token gives
            // Unauthorized.
            Assert.Equal(HttpStatusCode.Unauthorized, Assert.ThrowsAny<CloudWebException>(() => new Instagram().GetProfile()).StatusCode);
        }
    }
}
