/*
 * Stands in for the Instagram API v1 (api.instagram.com/v1) as BRIRENEX.Cloud.Instagram.Instagram
 * calls it: users/ID (profile), users/ID/media/recent, users/self/feed, users/ID/followed-by and
 * follows, users/search, users/ID/relationship (follow, unfollow), tags/NAME/media/recent,
 * tags/search, media/search (within 1 km of lat, lng), media/ID/likes (POST, DELETE) and
 * media/ID/comments (POST, DELETE), and the photos' image files on scontent.cdninstagram.com (JPEGs
 * of the size each URL names). One network is kept in memory: three members (ana, ben, cleo) with
 * photos carrying tags and places, ana following ben; an account that signs in (SignIn.cs) is the
 * member of its name (a new one, without photos, when there is none), "self" naming it. Lists are
 * newest first; count, max_id and min_id page them and pagination.next_max_id tells of an older
 * page. Errors come as {"meta": {"error_type", "code", "error_message"}}: 401 without a token
 * issued by SignIn, 400 for an unknown user, photo or comment or a bad parameter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;

namespace StandIns
{
    internal static class Instagram
    {
        private static readonly List<User> users = new List<User>();
        private static readonly Dictionary<string, User> members = new Dictionary<string, User>();
        private static readonly List<Photo> photos = new List<Photo>();
        private static readonly Dictionary<string, int> sizes = new Dictionary<string, int> { { "thumbnail", 150 }, { "low_resolution", 306 }, { "standard_resolution", 612 } };
        private static int lastId;

        static Instagram()
        {
            Reset();
        }

        internal static void Reset()
        {
            users.Clear();
            members.Clear();
            photos.Clear();
            User ana = Join("ana", "Ana Alves"), ben = Join("ben", "Ben Brandt"), cleo = Join("cleo", "Cleo Costa");
            ana.Follows.Add(ben);
            Share(ben, "Sunset over the river #sunset", 52.5200, 13.4050, "Berlin", "sunset", "city");
            Share(ben, "Morning walk", 52.5163, 13.3777, "Brandenburger Tor", "city");
            Share(ben, "Night lights #city", 48.8566, 2.3522, "Paris", "city");
            Share(cleo, "My cat #cat", 48.8584, 2.2945, "Tour Eiffel", "cat");
            Share(cleo, "Red sky #sunset", 40.7128, -74.0060, "New York", "sunset");
            Share(ana, "Hello", 0, 0, null);
        }

        internal static void Handle(StandInRequest request)
        {
            try
            {
                string account = SignIn.AccountOf(request) ?? throw new ApiError(401, "OAuthAccessTokenException", "The access_token provided is invalid.");
                User self;
                if (!members.TryGetValue(account, out self))
                {
                    self = Join(account, account);
                }
                // The route sends only paths starting with "/v1/" here.
                string[] p = request.Path.Substring(4).Trim('/').Split('/');
                string call = request.Method + " " + p[0] + (p.Length > 2 ? "/*/" + p[2] : p.Length > 1 && p[1] == "search" ? "/search" : p.Length > 1 ? "/*" : "");
                switch (call)
                {
                    case "GET users/*":
                        Send(request, UserOf(p[1], self).ToJson());
                        break;
                    case "GET users/*/media":
                        Page(request, self, photos.Where(x => x.Owner == UserOf(p[1], self)));
                        break;
                    case "GET users/*/feed" when p[1] == "self":
                        Page(request, self, photos.Where(x => x.Owner == self || self.Follows.Contains(x.Owner)));
                        break;
                    case "GET users/*/followed-by":
                        User followed = UserOf(p[1], self);
                        // The whole list comes back at once, with no pagination object, while the
                        // real followed-by and follows lists are paged.
                        Send(request, Json.Array(users.Where(u => u.Follows.Contains(followed)).Select(u => u.ToJson())).Text);
                        break;
                    case "GET users/*/follows":
                        Send(request, Json.Array(UserOf(p[1], self).Follows.Select(u => u.ToJson())).Text);
                        break;
                    case "GET users/search":
                        string q = Required(request, "q");
                        Send(request, Json.Array(users.Where(u => Has(u.Name, q) || Has(u.FullName, q)).Select(u => u.ToJson())).Text);
                        break;
                    case "POST users/*/relationship":
                        User other = UserOf(p[1], self);
                        string action = Required(request, "action");
                        // Only follow and unfollow are accepted here, and anything else gives a
                        // 400; the real relationship endpoint also takes approve and ignore.
                        if (action == "follow" && other != self)
                            self.Follows.Add(other);
                        else if (action == "unfollow")
                            self.Follows.Remove(other);
                        else
                            throw new ApiError(400, "APIInvalidParametersError", "Invalid action: " + action);
                        Send(request, Json.Object("outgoing_status", self.Follows.Contains(other) ? "follows" : "none"));
                        break;
                    case "GET tags/*/media":
                        // Tag lists are paged here like every other list, by max_id and min_id,
                        // with next_max_id coming back; the real tag endpoint pages by max_tag_id
                        // and min_tag_id and answers with next_max_tag_id.
                        Page(request, self, photos.Where(x => x.Tags.Contains(p[1].ToLowerInvariant())));
                        break;
                    case "GET tags/search":
                        string prefix = Required(request, "q").TrimStart('#').ToLowerInvariant();
                        Send(request, Json.Array(photos.SelectMany(x => x.Tags).Where(t => t.StartsWith(prefix, StringComparison.Ordinal)).Distinct()
                            .Select(t => Json.Object("name", t, "media_count", photos.Count(x => x.Tags.Contains(t))))).Text);
                        break;
                    case "GET media/search":
                        double lat = Number(request, "lat"), lng = Number(request, "lng");
                        // The radius is fixed at 1000 metres and a distance parameter is ignored;
                        // the real media/search takes distance, which defaults to 1 km and goes up
                        // to 5 km.
                        Page(request, self, photos.Where(x => x.Place != null && Distance(lat, lng, x.Lat, x.Lng) <= 1000));
                        break;
                    case "POST media/*/likes":
                        PhotoOf(p[1]).Likes.Add(self);
                        Send(request, null);
                        break;
                    case "DELETE media/*/likes":
                        PhotoOf(p[1]).Likes.Remove(self);
                        Send(request, null);
                        break;
                    case "POST media/*/comments":
                        var comment = new Comment { Id = (++lastId).ToString(CultureInfo.InvariantCulture), From = self, Text = Required(request, "text"), Created = Now() };
                        PhotoOf(p[1]).Comments.Add(comment);
                        Send(request, comment.ToJson());
                        break;
                    case "DELETE media/*/comments":
                        Photo photo = PhotoOf(p[1]);
                        Comment gone = photo.Comments.FirstOrDefault(c => p.Length > 3 && c.Id == p[3] && (c.From == self || photo.Owner == self))
                            ?? throw new ApiError(400, "APINotFoundError", "invalid comment id");
                        photo.Comments.Remove(gone);
                        Send(request, null);
                        break;
                    default:
                        throw new ApiError(400, "APINotFoundError", "invalid endpoint: " + request.Method + " " + request.Path);
                }
            }
            catch (ApiError error)
            {
                request.SendJson(error.Status, Json.Object("meta", new Json.Raw(Json.Object("error_type", error.Type, "code", error.Status, "error_message", error.Message))));
            }
        }

        /// <summary>
        /// A photo's image file, as a CDN serves it (no token): /ID_SIZE.jpg.
        /// </summary>
        internal static void Image(StandInRequest request)
        {
            string name = request.Path.TrimStart('/');
            int cut = name.IndexOf('_', name.IndexOf('_') + 1);
            int size;
            if (!name.EndsWith(".jpg") || cut < 0 || !photos.Any(x => x.Id == name.Substring(0, cut)) || !sizes.TryGetValue(name.Substring(cut + 1, name.Length - cut - 5), out size))
            {
                request.Send(404, "text/plain", new byte[0]);
                return;
            }
            using (var image = new Bitmap(size, size))
            using (var data = new MemoryStream())
            {
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    // Every image is a single flat colour of the square size its URL names, not
                    // the photo's content as the real CDN would serve.
                    graphics.Clear(Color.FromArgb(name.GetHashCode() | unchecked((int)0xFF000000)));
                }
                image.Save(data, ImageFormat.Jpeg);
                request.Send(200, "image/jpeg", data.ToArray());
            }
        }

        private static User Join(string name, string fullName)
        {
            var user = new User { Id = (++lastId).ToString(CultureInfo.InvariantCulture), Name = name, FullName = fullName };
            users.Add(user);
            members[name] = user;
            return user;
        }

        private static void Share(User owner, string caption, double lat, double lng, string place, params string[] tags)
        {
            photos.Insert(0, new Photo { Id = (++lastId) + "_" + owner.Id, Owner = owner, Caption = caption, Lat = lat, Lng = lng, Place = place, Tags = tags.ToList(), Created = Now() - 1000 + lastId });
        }

        private static User UserOf(string id, User self)
        {
            return id == "self" ? self : users.FirstOrDefault(u => u.Id == id) ?? throw new ApiError(400, "APINotFoundError", "this user does not exist");
        }

        private static Photo PhotoOf(string id)
        {
            return photos.FirstOrDefault(x => x.Id == id) ?? throw new ApiError(400, "APINotFoundError", "invalid media id");
        }

        // One page of photos, newest first: older than max_id, newer than min_id, at most count.
        private static void Page(StandInRequest request, User self, IEnumerable<Photo> found)
        {
            long max = Serial(request.Param("max_id") ?? "_"), min = Serial(request.Param("min_id") ?? "_");
            List<Photo> all = found.Where(x => (max == 0 || Serial(x.Id) < max) && Serial(x.Id) > min).ToList();
            int count = request.Param("count") == null ? 20 : (int)Number(request, "count");
            List<Photo> page = all.Take(count).ToList();
            string next = all.Count > page.Count ? page[page.Count - 1].Id : null;
            // The pagination object carries only next_max_id, unlike the real API, whose
            // pagination also gives a ready next_url for the older page.
            request.SendJson(200, Json.Object("pagination", new Json.Raw(Json.Object("next_max_id", next)), "meta", new Json.Raw(Json.Object("code", 200)),
                                              "data", Json.Array(page.Select(x => x.ToJson(self)))));
        }

        private static long Serial(string id)
        {
            long serial;
            return long.TryParse(id.Split('_')[0], NumberStyles.None, CultureInfo.InvariantCulture, out serial) ? serial : 0;
        }

        private static void Send(StandInRequest request, string data)
        {
            request.SendJson(200, Json.Object("meta", new Json.Raw(Json.Object("code", 200)), "data", data == null ? null : new Json.Raw(data)));
        }

        private static string Required(StandInRequest request, string name)
        {
            return request.Param(name) ?? throw new ApiError(400, "APIInvalidParametersError", "Missing " + name);
        }

        private static double Number(StandInRequest request, string name)
        {
            double value;
            if (!double.TryParse(Required(request, name), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                throw new ApiError(400, "APIInvalidParametersError", "Invalid " + name);
            return value;
        }

        private static bool Has(string text, string part)
        {
            return text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        // Metres between two points (haversine).
        private static double Distance(double lat1, double lng1, double lat2, double lng2)
        {
            double dLat = (lat2 - lat1) * Math.PI / 180, dLng = (lng2 - lng1) * Math.PI / 180;
            double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Pow(Math.Sin(dLng / 2), 2);
            return 6371000 * 2 * Math.Asin(Math.Sqrt(a));
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        private sealed class User
        {
            public string Id, Name, FullName;
            public readonly HashSet<User> Follows = new HashSet<User>();

            public string ToJson()
            {
                return Json.Object("id", Id, "username", Name, "full_name", FullName, "bio", "", "website", "",
                                   "counts", new Json.Raw(Json.Object("media", photos.Count(x => x.Owner == this), "follows", Follows.Count, "followed_by", users.Count(u => u.Follows.Contains(this)))));
            }
        }

        private sealed class Photo
        {
            public string Id, Caption, Place;
            public User Owner;
            public double Lat, Lng;
            public long Created;
            public List<string> Tags;
            public readonly List<User> Likes = new List<User>();
            public readonly List<Comment> Comments = new List<Comment>();

            public string ToJson(User self)
            {
                string images = Json.Object(sizes.SelectMany(s => new object[] { s.Key, new Json.Raw(Json.Object("url", "https://scontent.cdninstagram.com/" + Id + "_" + s.Key + ".jpg", "width", s.Value, "height", s.Value)) }).ToArray());
                return Json.Object("id", Id, "type", "image", "link", "https://instagram.com/p/" + Id + "/", "filter", "Normal",
                                   "created_time", Created.ToString(CultureInfo.InvariantCulture), "user", new Json.Raw(Owner.ToJson()),
                                   "images", new Json.Raw(images), "tags", Json.Array(Tags.Select(Json.Quote)),
                                   "user_has_liked", Likes.Contains(self),
                                   "likes", new Json.Raw(Json.Object("count", Likes.Count, "data", Json.Array(Likes.Select(u => u.ToJson())))),
                                   "comments", new Json.Raw(Json.Object("count", Comments.Count, "data", Json.Array(Comments.Select(c => c.ToJson())))),
                                   "caption", new Json.Raw(Json.Object("text", Caption, "from", new Json.Raw(Owner.ToJson()))),
                                   "location", Place == null ? null : new Json.Raw(Json.Object("id", Serial(Id).ToString(CultureInfo.InvariantCulture), "name", Place, "latitude", Lat, "longitude", Lng)));
            }
        }

        private sealed class Comment
        {
            public string Id, Text;
            public User From;
            public long Created;

            public string ToJson()
            {
                return Json.Object("id", Id, "created_time", Created.ToString(CultureInfo.InvariantCulture), "text", Text, "from", new Json.Raw(From.ToJson()));
            }
        }

        private sealed class ApiError : Exception
        {
            public ApiError(int status, string type, string message)
                : base(message)
            {
                Status = status;
                Type = type;
            }

            public int Status { get; private set; }

            public string Type { get; private set; }
        }
    }
}
