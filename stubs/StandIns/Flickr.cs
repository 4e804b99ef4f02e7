/*
 * Stands in for the Flickr API as BRIRENEX.Cloud.Flickr.Flickr calls it: the REST methods at
 * api.flickr.com/services/rest (format=json; method names compared without case) flickr.test.login,
 * flickr.photosets.getList, getPhotos, create, delete and addPhoto, flickr.people.getPhotos,
 * flickr.photos.getSizes, getInfo, delete and setTags, flickr.photos.geo.getLocation and setLocation,
 * flickr.photos.comments.getList and addComment; the multipart upload (up.flickr.com/services/upload/)
 * and replace (api.flickr.com/services/replace/), answering <rsp><photoid>; and the photo files at
 * live.staticflickr.com. Users are the accounts of SignIn.cs; their photos (images only), albums,
 * tags, comments and locations are kept in memory; another user's photo is seen only when public.
 * A call without an access token issued by SignIn or without oauth_signature gets 401; other errors
 * come as the service sends them, with status 200: {"stat":"fail","code":n,"message":"..."}, or
 * <rsp stat="fail"><err .../></rsp> from upload and replace. Two shapes follow the component rather
 * than the public API: geo.getLocation gives latitude and longitude on "photo" (not under
 * "photo.location"), and a comment's date is "created" (not "datecreate").
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace StandIns
{
    internal static class Flickr
    {
        private static readonly Dictionary<string, string> users = new Dictionary<string, string>(); // account -> nsid
        private static readonly Dictionary<string, Photo> photos = new Dictionary<string, Photo>();
        private static readonly Dictionary<string, Album> albums = new Dictionary<string, Album>();
        private static long lastId = 52000000000;

        internal static void Handle(StandInRequest request)
        {
            bool upload = !request.Path.StartsWith("/services/rest", StringComparison.OrdinalIgnoreCase);
            if (request.Host.Equals("live.staticflickr.com", StringComparison.OrdinalIgnoreCase))
            {
                SendFile(request);
                return;
            }
            try
            {
                string account = SignIn.AccountOf(request);
                if (account == null || string.IsNullOrEmpty(request.Param("oauth_signature")))
                {
                    throw new Fail(98, "Invalid auth token", 401);
                }
                string me;
                if (!users.TryGetValue(account, out me))
                {
                    me = (users.Count + 1) * 1000 + "@N01";
                    users[account] = me;
                }
                if (upload)
                {
                    Upload(request, me, request.Path.StartsWith("/services/replace", StringComparison.OrdinalIgnoreCase));
                }
                else
                {
                    Rest(request, me);
                }
            }
            catch (Fail fail)
            {
                if (upload)
                {
                    request.Send(fail.Status, "text/xml", Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n<rsp stat=\"fail\">\n<err code=\"" +
                                                                                 fail.Code + "\" msg=\"" + HttpUtility.HtmlAttributeEncode(fail.Message) + "\" />\n</rsp>\n"));
                }
                else
                {
                    request.SendJson(fail.Status, Json.Object("stat", "fail", "code", fail.Code, "message", fail.Message));
                }
            }
        }

        private static void Rest(StandInRequest request, string me)
        {
            string method = request.Param("method") ?? "";
            Photo photo;
            Album album;
            switch (method.ToLowerInvariant())
            {
                case "flickr.test.login":
                    Ok(request, "user", Json.Object("id", me, "username", Content(Name(me))));
                    break;
                case "flickr.photosets.getlist":
                    string owner = KnownUser(request, 1, "User not found");
                    // Every album the user owns is returned at once, with page and pages fixed at
                    // 1 and no perpage or total, unlike Flickr, which pages this list and reports
                    // those counts.
                    Ok(request, "photosets", Json.Object("page", 1, "pages", 1, "photoset", Json.Array(albums.Values.Where(a => a.Owner == owner).Select(AlbumJson))));
                    break;
                case "flickr.photosets.getphotos":
                    album = FindAlbum(request, me, false);
                    Ok(request, "photoset", Json.Object("id", album.Id, "owner", album.Owner, "total", album.Photos.Count,
                                                        "photo", Json.Array(album.Photos.Select(p => PhotoJson(photos[p], p == album.Primary ? "1" : "0")))));
                    break;
                case "flickr.people.getphotos":
                    owner = KnownUser(request, 2, "Unknown user");
                    // All matching photos are returned at once, with page and pages fixed at 1 and
                    // page and per_page ignored, unlike Flickr, which pages the results and
                    // reports perpage and total. Another user's photo shows here only when it is
                    // public.
                    Ok(request, "photos", Json.Object("page", 1, "pages", 1, "photo",
                                                      Json.Array(photos.Values.Where(p => p.Owner == owner && (owner == me || p.Public))
                                                                 .OrderByDescending(p => long.Parse(p.Id)).Select(p => PhotoJson(p, null)))));
                    break;
                case "flickr.photos.getsizes":
                    photo = FindPhoto(request, me, false);
                    // Only the Original size is listed, unlike Flickr, which also lists the
                    // smaller sizes it makes of each photo.
                    Ok(request, "sizes", Json.Object("size", Json.Array(new[]
                    {
                        Json.Object("label", "Original", "width", photo.Width, "height", photo.Height,
                                    "source", "https://live.staticflickr.com/" + photo.Server + "/" + photo.Id + "_" + photo.Secret + "_o." + photo.Format,
                                    "url", "https://www.flickr.com/photos/" + photo.Owner + "/" + photo.Id + "/sizes/o/", "media", "photo")
                    })));
                    break;
                case "flickr.photos.getinfo":
                    photo = FindPhoto(request, me, false);
                    Ok(request, "photo", Json.Object("id", photo.Id, "secret", photo.Secret, "server", photo.Server, "originalformat", photo.Format,
                                                     "owner", new Json.Raw(Json.Object("nsid", photo.Owner, "username", Name(photo.Owner))),
                                                     "title", Content(photo.Title), "description", Content(photo.Description),
                                                     "visibility", new Json.Raw(Json.Object("ispublic", Flag(photo.Public), "isfriend", Flag(photo.Friend), "isfamily", Flag(photo.Family))),
                                                     "tags", new Json.Raw(Json.Object("tag", Json.Array(photo.Tags.Select((tag, i) => Json.Object(
                                                         "id", photo.Owner + "-" + photo.Id + "-" + i, "author", photo.Owner, "raw", tag,
                                                         "_content", new string(tag.ToLowerInvariant().Where(char.IsLetterOrDigit).ToArray()))))))));
                    break;
                case "flickr.photos.geo.getlocation":
                    photo = FindPhoto(request, me, false);
                    if (photo.Latitude == null)
                    {
                        throw new Fail(2, "Photo has no location information.");
                    }
                    Ok(request, "photo", Json.Object("id", photo.Id, "latitude", photo.Latitude, "longitude", photo.Longitude));
                    break;
                case "flickr.photos.geo.setlocation":
                    photo = FindPhoto(request, me, true);
                    double latitude, longitude;
                    if (!double.TryParse(request.Param("lat"), NumberStyles.Float, CultureInfo.InvariantCulture, out latitude) ||
                        !double.TryParse(request.Param("lon"), NumberStyles.Float, CultureInfo.InvariantCulture, out longitude))
                    {
                        throw new Fail(2, "Required arguments missing");
                    }
                    photo.Latitude = latitude;
                    photo.Longitude = longitude;
                    Ok(request, null, null);
                    break;
                case "flickr.photos.comments.getlist":
                    photo = FindPhoto(request, me, false);
                    Ok(request, "comments", Json.Object("photo_id", photo.Id, "comment", Json.Array(photo.Comments.Select(c => Json.Object(
                        "id", c[0], "author", c[1], "authorname", Name(c[1]), "created", c[2], "_content", c[3])))));
                    break;
                case "flickr.photos.comments.addcomment":
                    photo = FindPhoto(request, me, false);
                    string text = request.Param("comment_text");
                    if (string.IsNullOrEmpty(text))
                    {
                        throw new Fail(8, "Blank comment");
                    }
                    string id = NewId();
                    photo.Comments.Add(new[] { id, me, ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString(CultureInfo.InvariantCulture), text });
                    Ok(request, "comment", Json.Object("id", id));
                    break;
                case "flickr.photos.delete":
                    photo = FindPhoto(request, me, true);
                    photos.Remove(photo.Id);
                    foreach (Album from in albums.Values.Where(a => a.Photos.Remove(photo.Id)).ToList())
                    {
                        if (from.Photos.Count == 0)
                        {
                            albums.Remove(from.Id);
                        }
                        else if (from.Primary == photo.Id)
                        {
                            from.Primary = from.Photos[0];
                        }
                    }
                    Ok(request, null, null);
                    break;
                case "flickr.photos.settags":
                    photo = FindPhoto(request, me, true);
                    // The tags are split at every space, so a double-quoted tag such as "two
                    // words" becomes two tags with the quotes kept, unlike Flickr, which keeps a
                    // quoted phrase as one tag.
                    photo.Tags = (request.Param("tags") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    Ok(request, null, null);
                    break;
                case "flickr.photosets.create":
                    if (string.IsNullOrEmpty(request.Param("title")))
                    {
                        throw new Fail(2, "No title specified");
                    }
                    photo = FindPhoto(request, me, true, "primary_photo_id", 3);
                    album = new Album { Id = NewId(), Owner = me, Title = request.Param("title"), Description = request.Param("description"), Primary = photo.Id };
                    album.Photos.Add(photo.Id);
                    albums[album.Id] = album;
                    Ok(request, "photoset", Json.Object("id", album.Id, "url", "https://www.flickr.com/photos/" + me + "/sets/" + album.Id + "/"));
                    break;
                case "flickr.photosets.delete":
                    album = FindAlbum(request, me, true);
                    albums.Remove(album.Id);
                    Ok(request, null, null);
                    break;
                case "flickr.photosets.addphoto":
                    album = FindAlbum(request, me, true);
                    photo = FindPhoto(request, me, true, "photo_id", 2);
                    if (album.Photos.Contains(photo.Id))
                    {
                        throw new Fail(3, "Photo already in set");
                    }
                    album.Photos.Add(photo.Id);
                    Ok(request, null, null);
                    break;
                default:
                    throw new Fail(112, "Method \"" + method + "\" not found");
            }
        }

        private static void Upload(StandInRequest request, string me, bool replace)
        {
            Dictionary<string, Part> parts = Parts(request);
            Part file;
            if (!parts.TryGetValue("photo", out file))
            {
                throw new Fail(2, "No photo specified");
            }
            Photo photo;
            if (replace)
            {
                photo = FindPhoto(request, me, true, "photo_id", 1, Field(parts, "photo_id"));
            }
            else
            {
                photo = new Photo { Id = NewId(), Owner = me, Title = Field(parts, "title") ?? "", Description = Field(parts, "description") ?? "" };
                bool chosen = parts.ContainsKey("is_public") || parts.ContainsKey("is_friend") || parts.ContainsKey("is_family");
                photo.Public = !chosen || Field(parts, "is_public") == "1";
                photo.Friend = Field(parts, "is_friend") == "1";
                photo.Family = Field(parts, "is_family") == "1";
            }
            try
            {
                using (Image image = Image.FromStream(new MemoryStream(file.Content)))
                {
                    photo.Width = image.Width;
                    photo.Height = image.Height;
                }
            }
            catch (Exception)
            {
                throw new Fail(5, "Filetype was not recognised");
            }
            photo.Data = file.Content;
            photo.Format = Path.GetExtension(file.FileName ?? "").TrimStart('.').ToLowerInvariant();
            photo.Secret = Guid.NewGuid().ToString("N").Substring(0, 10);
            photos[photo.Id] = photo;
            request.Send(200, "text/xml", Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n<rsp stat=\"ok\">\n<photoid>" + photo.Id + "</photoid>\n</rsp>\n"));
        }

        // live.staticflickr.com/<server>/<id>_<secret>_o.<format>
        private static void SendFile(StandInRequest request)
        {
            Match name = Regex.Match(request.Path, @"^/[^/]+/([^_/]+)_([^_/]+)_o\.");
            Photo photo;
            if (!name.Success || !photos.TryGetValue(name.Groups[1].Value, out photo) || photo.Secret != name.Groups[2].Value)
            {
                request.Send(404, "text/plain", Encoding.UTF8.GetBytes("Not found"));
                return;
            }
            request.Send(200, MimeMapping.GetMimeMapping("photo." + photo.Format), photo.Data);
        }

        // The multipart body's parts by name.
        private static Dictionary<string, Part> Parts(StandInRequest request)
        {
            var parts = new Dictionary<string, Part>();
            foreach (Part part in request.Multipart().Where(p => p.Name != null))
            {
                parts[part.Name] = part;
            }
            return parts;
        }

        private static string Field(Dictionary<string, Part> parts, string name)
        {
            Part part;
            return parts.TryGetValue(name, out part) ? Encoding.UTF8.GetString(part.Content) : null;
        }

        // The photo named by the request (or id), which the caller may see, or must own to change.
        private static Photo FindPhoto(StandInRequest request, string me, bool own, string parameter = "photo_id", int code = 1, string id = null)
        {
            Photo photo;
            if (!photos.TryGetValue(id ?? request.Param(parameter) ?? "", out photo) || (photo.Owner != me && (own || !photo.Public)))
            {
                throw new Fail(code, "Photo not found");
            }
            return photo;
        }

        private static Album FindAlbum(StandInRequest request, string me, bool own)
        {
            Album album;
            if (!albums.TryGetValue(request.Param("photoset_id") ?? "", out album) || (own && album.Owner != me))
            {
                throw new Fail(1, "Photoset not found");
            }
            return album;
        }

        private static string KnownUser(StandInRequest request, int code, string message)
        {
            string user = request.Param("user_id");
            if (user == null || !users.ContainsValue(user))
            {
                throw new Fail(code, message);
            }
            return user;
        }

        private static string Name(string nsid)
        {
            return users.First(u => u.Value == nsid).Key;
        }

        private static string PhotoJson(Photo photo, string isPrimary)
        {
            return Json.Object("id", photo.Id, "owner", photo.Owner, "secret", photo.Secret, "server", photo.Server, "title", photo.Title,
                               "ispublic", Flag(photo.Public), "isfriend", Flag(photo.Friend), "isfamily", Flag(photo.Family), "isprimary", isPrimary);
        }

        private static string AlbumJson(Album album)
        {
            Photo primary = photos[album.Primary];
            return Json.Object("id", album.Id, "primary", album.Primary, "secret", primary.Secret, "server", primary.Server, "photos", album.Photos.Count,
                               "title", Content(album.Title), "description", Content(album.Description));
        }

        private static Json.Raw Content(string text)
        {
            return new Json.Raw(Json.Object("_content", text ?? ""));
        }

        private static int Flag(bool value)
        {
            return value ? 1 : 0;
        }

        private static void Ok(StandInRequest request, string name, string json)
        {
            request.SendJson(200, name == null ? Json.Object("stat", "ok") : Json.Object(name, new Json.Raw(json), "stat", "ok"));
        }

        private static string NewId()
        {
            return (++lastId).ToString(CultureInfo.InvariantCulture);
        }

        private sealed class Photo
        {
            public string Id, Owner, Secret, Title, Description, Format;
            /// <summary>
            /// Every photo gets this same server, while on Flickr the server varies from photo to
            /// photo.
            /// </summary>
            public string Server = "65535";
            public bool Public, Friend, Family;
            public byte[] Data;
            public int Width, Height;
            public double? Latitude, Longitude;
            public List<string> Tags = new List<string>();
            public List<string[]> Comments = new List<string[]>(); // id, author, created, text
        }

        private sealed class Album
        {
            public string Id, Owner, Title, Description, Primary;
            public List<string> Photos = new List<string>();
        }

        private sealed class Fail : Exception
        {
            public Fail(int code, string message, int status = 200)
                : base(message)
            {
                Code = code;
                Status = status;
            }

            public int Code { get; private set; }

            public int Status { get; private set; }
        }
    }
}
