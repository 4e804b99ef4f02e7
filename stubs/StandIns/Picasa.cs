/*
 * Part of the Google stand-in (Google.cs): stands in for the Picasa Web Albums API (GData v2,
 * picasaweb.google.com/data) as BRIRENEX.Cloud.Picasa.Picasa calls it: a user's albums (list,
 * create, delete), an album's photos (list, with imgmax naming the size in the image addresses;
 * upload as multipart/related: the Atom entry, then the image), a photo (replace its title,
 * summary, keywords and position with PUT; delete), a photo's comments (list; add an Atom
 * entry), and the search of everyone's photos (kind=photo, q words all found in the title,
 * summary or keywords, start-index and max-results), answering in GData JSON, a photo's author
 * as one object as the component reads it. Also the image host (lh3.googleusercontent.com),
 * which serves a photo's bytes to anyone, the same bytes for every size. Each account keeps its
 * albums, photos and comments in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace StandIns
{
    internal static partial class Google
    {
        private static readonly XNamespace Gphoto = "http://schemas.google.com/photos/2007";
        private static readonly XNamespace Media = "http://search.yahoo.com/mrss/";
        private static readonly Dictionary<string, Dictionary<string, PicasaAlbum>> albums = new Dictionary<string, Dictionary<string, PicasaAlbum>>();

        internal static void PicasaApi(StandInRequest request)
        {
            Serve(request, account =>
            {
                // An Authorization header is read only in its "Bearer <token>" form.
                if (request.Headers["Authorization"] != null && !request.Headers["Authorization"].StartsWith("Bearer "))
                {
                    throw new ApiError(401, "authError", "Invalid Credentials");
                }
                if (!albums.ContainsKey(account))
                {
                    albums[account] = new Dictionary<string, PicasaAlbum>();
                }
                string[] at = request.Path.Substring("/data/".Length).Split('/');
                if (at.Length == 3 && at[0] == "feed" && at[2] == "all" && request.Method == "GET")
                {
                    SearchPhotos(request);
                    return;
                }
                // {feed|entry}/api/user/{user}[/albumid/{album}[/photoid/{photo}]]
                if (at.Length < 4 || at.Length % 2 != 0 || at[1] != "api" || at[2] != "user" ||
                    (at.Length > 4 && at[4] != "albumid") || (at.Length > 6 && at[6] != "photoid") || at.Length > 8)
                {
                    throw new ApiError(404, "notFound", "Not Found");
                }
                string user = at[3] == "default" ? account : at[3];
                Dictionary<string, PicasaAlbum> owned;
                if (!albums.TryGetValue(user, out owned) || (user != account && request.Method != "GET"))
                {
                    throw new ApiError(404, "notFound", "Unknown user: " + at[3]);
                }
                PicasaAlbum album = null;
                if (at.Length > 4 && !owned.TryGetValue(at[5], out album))
                {
                    throw new ApiError(404, "notFound", "Album not found: " + at[5]);
                }
                PicasaPhoto photo = null;
                if (at.Length > 6 && !album.Photos.TryGetValue(at[7], out photo))
                {
                    throw new ApiError(404, "notFound", "Photo not found: " + at[7]);
                }
                string self = "https://picasaweb.google.com/data/entry/api/user/" + user;
                switch (request.Method + " " + at[0] + " " + at.Length)
                {
                    case "GET feed 4":
                        SendFeed(request, self, owned.Values.Select(a => GData(a.Entry)));
                        break;
                    case "POST feed 4":
                        string albumId = NewId("album");
                        owned[albumId] = new PicasaAlbum { Entry = Stamp(ReadAtom(request.Body, request.Headers["Content-Type"]), self + "/albumid/" + albumId, self + "/albumid/" + albumId) };
                        owned[albumId].Entry.Add(new XElement(Gphoto + "id", albumId));
                        SendJson(request, GData(owned[albumId].Entry));
                        break;
                    case "DELETE entry 6":
                        owned.Remove(at[5]);
                        request.Send(200, null, new byte[0]);
                        break;
                    case "GET feed 6":
                        string size = request.Param("imgmax") ?? "d";
                        SendFeed(request, self + "/albumid/" + at[5], album.Photos.Values.Select(p => PhotoJson(p, size)));
                        break;
                    case "POST feed 6":
                        UploadPhoto(request, user, at[5], album);
                        break;
                    case "PUT entry 8":
                        XElement sent = ReadAtom(request.Body, request.Headers["Content-Type"]);
                        photo.Entry.Elements().Where(e => e.Name == Atom + "title" || e.Name == Atom + "summary" || e.Name.LocalName == "where").Remove();
                        photo.Entry.Add(sent.Elements().Where(e => e.Name == Atom + "title" || e.Name == Atom + "summary" || e.Name.LocalName == "where"));
                        photo.Entry.Element(Media + "group").Elements(Media + "keywords").Remove();
                        photo.Entry.Element(Media + "group").Add(sent.Descendants(Media + "keywords"));
                        request.Send(200, "application/atom+xml", System.Text.Encoding.UTF8.GetBytes(Stamp(photo.Entry, (string)photo.Entry.Element(Atom + "id"), self + "/albumid/" + at[5] + "/photoid/" + at[7]).ToString()));
                        break;
                    case "DELETE entry 8":
                        album.Photos.Remove(at[7]);
                        request.Send(200, null, new byte[0]);
                        break;
                    case "GET feed 8":
                        if (request.Param("kind") != "comment")
                        {
                            throw new ApiError(400, "badRequest", "Only kind=comment is listed for a photo.");
                        }
                        SendFeed(request, self + "/albumid/" + at[5] + "/photoid/" + at[7], photo.Comments.Select(c => GData(c)));
                        break;
                    case "POST feed 8":
                        string commentId = NewId("comment");
                        XElement comment = Stamp(ReadAtom(request.Body, request.Headers["Content-Type"]), self + "/albumid/" + at[5] + "/photoid/" + at[7] + "/commentid/" + commentId, "");
                        comment.Add(new XElement(Gphoto + "id", commentId), new XElement(Atom + "published", Rfc3339(DateTime.UtcNow)), Author(account));
                        photo.Comments.Add(comment);
                        SendJson(request, GData(comment));
                        break;
                    default:
                        throw new ApiError(404, "notFound", "Not Found");
                }
            });
        }

        // The image host: /{photo id}/{size}/image.
        internal static void PicasaImage(StandInRequest request)
        {
            string[] at = request.Path.Split('/');
            PicasaPhoto photo = at.Length == 4
                ? albums.Values.SelectMany(a => a.Values).SelectMany(a => a.Photos.Values).FirstOrDefault(p => (string)p.Entry.Element(Gphoto + "id") == at[1])
                : null;
            if (photo == null)
            {
                request.Send(404, "text/plain", System.Text.Encoding.UTF8.GetBytes("Not Found"));
                return;
            }
            request.Send(200, photo.Type, photo.Content);
        }

        private static void UploadPhoto(StandInRequest request, string account, string albumId, PicasaAlbum album)
        {
            if (!(request.Headers["Content-Type"] ?? "").StartsWith("multipart/related", StringComparison.OrdinalIgnoreCase))
            {
                throw new ApiError(400, "badContent", "A photo is posted as multipart/related.");
            }
            List<Part> parts = request.Multipart();
            string type;
            if (parts.Count != 2 || !parts[1].Headers.TryGetValue("Content-Type", out type) || !type.StartsWith("image/"))
            {
                throw new ApiError(400, "badContent", "The parts must be the Atom entry and an image.");
            }
            string contentType;
            parts[0].Headers.TryGetValue("Content-Type", out contentType);
            XElement entry = ReadAtom(parts[0].Content, contentType);
            string id = NewId("photo");
            string self = "https://picasaweb.google.com/data/entry/api/user/" + account + "/albumid/" + albumId + "/photoid/" + id;
            if (entry.Element(Media + "group") == null)
            {
                entry.Add(new XElement(Media + "group"));
            }
            entry.Add(new XElement(Gphoto + "id", id), new XElement(Gphoto + "albumid", albumId), Author(account),
                new XElement(Atom + "content", new XAttribute("type", type), new XAttribute("src", "https://lh3.googleusercontent.com/" + id + "/d/image")));
            entry.Element(Media + "group").Add(new[] { 72, 144, 288 }.Select(s =>
                new XElement(Media + "thumbnail", new XAttribute("url", "https://lh3.googleusercontent.com/" + id + "/s" + s + "/image"))));
            album.Photos[id] = new PicasaPhoto { Entry = Stamp(entry, self, self), Content = parts[1].Content, Type = type };
            request.Send(201, "application/atom+xml", System.Text.Encoding.UTF8.GetBytes(entry.ToString()));
        }

        private static void SearchPhotos(StandInRequest request)
        {
            string[] words = (request.Param("q") ?? "").ToLowerInvariant().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int start = int.Parse(request.Param("start-index") ?? "1");
            int max = int.Parse(request.Param("max-results") ?? "10");
            IEnumerable<PicasaPhoto> found = albums.Values.SelectMany(a => a.Values).SelectMany(a => a.Photos.Values).Where(p =>
            {
                string text = ((string)p.Entry.Element(Atom + "title") + " " + (string)p.Entry.Element(Atom + "summary") + " " +
                               (string)p.Entry.Element(Media + "group").Element(Media + "keywords")).ToLowerInvariant();
                return words.All(text.Contains);
            });
            SendFeed(request, "https://picasaweb.google.com/data/feed/api/all", found.Skip(start - 1).Take(max).Select(p => PhotoJson(p, request.Param("imgmax") ?? "d")));
        }

        // The photo's entry with the image address for the size asked (imgmax: d, or e.g. 1024u).
        private static Dictionary<string, object> PhotoJson(PicasaPhoto photo, string size)
        {
            var entry = new XElement(photo.Entry);
            XAttribute src = entry.Element(Atom + "content").Attribute("src");
            // An imgmax of 1024u or 1024c both turn the /d/ address into /s1024/, so a cropped
            // size gets the same address as an uncropped one here, whereas the Picasa service
            // served a cropped square for a size ending in c.
            src.Value = src.Value.Replace("/d/", size == "d" ? "/d/" : "/s" + size.TrimEnd('u', 'c') + "/");
            return GData(entry, true);
        }

        private static XElement Author(string account)
        {
            return new XElement(Atom + "author", new XElement(Atom + "name", account), new XElement(Gphoto + "user", account),
                new XElement(Gphoto + "nickname", account));
        }

        private sealed class PicasaAlbum
        {
            public XElement Entry;
            public readonly Dictionary<string, PicasaPhoto> Photos = new Dictionary<string, PicasaPhoto>();
        }

        private sealed class PicasaPhoto
        {
            public XElement Entry;
            public byte[] Content;
            public string Type;
            public readonly List<XElement> Comments = new List<XElement>();
        }
    }
}
