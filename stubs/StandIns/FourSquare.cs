/*
 * Stands in for the Foursquare API v2 (api.foursquare.com/v2) as BRIRENEX.Cloud.FourSquare.FourSquare
 * calls it: users/<id|self>, users/self/checkins, venues/search (near a place name, which a small
 * gazetteer geocodes, or near ll=lat,lng; query, categoryId, limit), venues/categories,
 * venues/<id>, venues/<id>/similar (venues sharing its category), venues/<id>/tips (sort recent,
 * popular or friends; limit, offset), venues/<id>/photos (limit, offset) and checkins/add (venueId,
 * shout). The venues with their categories, tips and photos are the service's own data, set up here;
 * the users are the accounts of SignIn.cs (their token comes as oauth_token) and the tip authors;
 * check-ins are kept in memory and counted in the venue's and the user's stats. Every answer is
 * {"meta":{"code":n,...},"response":{...}}, with the HTTP status of meta.code: 401 invalid_auth without
 * a token issued by SignIn, 400 param_error for an unknown id or a bad parameter, 403 for another
 * user's check-ins. One shape follows the component rather than the public API: a search's "geocode"
 * sits beside "response" (not inside it).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace StandIns
{
    /// <summary>
    /// Handle resolves the caller through SignIn, giving a signed-in account not yet in users a new
    /// id from 2000 up, then builds a route key from the method and path (any second segment other
    /// than search, categories or add becomes ID) and hands each route to the Find, Page and JSON
    /// helpers; any Fail thrown on the way becomes the error envelope, and check-ins added by POST
    /// feed later venue and user stats.
    /// </summary>
    internal static class FourSquare
    {
        private static readonly Dictionary<string, string> users = new Dictionary<string, string> { { "101", "Anna Berg" }, { "102", "Ben Cole" } };
        private static readonly List<Venue> venues = new List<Venue>();
        private static readonly List<string[]> checkIns = new List<string[]>(); // id, user id, venue id, created, shout
        private static long lastCheckIn;

        // id, name, plural name, parent id (null for a top-level category)
        private static readonly string[][] categories =
        {
            new[] { "4d4b7105d754a06374d81259", "Food", "Food", null },
            new[] { "4bf58dd8d48988d16d941735", "Café", "Cafés", "4d4b7105d754a06374d81259" },
            new[] { "4bf58dd8d48988d1ca941735", "Pizza Place", "Pizza Places", "4d4b7105d754a06374d81259" },
            new[] { "4d4b7105d754a06376d81259", "Nightlife Spot", "Nightlife Spots", null },
            new[] { "4bf58dd8d48988d116941735", "Bar", "Bars", "4d4b7105d754a06376d81259" },
            new[] { "4d4b7105d754a06377d81259", "Outdoors & Recreation", "Outdoors & Recreation", null },
            new[] { "4bf58dd8d48988d163941735", "Park", "Parks", "4d4b7105d754a06377d81259" },
        };

        // name, country code, latitude, longitude of the places that "near" finds
        private static readonly object[][] places =
        {
            new object[] { "Amsterdam", "NL", 52.3728, 4.8936 },
            new object[] { "Berlin", "DE", 52.5200, 13.4050 },
        };

        static FourSquare()
        {
            Add("4a27b2d1f964a520b1921fe3", "Café Central", "4bf58dd8d48988d16d941735", 52.3735, 4.8930, "Damrak 12", "Amsterdam", "NL",
                "Best apple pie in town.", "Quiet in the morning, busy after noon.", "Ask for the window seat.");
            Add("4a27b2d1f964a520b1921fe4", "Pizzeria Roma", "4bf58dd8d48988d1ca941735", 52.3701, 4.8990, "Kalverstraat 80", "Amsterdam", "NL",
                "Try the quattro formaggi.");
            Add("4a27b2d1f964a520b1921fe5", "Café Noord", "4bf58dd8d48988d16d941735", 52.3880, 4.9010, "Buiksloterweg 5", "Amsterdam", "NL");
            Add("4a27b2d1f964a520b1921fe6", "Vondelpark", "4bf58dd8d48988d163941735", 52.3580, 4.8686, "Vondelpark", "Amsterdam", "NL",
                "Rent a bike and ride around.");
            Add("4b0588a2f964a5203ad522e3", "Café Mitte", "4bf58dd8d48988d16d941735", 52.5210, 13.4100, "Rosenthaler Str. 3", "Berlin", "DE");
            Add("4b0588a2f964a5203ad522e4", "Bar Kreuzberg", "4bf58dd8d48988d116941735", 52.4990, 13.4030, "Oranienstr. 9", "Berlin", "DE",
                "Cocktails half price before nine.");
        }

        internal static void Handle(StandInRequest request)
        {
            try
            {
                string account = SignIn.AccountOf(request);
                if (account == null)
                {
                    throw new Fail(401, "invalid_auth", "OAuth token invalid or revoked.");
                }
                string me = users.FirstOrDefault(u => u.Value == account).Key;
                if (me == null)
                {
                    me = (2000 + users.Count).ToString(CultureInfo.InvariantCulture);
                    users[me] = account;
                }
                // The routes send only paths starting with "/v2/" here; an id in the second segment is named ID.
                string[] path = request.Path.Substring(4).Split('/');
                string id = path.Length > 1 ? path[1] : "";
                Venue venue;
                switch (request.Method + " " + path[0] + "/" + (id == "search" || id == "categories" || id == "add" ? id : "ID") + (path.Length > 2 ? "/" + path[2] : ""))
                {
                    case "GET users/ID":
                        id = id == "self" ? me : id;
                        if (!users.ContainsKey(id))
                        {
                            throw new Fail(400, "param_error", "Must provide a valid user ID");
                        }
                        Ok(request, "user", UserJson(id, true));
                        break;
                    case "GET users/ID/checkins":
                        if (id != "self" && id != me)
                        {
                            throw new Fail(403, "not_authorized", "Only the acting user's check-ins can be read.");
                        }
                        IEnumerable<string[]> mine = checkIns.Where(c => c[1] == me);
                        Ok(request, "checkins", Json.Object("count", mine.Count(), "items",
                            Json.Array((request.Param("sort") == "oldestfirst" ? mine : mine.Reverse()).Select(c => CheckInJson(c, true)))));
                        break;
                    case "GET venues/search":
                        Search(request);
                        break;
                    case "GET venues/categories":
                        Ok(request, "categories", Categories(null).Text);
                        break;
                    case "GET venues/ID":
                        Ok(request, "venue", VenueJson(Find(id)));
                        break;
                    case "GET venues/ID/similar":
                        venue = Find(id);
                        List<Venue> similar = venues.Where(v => v != venue && v.Category == venue.Category)
                            .OrderBy(v => Distance(v, venue.Latitude, venue.Longitude)).ToList();
                        Ok(request, "similarVenues", Json.Object("count", similar.Count, "items", Json.Array(similar.Select(VenueJson))));
                        break;
                    case "GET venues/ID/tips":
                        venue = Find(id);
                        string sort = request.Param("sort") ?? "recent";
                        IEnumerable<string[]> tips = sort == "popular" ? venue.Tips.OrderByDescending(t => int.Parse(t[3]))
                            : sort == "friends" ? venue.Tips.Where(t => false) // a user here has no friends
                            : sort == "recent" ? venue.Tips.OrderByDescending(t => long.Parse(t[2]))
                            : throw new Fail(400, "param_error", "Value " + sort + " is invalid for sort");
                        Ok(request, "tips", Page(request, tips.ToList(), 100, 500, t => Json.Object("id", t[0], "createdAt", long.Parse(t[2]), "text", t[4],
                            "like", false, "likes", new Json.Raw(Json.Object("count", int.Parse(t[3]))), "user", new Json.Raw(UserJson(t[1], false)))));
                        break;
                    case "GET venues/ID/photos":
                        Ok(request, "photos", Page(request, Find(id).Photos, 100, 200, PhotoJson));
                        break;
                    case "POST checkins/add":
                        venue = Find(request.Param("venueId"));
                        string[] checkIn = { (++lastCheckIn).ToString("x24"), me, venue.Id, Now().ToString(CultureInfo.InvariantCulture), request.Param("shout") };
                        if (!checkIns.Any(c => c[1] == me && c[2] == venue.Id))
                        {
                            venue.Users++;
                        }
                        checkIns.Add(checkIn);
                        Ok(request, "checkin", CheckInJson(checkIn, false));
                        break;
                    default:
                        throw new Fail(404, "endpoint_error", "Endpoint not found");
                }
            }
            catch (Fail fail)
            {
                request.SendJson(fail.Code, Json.Object("meta", new Json.Raw(Json.Object("code", fail.Code, "errorType", fail.Type, "errorDetail", fail.Message)),
                                                        "response", new Json.Raw("{}")));
            }
        }

        private static void Search(StandInRequest request)
        {
            double latitude, longitude;
            string geocode = null;
            string near = request.Param("near");
            if (near != null)
            {
                object[] place = places.FirstOrDefault(p => string.Equals((string)p[0], near.Split(',')[0].Trim(), StringComparison.OrdinalIgnoreCase))
                                 ?? throw new Fail(400, "failed_geocode", "Couldn't geocode param near: " + near);
                latitude = (double)place[2];
                longitude = (double)place[3];
                geocode = Json.Object("what", request.Param("query") ?? "", "where", near.ToLowerInvariant(), "feature", new Json.Raw(Json.Object(
                    "cc", place[1], "name", place[0], "displayName", place[0] + ", " + place[1], "geometry", new Json.Raw(Json.Object(
                        "center", new Json.Raw(LatLng(latitude, longitude)), "bounds", new Json.Raw(Json.Object(
                            "ne", new Json.Raw(LatLng(latitude + 0.1, longitude + 0.15)), "sw", new Json.Raw(LatLng(latitude - 0.1, longitude - 0.15)))))))));
            }
            else
            {
                // A search can be placed only by near or by ll here, while the public API also
                // takes sw and ne bounds with intent=browse; such a request falls through to this
                // error.
                string[] ll = (request.Param("ll") ?? "").Split(',');
                if (ll.Length != 2 || !double.TryParse(ll[0], NumberStyles.Float, CultureInfo.InvariantCulture, out latitude) ||
                    !double.TryParse(ll[1], NumberStyles.Float, CultureInfo.InvariantCulture, out longitude))
                {
                    throw new Fail(400, "param_error", "Must provide parameters (ll and radius) or (sw and ne) or (near and radius)");
                }
            }
            string query = request.Param("query");
            string[] wanted = request.Param("categoryId")?.Split(',');
            int limit;
            if (!int.TryParse(request.Param("limit") ?? "50", out limit) || limit < 1 || limit > 50)
            {
                limit = 50;
            }
            // Venues are always taken within a fixed 20 km of the centre, and any radius parameter
            // is ignored, unlike the public API, which narrows a search to the radius asked for.
            IEnumerable<string> found = venues
                .Where(v => Distance(v, latitude, longitude) < 20000)
                .Where(v => query == null || v.Name.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0 || Category(v.Category)[1].IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0)
                .Where(v => wanted == null || wanted.Contains(v.Category) || wanted.Contains(Category(v.Category)[3]))
                .OrderBy(v => Distance(v, latitude, longitude)).Take(limit).Select(v => VenueJson(v));
            request.SendJson(200, Json.Object("meta", new Json.Raw(Json.Object("code", 200)), "response", new Json.Raw(Json.Object("venues", Json.Array(found))),
                                              "geocode", geocode == null ? null : new Json.Raw(geocode)));
        }

        // {"count":n,"items":[...]} for the limit and offset asked for.
        private static string Page<T>(StandInRequest request, List<T> items, int defaultLimit, int maxLimit, Func<T, string> json)
        {
            int limit, offset;
            if (!int.TryParse(request.Param("limit") ?? defaultLimit.ToString(CultureInfo.InvariantCulture), out limit) || limit < 1 || limit > maxLimit ||
                !int.TryParse(request.Param("offset") ?? "0", out offset) || offset < 0)
            {
                throw new Fail(400, "param_error", "Invalid limit or offset");
            }
            return Json.Object("count", items.Count, "items", Json.Array(items.Skip(offset).Take(limit).Select(json)));
        }

        private static void Add(string id, string name, string category, double latitude, double longitude, string address, string city, string cc, params string[] tips)
        {
            var venue = new Venue { Id = id, Name = name, Category = category, Latitude = latitude, Longitude = longitude, Address = address, City = city, Country = cc };
            long created = 1370000000 + venues.Count * 86400;
            for (int i = 0; i < tips.Length; i++)
            {
                // id, author, created, likes, text
                venue.Tips.Add(new[] { id.Substring(0, 20) + "a" + i, (101 + i % 2).ToString(CultureInfo.InvariantCulture), (created + i * 3600).ToString(CultureInfo.InvariantCulture),
                                       ((i * 2 + 1) % 3).ToString(CultureInfo.InvariantCulture), tips[i] });
            }
            for (int i = 0; i <= tips.Length; i++)
            {
                venue.Photos.Add(new[] { id.Substring(0, 20) + "b" + i, (created + i * 600).ToString(CultureInfo.InvariantCulture) });
            }
            venues.Add(venue);
        }

        private static Venue Find(string id)
        {
            return venues.FirstOrDefault(v => v.Id == id) ?? throw new Fail(400, "param_error", "Value " + id + " is invalid for venue id");
        }

        private static string[] Category(string id)
        {
            return categories.First(c => c[0] == id);
        }

        // The categories below parent (all top-level ones for null), each with its own below it.
        private static Json.Raw Categories(string parent)
        {
            return Json.Array(categories.Where(c => c[3] == parent).Select(c => CategoryJson(c, false, Categories(c[0]))));
        }

        private static string CategoryJson(string[] category, bool primary, Json.Raw below = null)
        {
            return Json.Object("id", category[0], "name", category[1], "pluralName", category[2], "shortName", category[1], "primary", primary ? (object)true : null,
                               "icon", new Json.Raw(Json.Object("prefix", "https://ss3.4sqi.net/img/categories_v2/" + category[0] + "_", "suffix", ".png")),
                               "categories", below);
        }

        private static string VenueJson(Venue venue)
        {
            int count = checkIns.Count(c => c[2] == venue.Id);
            // The rating here is always 7.5 plus 0.4 per tip, so six tips already pass 10, whereas
            // the public API gives a users' rating on a 0 to 10 scale; the phone number is fixed
            // for every venue.
            return Json.Object("id", venue.Id, "name", venue.Name, "rating", 7.5 + venue.Tips.Count * 0.4,
                "canonicalUrl", "https://foursquare.com/v/" + venue.Id, "url", "http://www." + venue.Name.ToLowerInvariant().Replace(" ", "").Replace("é", "e") + ".example",
                "contact", new Json.Raw(Json.Object("phone", "+31201234567")),
                "location", new Json.Raw(Json.Object("address", venue.Address, "lat", venue.Latitude, "lng", venue.Longitude, "city", venue.City,
                                                     "country", venue.Country == "NL" ? "Netherlands" : "Germany", "cc", venue.Country)),
                "categories", Json.Array(new[] { CategoryJson(Category(venue.Category), true) }),
                "stats", new Json.Raw(Json.Object("checkinsCount", count, "usersCount", venue.Users, "tipCount", venue.Tips.Count)),
                "hereNow", new Json.Raw(Json.Object("count", 0)), "specials", new Json.Raw(Json.Object("count", 0, "items", Json.Array(new string[0]))),
                "photos", new Json.Raw(Json.Object("count", venue.Photos.Count, "groups", Json.Array(new[] { Json.Object("type", "venue", "items", Json.Array(venue.Photos.Select(PhotoJson))) }))));
        }

        private static string PhotoJson(string[] photo)
        {
            // Every photo reports 960 by 720 here, whatever the picture.
            return Json.Object("id", photo[0], "createdAt", long.Parse(photo[1]), "prefix", "https://fastly.4sqi.net/img/general/", "suffix", "/" + photo[0] + ".jpg",
                               "width", 960, "height", 720);
        }

        private static string UserJson(string id, bool full)
        {
            string[] name = users[id].Split(new[] { ' ' }, 2);
            // Every user gets gender "none" and homeCity "Amsterdam, NL" here, and an email made
            // from the stored name, rather than what the account holds as in the public API.
            return Json.Object("id", id, "firstName", name[0], "lastName", name.Length > 1 ? name[1] : null, "gender", "none",
                "photo", new Json.Raw(Json.Object("prefix", "https://fastly.4sqi.net/img/user/", "suffix", "/" + id + ".jpg")),
                "homeCity", full ? "Amsterdam, NL" : null, "bio", full ? "" : null,
                "contact", full ? new Json.Raw(Json.Object("email", users[id].Replace(" ", ".").ToLowerInvariant() + "@example.com")) : null,
                "friends", full ? new Json.Raw(Json.Object("count", 0, "groups", Json.Array(new string[0]))) : null,
                "checkins", full ? new Json.Raw(Json.Object("count", checkIns.Count(c => c[1] == id))) : null);
        }

        // A check-in as listed (its user left out, being the caller) or as just made.
        private static string CheckInJson(string[] checkIn, bool listed)
        {
            return Json.Object("id", checkIn[0], "createdAt", long.Parse(checkIn[3]), "type", "checkin", "shout", checkIn[4],
                               "venue", new Json.Raw(VenueJson(Find(checkIn[2]))), "user", listed ? null : new Json.Raw(UserJson(checkIn[1], false)));
        }

        private static string LatLng(double latitude, double longitude)
        {
            return Json.Object("lat", latitude, "lng", longitude);
        }

        // Metres between the venue and a position (equirectangular; good enough within a city).
        private static double Distance(Venue venue, double latitude, double longitude)
        {
            double x = (venue.Longitude - longitude) * Math.Cos((venue.Latitude + latitude) * Math.PI / 360);
            return Math.Sqrt(x * x + (venue.Latitude - latitude) * (venue.Latitude - latitude)) * 111195;
        }

        private static long Now()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        private static void Ok(StandInRequest request, string name, string json)
        {
            request.SendJson(200, Json.Object("meta", new Json.Raw(Json.Object("code", 200)), "response", new Json.Raw(Json.Object(name, new Json.Raw(json)))));
        }

        private sealed class Venue
        {
            public string Id, Name, Category, Address, City, Country;
            public double Latitude, Longitude;
            public int Users;
            public List<string[]> Tips = new List<string[]>();
            public List<string[]> Photos = new List<string[]>(); // id, created
        }

        private sealed class Fail : Exception
        {
            public Fail(int code, string type, string message)
                : base(message)
            {
                Code = code;
                Type = type;
            }

            public int Code { get; private set; }

            public string Type { get; private set; }
        }
    }
}
