/*
 * Runs the Flickr component end to end against per-test accounts: each test opens a signed-in
 * component, uploads small generated PNG images and reads them back through the profile, photo
 * stream, set, size, info, location, comment and tag calls. Open must set the application key,
 * secret and token pair before calling Open, so every request is signed with OAuth 1.0. Png and
 * Upload supply the images, and Call sends raw REST methods that have no wrapper in the component.
 * The last test checks the HMAC-SHA1 signature itself, by having the authenticator sign a URL and
 * reading oauth_signature back from its query.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using BRIRENEX.Cloud.Authentication;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.Flickr;
using BRIRENEX.Common;
using StandIns;
using Xunit;

namespace BRIRENEX.Tests
{
    /// <summary>
    /// xUnit runs test classes that share a collection name one after another rather than in
    /// parallel, so these tests never overlap with other classes in the same collection.
    /// </summary>
    [Collection("StandIns")]
    public class FlickrTests
    {
        /// <summary>
        /// The key and secret go in first and the tokens second, and only then Open, so the first
        /// request is already signed. Each account name gets its own token, which ReadProfile shows
        /// by reading that name back as the user name.
        /// </summary>
        private static Flickr Open(string account)
        {
            var flickr = new Flickr();
            flickr.Authenticator.OAuthApplication.Key = "key";
            flickr.Authenticator.OAuthApplication.Secret = "secret";
            // SetTokens takes form-encoded text, so the issued token is concatenated in as the
            // oauth_token value next to a fixed token secret.
            flickr.Authenticator.SetTokens("oauth_token=" + SignIn.IssueToken(account) + "&oauth_token_secret=token-secret");
            flickr.Open();
            return flickr;
        }

        /// <summary>
        /// Saves a blank bitmap of the given size as PNG and rewinds it. Without Position = 0 an
        /// upload would start reading at the end and send no bytes. Png(4, 3) gives the 4 by 3
        /// image that GetSizes later reports.
        /// </summary>
        private static MemoryStream Png(int width, int height)
        {
            var stream = new MemoryStream();
            using (var bitmap = new System.Drawing.Bitmap(width, height))
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            }
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Uploads a 4 by 3 image named photo.png under the given title and keeps only the new id,
        /// for tests that just need a photo to exist.
        /// </summary>
        private static string Upload(Flickr flickr, string title = "photo")
        {
            return flickr.UploadPhoto("photo.png", Png(4, 3), title).Id;
        }

        // A REST method the component has no call for, as a user's program sends it: OAuth adds the
        // other OAuth fields and the signature.
        private static void Call(Flickr flickr, string method, string arguments)
        {
            // format=json with nojsoncallback=1 asks for a plain JSON reply. The arguments must
            // already be query-encoded, as in comment_text=Nice+light, and the body is empty.
            flickr.Post("https://api.flickr.com/services/rest?format=json&nojsoncallback=1&method=" + method + "&oauth_token=" + flickr.Authenticator.OAuthToken + "&" + arguments, "");
        }

        [Fact]
        public void SignInThroughLoginPanel()
        {
            Ui.Run(() =>
            {
                var flickr = new Flickr();
                Ui.WithLoginPanel(flickr, flickr.Authenticator, "flickr-panel");
                // Setting Active is what signs in here: afterwards SignedIn is true and Profile
                // holds the panel account's name without an explicit GetProfile call.
                flickr.Active = true;
                Assert.True(flickr.Authenticator.SignedIn);
                Assert.Equal("flickr-panel", flickr.Profile.UserName.Value);
            });
        }

        [Fact]
        public void ReadProfile()
        {
            var flickr = Open("flickr-profile");
            Profile profile = flickr.GetProfile();
            Assert.Equal("flickr-profile", profile.UserName.Value);
            Assert.EndsWith("@N01", profile.Id);
        }

        [Fact]
        public void UploadPhoto()
        {
            var flickr = Open("flickr-upload");
            string file = Path.Combine(Path.GetTempPath(), "flickr-upload.png");
            File.WriteAllBytes(file, Png(6, 4).ToArray());
            // One upload comes from a path, with a description and combined Friends and Family
            // privacy; the other comes from a stream with Public privacy passed by name.
            string fromFile = flickr.UploadPhoto(file, "Beach", "At noon", Privacy.Friends | Privacy.Family).Id;
            string fromStream = flickr.UploadPhoto("dune.png", Png(2, 2), "Dune", privacy: Privacy.Public).Id;

            PhotoInfo info = flickr.GetInfo(fromFile);
            // The stored file name is the title plus the uploaded file's extension, so "Beach" and
            // flickr-upload.png give Beach.png.
            Assert.Equal("Beach.png", info.FileName);
            Assert.Equal("At noon", info.Description.Value);
            // The stream lists newest first, so the later stream upload comes before the file
            // upload.
            Assert.Equal(new[] { fromStream, fromFile }, flickr.GetPhotoStream(flickr.Profile.Id).Select(p => p.Id));
            // Others see only the public one.
            Assert.Equal(new[] { "Dune" }, Open("flickr-visitor").GetPhotoStream(flickr.Profile.Id).Select(p => p.Title));
        }

        [Fact]
        public void ReplacePhoto()
        {
            var flickr = Open("flickr-replace");
            string id = Upload(flickr);
            // Replacing keeps the photo id. Afterwards there is a single size, 8 by 6 instead of
            // the original 4 by 3.
            Assert.Equal(id, flickr.ReplacePhoto(id, "bigger.png", Png(8, 6)).Id);
            Size size = flickr.GetSizes(id).Single();
            Assert.Equal(new[] { 8, 6 }, new[] { size.Width, size.Height });
        }

        [Fact]
        public void ListAlbums()
        {
            var flickr = Open("flickr-albums");
            // CreateSet takes a title, a description and the id of the first photo.
            flickr.CreateSet("Summer", "By the sea", Upload(flickr));
            PhotoSet set = flickr.GetSets().Single();
            Assert.Equal("Summer", set.Title.Value);
            Assert.Equal("By the sea", set.Description.Value);
            // Passing the owner's id lets another account list the set. GetSets() with no argument
            // lists the signed-in user's own sets.
            Assert.Equal(set.Id, Open("flickr-albums-visitor").GetSets(flickr.Profile.Id).Single().Id);
        }

        [Fact]
        public void ListAlbumPhotosAndPhotoStream()
        {
            var flickr = Open("flickr-lists");
            string first = Upload(flickr, "first");
            string second = Upload(flickr, "second");
            // Only the second photo goes into the album, so the album lists one title while the
            // stream lists both.
            flickr.CreateSet("Album", "", second);
            Assert.Equal(new[] { "second" }, flickr.GetPhotos(flickr.GetSets()[0].Id).Select(p => p.Title));
            // Newest first.
            Assert.Equal(new[] { second, first }, flickr.GetPhotoStream(flickr.Profile.Id).Select(p => p.Id));
        }

        [Fact]
        public void ReadPhotoSizesInfoLocationAndComments()
        {
            var flickr = Open("flickr-details");
            string id = flickr.UploadPhoto("harbour.png", Png(4, 3), "Harbour", privacy: Privacy.Public).Id;
            // Geo location and comments have no wrapper and go through Call. The comment is posted
            // from a second account so that its Author differs from the owner.
            Call(flickr, "flickr.photos.geo.setLocation", "photo_id=" + id + "&lat=52.37&lon=4.89");
            Call(Open("flickr-commenter"), "flickr.photos.comments.addComment", "photo_id=" + id + "&comment_text=Nice+light");

            Size size = flickr.GetSizes(id).Single();
            Assert.Equal("Original", size.Label);
            Assert.Equal(new[] { 4, 3 }, new[] { size.Width, size.Height });
            Assert.Equal("Harbour.png", flickr.GetInfo(id).FileName);
            // Latitude is a float, so it is compared with 52.37f.
            Assert.Equal(52.37f, flickr.GetLocation(id).Latitude);
            Comment comment = flickr.GetComments(id).Single();
            Assert.Equal("flickr-commenter", comment.Author);
            Assert.Equal("Nice light", comment.Content);
        }

        [Fact]
        public void DownloadFile()
        {
            var flickr = Open("flickr-download");
            byte[] image = Png(5, 5).ToArray();
            string id = flickr.UploadPhoto("five.png", new MemoryStream(image)).Id;
            string file = Path.Combine(Path.GetTempPath(), "flickr-download.png");
            // The first size's DownloadUrl is saved to a temp file. The byte-for-byte comparison
            // shows the download returns the uploaded file unchanged.
            flickr.DownloadFile(flickr.GetSizes(id)[0].DownloadUrl, file);
            Assert.Equal(image, File.ReadAllBytes(file));
        }

        [Fact]
        public void CreateAddToAndDeleteAlbum()
        {
            var flickr = Open("flickr-album-edit");
            string primary = Upload(flickr);
            string added = Upload(flickr);
            flickr.CreateSet("Trip", "", primary);
            string setId = flickr.GetSets().Single().Id;
            flickr.AddPhoto(added, setId);
            // Set photos keep the order in which they were added, primary first, unlike the
            // stream's newest-first order.
            Assert.Equal(new[] { primary, added }, flickr.GetPhotos(setId).Select(p => p.Id));

            // DeleteSet returns the raw response text, which is checked for the "ok" status.
            Assert.Contains("\"ok\"", flickr.DeleteSet(setId));
            Assert.Empty(flickr.GetSets());
        }

        [Fact]
        public void DeletePhoto()
        {
            var flickr = Open("flickr-delete");
            string id = Upload(flickr);
            // DeletePhoto also returns raw text. A second delete of the same id returns text as
            // well instead of throwing.
            Assert.Contains("\"ok\"", flickr.DeletePhoto(id));
            Assert.Empty(flickr.GetPhotoStream(flickr.Profile.Id));
            // The service's error comes back as the text, as written.
            Assert.Contains("Photo not found", flickr.DeletePhoto(id));
        }

        [Fact]
        public void SetTags()
        {
            var flickr = Open("flickr-tags");
            string id = Upload(flickr);
            flickr.SetTags(id, new List<string> { "sea", "Sky" });
            // Tags come back lowercased, so "Sky" becomes "sky", and they keep the order in which
            // they were given.
            Assert.Equal(new[] { "sea", "sky" }, flickr.GetInfo(id).Tags.Select(t => t.Description));
        }

        [Fact]
        public void RequestWithoutTokenIsRefused()
        {
            var flickr = new Flickr();
            // Without tokens, Open leaves Active false. A raw Get then fails with
            // CloudWebException carrying status 401.
            flickr.Open();
            Assert.False(flickr.Active);
            var error = Assert.ThrowsAny<CloudWebException>(() => flickr.Get("https://api.flickr.com/services/rest?method=flickr.test.login&format=json"));
            Assert.Equal(HttpStatusCode.Unauthorized, error.StatusCode);
        }

        [Fact]
        public void OAuth1SignatureFollowsTheRule()
        {
            // The example of the OAuth 1.0 specification, with its base string signed here.
            var flickr = new Flickr();
            flickr.Authenticator.OAuthApplication.Key = "dpf43f3p2l4k3l03";
            flickr.Authenticator.OAuthApplication.Secret = "kd24iq12o263ja94";
            flickr.Authenticator.SetTokens("oauth_token=nnpp935s01sl7vtp&oauth_token_secret=pfsferu6ol9j7j98");
            const string fields = "oauth_consumer_key=dpf43f3p2l4k3l03&oauth_token=nnpp935s01sl7vtp&oauth_signature_method=HMAC-SHA1&oauth_timestamp=1191242096&oauth_nonce=kllo9940pd9333jh&oauth_version=1.0";
            const string baseString = "GET&http%3A%2F%2Fphotos.example.net%2Fphotos&file%3Dvacation.jpg%26oauth_consumer_key%3Ddpf43f3p2l4k3l03%26oauth_nonce%3Dkllo9940pd9333jh%26" +
                                      "oauth_signature_method%3DHMAC-SHA1%26oauth_timestamp%3D1191242096%26oauth_token%3Dnnpp935s01sl7vtp%26oauth_version%3D1.0%26size%3Doriginal";
            string expected;
            // Under OAuth 1.0 HMAC-SHA1, the signing key is the consumer secret and the token
            // secret joined by '&'.
            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes("kd24iq12o263ja94&pfsferu6ol9j7j98")))
            {
                expected = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
            }
            // Pinning the hand-computed value first keeps the later comparisons from passing on a
            // wrong expected value.
            Assert.Equal("tR3+Ty81lMeYAr/Fid0kMTYa/WM=", expected);

            // The file and size query arguments have to be sorted in among the oauth fields for
            // the component to reach the same base string.
            Assert.Equal(expected, Signature(flickr, "http://photos.example.net/photos?file=vacation.jpg&size=original&" + fields, new HttpRequestInfo()));
            // AuthenticationRequestParameters are signed too, against SignatureUrl; a multipart body is not.
            var body = new RequestParameters();
            body.AddStream("photo", "photo.png", new MemoryStream(new byte[1]));
            // The request goes to a different host yet must give the same signature, which shows
            // that SignatureUrl, not the request URL, is what gets signed.
            Assert.Equal(expected, Signature(flickr, "https://up.example.net/upload?" + fields, new HttpRequestInfo
            {
                SignatureUrl = "http://photos.example.net/photos",
                AuthenticationRequestParameters = new RequestParameters { { "file", "vacation.jpg" }, { "size", "original" } },
                ContentRequestParameters = body,
                ContainsMultipartRequest = true
            }));
        }

        /// <summary>
        /// RequestAuthentication rewrites url by ref, adding oauth_signature to its query. The
        /// stream stays null because a GET has no body. The value is read back by parsing that
        /// query.
        /// </summary>
        private static string Signature(Flickr flickr, string url, HttpRequestInfo requestInfo)
        {
            Stream stream = null;
            ((IAuthenticator)flickr.Authenticator).RequestAuthentication("GET", ref url, ref stream, null, requestInfo);
            return UrlUtility.ParseQueryString(new Uri(url).Query)["oauth_signature"];
        }
    }
}
