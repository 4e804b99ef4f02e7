/*
 * Stands in for Facebook's Graph API v2.8 (graph.facebook.com/v2.8) as BRIRENEX.Cloud.Facebook.Facebook
 * calls it. One graph of objects is kept in memory: each object has an id, its fields (JSON text by
 * name) and its edges (lists of the objects shown at /{id}/{edge}, newest first). Each account that
 * signs in (SignIn.cs) is a user ("me") with a page and a group of its own, and a friend of every
 * other user.
 *   GET    /{id}                the object
 *   POST   /{id}                updates its fields (with setting=: one of its "settings"): true
 *   GET    /{id}/{edge}         {"data":[...],"paging":{...}}, 25 a page (offset/limit)
 *   POST   /{id}/{edge}         creates an object there: {"id"} (notifications: {"success"},
 *                               apprequests: {"request","to"}; likes, blocked, tabs, scores: true)
 *   GET    /{id}/{edge}/{item}  the item if listed there (blocked/{user}: the item alone in "data")
 *   POST   /{id}/{edge}/{item}  updates the item listed there (tags/{user} adds it): true
 *   DELETE /{id}, /{id}/{edge}/{item}  removes the object; DELETE /{id}/{edge} takes the caller
 *                                      (or ?uid=) off that edge
 * A post goes on the feed (also shown as "posts", "home", "promotable_posts") and on "links" or
 * "statuses", and on "tagged" of those in its tags; "subscribers", "subscribedto" show the friends
 * ("mutualfriends" those shared with the caller); an upload is on the album's or user's
 * "photos"/"videos" and the uploader's "photos/uploaded"; a page's "photo" becomes its picture; a
 * store location is updated by its store number. A post's place (a page id) is shown as that page;
 * a post whose privacy is SELF is listed only to the user it was posted for. Errors
 * come as {"error":{"message","type","code"}}: 401 without a token issued by SignIn, 400 for an
 * unknown object or a missing parameter.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace StandIns
{
    internal static class Facebook
    {
        private const string Api = "https://graph.facebook.com/v2.8";
        private const int PageSize = 25;
        private static readonly Dictionary<string, Node> nodes = new Dictionary<string, Node>();
        private static readonly Dictionary<string, Node> users = new Dictionary<string, Node>();
        private static long lastId = 100000;

        // Form fields that may carry a JSON object or array (kept as it is, not quoted).
        private static readonly string[] jsonFields = { "actions", "tags", "privacy", "place_topics", "hours" };

        internal static void Handle(StandInRequest request)
        {
            try
            {
                string account = SignIn.AccountOf(request);
                if (account == null)
                {
                    throw new GraphError(401, "OAuthException", 190, "An active access token must be used to query information about the current user.");
                }
                Node me = User(account);
                // The routes send only paths starting with "/v2.8/" here.
                string[] path = request.Path.Substring(6).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                if (path.Length > 2 && path[1] == "photos" && path[2] == "uploaded")
                {
                    path = new[] { path[0], "photos/uploaded" };
                }
                if (path.Length == 0 || path.Length > 3)
                {
                    throw new GraphError(400, "GraphMethodException", 100, "Unsupported request.");
                }
                Node node = path[0] == "me" ? me : Find(path[0]);
                Fields form = Form(request);
                switch (request.Method + " " + path.Length)
                {
                    case "GET 1":
                        request.SendJson(200, Render(node));
                        break;
                    case "GET 2":
                        List(request, me, node, path[1]);
                        break;
                    case "GET 3":
                        Node item = Listed(node, path[1], path[2]);
                        request.SendJson(200, path[1] == "blocked"
                            ? Json.Object("data", item == null ? null : new Json.Raw(Render(item)))
                            : Json.Object("data", Json.Array(item == null ? new string[0] : new[] { Render(item) })));
                        break;
                    case "POST 1":
                        if (form["setting"] != null)
                        {
                            node = Edge(node, "settings").FirstOrDefault(n => n.Fields["setting"] == Json.Quote(form["setting"]))
                                   ?? Add(node, "settings", New("setting", node, null));
                        }
                        Update(node, form);
                        request.SendJson(200, "true");
                        break;
                    case "POST 2":
                        Create(request, me, node, path[1], form);
                        break;
                    case "POST 3":
                        Node listed = Listed(node, path[1], path[2]);
                        if (listed == null && path[1] == "tags")
                        {
                            listed = Add(node, "tags", New("tag", node, null));
                            listed.Fields["id"] = Json.Quote(Find(path[2]).Id);
                            form.Rename("tag_text", "name");
                            form.Remove("to");
                        }
                        Update(listed ?? throw Unknown(path[2]), form);
                        request.SendJson(200, "true");
                        break;
                    case "DELETE 1":
                        Remove(node);
                        request.SendJson(200, "true");
                        break;
                    case "DELETE 2":
                        Node taken = request.Param("uid") == null ? me : Find(request.Param("uid"));
                        Edge(node, path[1]).Remove(taken);
                        if (path[1] == "likes")
                        {
                            Edge(me, "likes").Remove(node);
                        }
                        request.SendJson(200, "true");
                        break;
                    case "DELETE 3":
                        // An object made under another edge (a photo in an album) is found by its id.
                        Node removed = Listed(node, path[1], path[2]) ?? Find(path[2]);
                        if (!Edge(node, path[1]).Remove(removed) && (removed.Kind == "user" || removed.Kind == "page"))
                        {
                            throw Unknown(path[2]);
                        }
                        if (removed.Kind != "user" && removed.Kind != "page")
                        {
                            Remove(removed);
                        }
                        request.SendJson(200, "true");
                        break;
                    default:
                        throw new GraphError(400, "GraphMethodException", 100, "Unsupported request.");
                }
            }
            catch (GraphError error)
            {
                request.SendJson(error.Status, Json.Object("error", new Json.Raw(Json.Object(
                    "message", error.Message, "type", error.Type, "code", error.Code))));
            }
        }

        // The user an account signs in as, made on its first request, with a page and a group it
        // runs; every user is a friend (and so a subscriber) of every other.
        private static Node User(string account)
        {
            Node user;
            if (!users.TryGetValue(account, out user))
            {
                user = New("user", null, null);
                user.Fields["name"] = Json.Quote(account);
                user.Fields["third_party_id"] = Json.Quote("tp-" + user.Id);
                Node page = Add(user, "accounts", New("page", user, null));
                page.Fields["name"] = Json.Quote(account + " page");
                page.Fields["category"] = Json.Quote("Community");
                page.Fields["access_token"] = Json.Quote(SignIn.IssueToken(account));
                Add(page, "admins", user);
                Node group = Add(user, "groups", New("group", user, null));
                group.Fields["name"] = Json.Quote(account + " group");
                group.Fields["administrator"] = "true";
                foreach (Node other in users.Values)
                {
                    Add(other, "friends", user);
                    Add(user, "friends", other);
                }
                users[account] = user;
            }
            return user;
        }

        private static void List(StandInRequest request, Node me, Node node, string edge)
        {
            IEnumerable<Node> items = Edge(node, edge == "posts" || edge == "home" || edge == "promotable_posts" ? "feed"
                : edge == "subscribers" || edge == "subscribedto" || edge == "mutualfriends" ? "friends" : edge);
            if (edge == "mutualfriends")
            {
                items = items.Intersect(Edge(me, "friends"));
            }
            if (edge == "feed")
            {
                items = items.Where(n => !n.Fields.ContainsKey("is_hidden") || n.Fields["is_hidden"] != "\"true\"");
            }
            items = items.Where(n => n.Owner == me || !n.Fields.ContainsKey("privacy") || !n.Fields["privacy"].Contains("\"SELF\""));
            List<Node> all = items.ToList();
            int offset = Number(request, "offset", 0);
            int limit = Number(request, "limit", PageSize);
            string url = Api + "/" + node.Id + "/" + edge + "?limit=" + limit + "&offset=";
            request.SendJson(200, Json.Object(
                "data", Json.Array(all.Skip(offset).Take(limit).Select(Render)),
                "paging", new Json.Raw(Json.Object(
                    "previous", offset > 0 ? url + Math.Max(0, offset - limit) : null,
                    "next", offset + limit < all.Count ? url + (offset + limit) : null))));
        }

        private static void Create(StandInRequest request, Node me, Node node, string edge, Fields form)
        {
            switch (edge)
            {
                case "likes":
                    Add(node, "likes", me);
                    Add(me, "likes", node);
                    request.SendJson(200, "true");
                    return;
                case "blocked":
                    foreach (string uid in Required(form, "uid").Split(','))
                    {
                        Add(node, "blocked", Find(uid));
                    }
                    request.SendJson(200, "true");
                    return;
                case "tabs":
                    string app = Required(form, "app_id");
                    if (Listed(node, "tabs", app) == null)
                    {
                        Add(node, "tabs", New("tab", node, null)).Fields["id"] = Json.Quote(app);
                    }
                    request.SendJson(200, "true");
                    return;
                case "scores":
                    // One score a user; a new one replaces it.
                    Node score = Edge(node, "scores").FirstOrDefault() ?? Add(node, "scores", New("score", node, null));
                    score.Fields["user"] = Json.Object("id", node.Id, "name", JsonString(node.Fields["name"]));
                    Required(form, "score");
                    Update(score, form);
                    request.SendJson(200, "true");
                    return;
                case "locations":
                    // A store number already listed is updated (old_store_number when it changes).
                    string number = form["old_store_number"] ?? Required(form, "store_number");
                    Node store = Edge(node, "locations").FirstOrDefault(n => n.Fields["store_number"] == number);
                    if (store != null)
                    {
                        form.Remove("old_store_number");
                        Update(store, form);
                        request.SendJson(200, Json.Object("id", store.Id));
                        return;
                    }
                    break;
            }
            Node created = New(edge == "feed" ? "post" : edge.TrimEnd('s'), node, edge == "feed" ? node.Id + "_" : null);
            if (edge == "feed")
            {
                Add(node, form["link"] != null ? "links" : "statuses", created);
                if (form["place"] != null)
                {
                    Node place = Find(form["place"]);
                    created.Fields["place"] = Json.Object("id", place.Id, "name", JsonString(place.Fields["name"]));
                    form.Remove("place");
                }
                foreach (Match tag in Regex.Matches(form["tags"] ?? "", "\"id\":\"([^\"]+)\""))
                {
                    if (nodes.ContainsKey(tag.Groups[1].Value))
                    {
                        Add(nodes[tag.Groups[1].Value], "tagged", created);
                    }
                }
            }
            else if (edge == "photo")
            {
                // The page's picture: an image sent with it, or one at the address given.
                if (form.File == null && form["url"] == null)
                {
                    throw new GraphError(400, "OAuthException", 324, "Requires upload file");
                }
                node.Fields["picture"] = Json.Object("url", form["url"] ?? Api + "/" + created.Id, "is_silhouette", false);
            }
            else if (edge == "albums")
            {
                form.Rename("message", "description");
            }
            else if (edge == "photos" || edge == "videos")
            {
                if (form.File == null)
                {
                    throw new GraphError(400, "OAuthException", 324, "Requires upload file");
                }
                if (edge == "photos")
                {
                    form.Rename("message", "name");
                    using (Image image = Image.FromStream(new MemoryStream(form.File)))
                    {
                        created.Fields["width"] = image.Width.ToString(CultureInfo.InvariantCulture);
                        created.Fields["height"] = image.Height.ToString(CultureInfo.InvariantCulture);
                    }
                    Add(me, "photos/uploaded", created);
                }
            }
            else if (edge == "comments")
            {
                created.Fields["from"] = Json.Object("id", me.Id, "name", JsonString(me.Fields["name"]));
            }
            Update(created, form);
            Add(node, edge, created);
            request.SendJson(200, edge == "notifications" ? Json.Object("success", true)
                : edge == "apprequests" ? Json.Object("request", created.Id, "to", Json.Array(new[] { Json.Quote(node.Id) }))
                : Json.Object("id", created.Id));
        }

        private static void Update(Node node, Fields form)
        {
            foreach (KeyValuePair<string, string> field in form)
            {
                if (field.Key != "id")
                {
                    node.Fields[field.Key] = (jsonFields.Contains(field.Key) && Regex.IsMatch(field.Value, "^[[{]"))
                                             || Regex.IsMatch(field.Value, "^-?(0|[1-9][0-9]{0,14})(\\.[0-9]+)?$")
                        ? field.Value
                        : Json.Quote(field.Value);
                }
            }
        }

        // An object's JSON: its fields, with a user's pages ("accounts"), or the comments, likes
        // ({"data":[...]}) and tags of anything else, when it has any.
        private static string Render(Node node)
        {
            var text = new StringBuilder("{");
            foreach (KeyValuePair<string, string> field in node.Fields)
            {
                text.Append(text.Length > 1 ? ", " : "").Append(Json.Quote(field.Key)).Append(": ").Append(field.Value);
            }
            string[] inline = node.Kind == "user" ? new[] { "accounts" } : node.Kind == "page" ? new string[0] : new[] { "comments", "likes", "tags" };
            foreach (string edge in inline.Where(e => Edge(node, e).Count > 0 && !node.Fields.ContainsKey(e)))
            {
                Json.Raw list = Json.Array(Edge(node, edge).Select(Render));
                text.Append(", ").Append(Json.Quote(edge)).Append(": ").Append(edge == "comments" || edge == "likes" ? Json.Object("data", list) : list.Text);
            }
            return text.Append("}").ToString();
        }

        private static Node New(string kind, Node owner, string idPrefix)
        {
            var node = new Node { Id = idPrefix + (++lastId).ToString(CultureInfo.InvariantCulture), Kind = kind, Owner = owner };
            node.Fields["id"] = Json.Quote(node.Id);
            node.Fields["created_time"] = Json.Quote(DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'+0000'", CultureInfo.InvariantCulture));
            nodes[node.Id] = node;
            return node;
        }

        private static Node Add(Node node, string edge, Node item)
        {
            if (!Edge(node, edge).Contains(item))
            {
                Edge(node, edge).Insert(0, item);
            }
            return item;
        }

        // Removes the object, from every edge it is listed on, with what was made under it.
        private static void Remove(Node node)
        {
            nodes.Remove(node.Id);
            foreach (Node other in nodes.Values.ToList())
            {
                foreach (List<Node> edge in other.Edges.Values)
                {
                    edge.Remove(node);
                }
                if (other.Owner == node && nodes.ContainsKey(other.Id))
                {
                    Remove(other);
                }
            }
        }

        private static List<Node> Edge(Node node, string edge)
        {
            List<Node> items;
            if (!node.Edges.TryGetValue(edge, out items))
            {
                items = new List<Node>();
                node.Edges[edge] = items;
            }
            return items;
        }

        private static Node Listed(Node node, string edge, string id)
        {
            return Edge(node, edge).FirstOrDefault(n => JsonString(n.Fields["id"]) == id);
        }

        private static Node Find(string id)
        {
            Node node;
            return nodes.TryGetValue(id, out node) ? node : throw Unknown(id);
        }

        private static GraphError Unknown(string id)
        {
            return new GraphError(400, "GraphMethodException", 100,
                "Unsupported request. Object with ID '" + id + "' does not exist, cannot be loaded due to missing permissions, or does not support this operation.");
        }

        private static string JsonString(string json)
        {
            return json.Trim('"');
        }

        private static string Required(Fields form, string name)
        {
            return form[name] ?? throw new GraphError(400, "OAuthException", 100, "The parameter " + name + " is required");
        }

        private static int Number(StandInRequest request, string name, int fallback)
        {
            int value;
            return int.TryParse(request.Param(name), out value) ? value : fallback;
        }

        // The request's fields, from a form or a multipart body (with its file), without the token.
        private static Fields Form(StandInRequest request)
        {
            var fields = new Fields();
            string type = request.Headers["Content-Type"] ?? "";
            if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
            {
                foreach (Part part in request.Multipart().Where(p => p.Name != null))
                {
                    if (part.FileName != null)
                    {
                        fields.File = part.Content;
                    }
                    else
                    {
                        fields[part.Name] = Encoding.UTF8.GetString(part.Content);
                    }
                }
            }
            else
            {
                NameValueCollection form = request.Form;
                foreach (string key in form.AllKeys.Where(k => k != null))
                {
                    fields[key] = form[key];
                }
            }
            fields.Remove("access_token");
            return fields;
        }

        private sealed class Fields : Dictionary<string, string>
        {
            public byte[] File { get; set; }

            public new string this[string key]
            {
                get
                {
                    string value;
                    return TryGetValue(key, out value) ? value : null;
                }
                set { base[key] = value; }
            }

            public void Rename(string from, string to)
            {
                if (ContainsKey(from))
                {
                    this[to] = this[from];
                    Remove(from);
                }
            }
        }

        private sealed class Node
        {
            public readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
            public readonly Dictionary<string, List<Node>> Edges = new Dictionary<string, List<Node>>();

            public string Id { get; set; }

            // "user", "page", or what a POST to an edge made ("post", "album", "photo", "comment", ...).
            public string Kind { get; set; }

            // The object it was made under; removing that removes it too.
            public Node Owner { get; set; }
        }

        private sealed class GraphError : Exception
        {
            public GraphError(int status, string type, int code, string message)
                : base(message)
            {
                Status = status;
                Type = type;
                Code = code;
            }

            public int Status { get; private set; }

            public string Type { get; private set; }

            public int Code { get; private set; }
        }
    }
}
