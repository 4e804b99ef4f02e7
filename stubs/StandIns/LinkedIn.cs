/*
 * Stands in for the LinkedIn REST API v1 (api.linkedin.com/v1, over https and http) as
 * BRIRENEX.Cloud.LinkedIn.LinkedIn calls it: profiles (by id and by public profile URL), shares and
 * person activities, network updates, connections, people, company and job search, companies, job
 * bookmarks, job posting, group memberships and their settings, group suggestions, groups, group
 * posts with their likes, follows, category and comments, and the posts a member started,
 * commented on or follows (by role). Each account (see SignIn.cs) has its own
 * network in memory: the signed-in member, five connections (each with a shared update), three
 * companies, three groups (the member is in the first; the third is closed, where asking to join
 * only awaits confirmation) and two jobs, the first bookmarked. Lists come in the envelope
 * {"_total", "_start", "_count", "values"}; the field selectors of a path (":(...)") are ignored and
 * whole objects returned. Bodies are JSON or XML.
 * Errors come as {"errorCode", "message", "requestId", "status", "timestamp"}: 401 without a token
 * issued by SignIn (oauth2_access_token), 404 for an unknown id, 403 for what the member may not do
 * (act for another member, use a group without being a member), 400 for a bad body or parameter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace StandIns
{
    internal static class LinkedIn
    {
        private static readonly Dictionary<string, Network> networks = new Dictionary<string, Network>();
        private static int lastId;

        internal static void Handle(StandInRequest request)
        {
            try
            {
                string account = SignIn.AccountOf(request);
                if (account == null)
                {
                    throw new ApiError(401, "Invalid access token.");
                }
                Network net;
                if (!networks.TryGetValue(account, out net))
                {
                    net = new Network(account);
                    networks[account] = net;
                }
                // The routes send only paths starting with "/v1/" here.
                string[] path = StripSelectors(request.RawPath.Substring(4)).Split('/').Select(Uri.UnescapeDataString).ToArray();
                string call = request.Method + " " + path[0] + (path.Length > 2 ? "/*/" + string.Join("/", path.Skip(2)) : path.Length > 1 ? "/*" : "");
                if (path[0] == "people" && path.Length > 1)
                {
                    People(request, net, path);
                    return;
                }
                switch (call)
                {
                    case "GET people-search":
                        PeopleSearch(request, net);
                        break;
                    case "GET company-search":
                        // Only the three companies seeded into this account's network are searched
                        // here, whereas LinkedIn's company search runs over every company that
                        // LinkedIn lists.
                        var companies = net.Companies.Where(c => Matches(request.Param("keywords"), c.Name, c.Industry, c.Description)).Select(CompanyJson).ToList();
                        request.SendJson(200, Json.Object("companies", new Json.Raw(Page(request, companies))));
                        break;
                    case "GET companies/*":
                        request.SendJson(200, CompanyJson(Find(net.Companies, c => c.Id == path[1], "company")));
                        break;
                    case "GET job-search":
                        var jobs = net.Jobs.Where(j => Matches(request.Param("keywords"), j.Title, j.Description, j.Company) &&
                                                       Matches(request.Param("job-title"), j.Title) && Matches(request.Param("company-name"), j.Company))
                                       .Select(JobJson).ToList();
                        request.SendJson(200, Json.Object("numResults", jobs.Count, "jobs", new Json.Raw(Page(request, jobs))));
                        break;
                    case "POST jobs":
                        PostJob(request, net);
                        break;
                    case "GET groups/*":
                        request.SendJson(200, GroupJson(net, Find(net.Groups, g => g.Id == path[1], "group")));
                        break;
                    case "GET groups/*/posts":
                        string category = request.Param("category");
                        Group group = MemberOf(net, path[1]);
                        var posts = net.Posts.Where(p => p.Group == group && (category == null || p.Category == category));
                        request.SendJson(200, Page(request, posts.Select(p => PostJson(net, p)).ToList()));
                        break;
                    case "POST groups/*/posts":
                        CreatePost(request, net, MemberOf(net, path[1]));
                        break;
                    case "DELETE posts/*":
                        net.Posts.Remove(PostOf(net, path[1]));
                        NoContent(request);
                        break;
                    case "GET posts/*":
                        request.SendJson(200, PostJson(net, PostOf(net, path[1])));
                        break;
                    case "POST posts/*/relation-to-viewer/is-liked":
                        Mark(PostOf(net, path[1]).Likes, net.Me, Flag(Body(request).Value));
                        NoContent(request);
                        break;
                    case "POST posts/*/relation-to-viewer/is-following":
                        Mark(PostOf(net, path[1]).Followers, net.Me, Flag(Body(request).Value));
                        NoContent(request);
                        break;
                    case "POST posts/*/category/code":
                        PostOf(net, path[1]).Category = Body(request).Value;
                        NoContent(request);
                        break;
                    case "GET posts/*/comments":
                        request.SendJson(200, Page(request, PostOf(net, path[1]).Comments.Select(CommentJson).ToList()));
                        break;
                    case "POST posts/*/comments":
                        Post post = PostOf(net, path[1]);
                        post.Comments.Add(new Comment { Id = NewId("c"), Post = post, Creator = net.Me, Text = Text(Body(request), "text") ?? throw new ApiError(400, "The comment has no text."), Created = Now() });
                        request.Send(201, null, new byte[0]);
                        break;
                    case "GET comments/*":
                        request.SendJson(200, CommentJson(CommentOf(net, path[1])));
                        break;
                    case "DELETE comments/*":
                        Comment comment = CommentOf(net, path[1]);
                        comment.Post.Comments.Remove(comment);
                        NoContent(request);
                        break;
                    default:
                        throw new ApiError(404, "Unknown API call: " + request.Method + " " + request.Path);
                }
            }
            catch (ApiError error)
            {
                request.SendJson(error.Status, Json.Object("errorCode", 0, "message", error.Message, "requestId", Guid.NewGuid().ToString("N"),
                                                           "status", error.Status, "timestamp", Now()));
            }
        }

        // Calls on /people/{member}/...: the member is "~", "id=..." or "url=..." (a public profile URL).
        private static void People(StandInRequest request, Network net, string[] path)
        {
            Member member;
            if (path[1].StartsWith("url="))
            {
                string url = string.Join("/", path.Skip(1)).Substring(4);
                member = Find(net.Everyone, m => m.ProfileUrl == url, "member");
                path = new[] { "people", member.Id };
            }
            else
            {
                string id = path[1].StartsWith("id=") ? path[1].Substring(3) : path[1];
                member = id == "~" ? net.Me : Find(net.Everyone, m => m.Id == id, "member");
            }
            string[] rest = path.Skip(2).ToArray();
            string call = request.Method + " " + (rest.Length == 2 && rest[0] == "group-memberships" ? "group-memberships/*"
                                                  : rest.Length == 3 && rest[0] == "group-memberships" && rest[2] == "posts" ? "group-memberships/*/posts"
                                                  : rest.Length == 3 && rest[0] == "suggestions" ? "suggestions/groups/*" : string.Join("/", rest));
            if (call == "GET ")
            {
                request.SendJson(200, PersonJson(member, member.Share, null));
                return;
            }
            if (member != net.Me)
            {
                throw new ApiError(403, "Only the signed-in member's own " + string.Join("/", rest) + " can be used.");
            }
            string tail = rest.LastOrDefault();
            switch (call)
            {
                case "POST shares":
                    XElement share = Body(request);
                    var shared = new Share
                    {
                        Id = NewId("s"), Comment = Text(share, "comment"), Title = Text(share, "content", "title"), Url = Text(share, "content", "submittedUrl"),
                        ImageUrl = Text(share, "content", "submittedImageUrl"), Description = Text(share, "content", "description"),
                        Visibility = Text(share, "visibility", "code") ?? "anyone", Created = Now()
                    };
                    if (shared.Comment == null && shared.Url == null)
                    {
                        throw new ApiError(400, "A share needs a comment or a content.");
                    }
                    net.Me.Share = shared;
                    string key = AddUpdate(net, "SHAR", net.Me, shared, null);
                    request.SendJson(201, Json.Object("updateKey", key, "updateUrl", "https://www.linkedin.com/updates?topic=" + key));
                    break;
                case "POST person-activities":
                    AddUpdate(net, "APPS", net.Me, null, Text(Body(request), "body") ?? throw new ApiError(400, "The activity has no body."));
                    request.Send(201, null, new byte[0]);
                    break;
                case "GET network/updates":
                    string type = request.Param("type");
                    bool self = request.Param("scope") == "self";
                    var updates = net.Updates.Where(u => (u.Member == net.Me) == self && (type == null || u.Type == type));
                    request.SendJson(200, Page(request, updates.Select(u => Json.Object(
                        "isCommentable", true, "isLikable", true, "timestamp", u.Created, "updateKey", u.Key, "updateType", u.Type,
                        "updateContent", new Json.Raw(Json.Object("person", new Json.Raw(PersonJson(u.Member, u.Share, u.Status)))))).ToList()));
                    break;
                case "GET connections":
                    request.SendJson(200, Page(request, net.Connections.Select(m => PersonJson(m, m.Share, null)).ToList()));
                    break;
                case "GET job-bookmarks":
                    request.SendJson(200, Page(request, net.Bookmarks.Select(j => Json.Object(
                        "isApplied", false, "isSaved", true, "job", new Json.Raw(JobJson(j)), "savedTimestamp", j.Created.ToString(CultureInfo.InvariantCulture))).ToList()));
                    break;
                case "GET group-memberships":
                    string state = request.Param("membership-state");
                    state = state == null ? null : state.Replace('_', '-');
                    request.SendJson(200, Page(request, net.Memberships.Values.Where(s => state == null || s.State == state).Select(MembershipJson).ToList()));
                    break;
                case "POST group-memberships":
                    XElement joining = Body(request);
                    Join(request, net, Text(joining, "group", "id") ?? throw new ApiError(400, "The membership names no group."), joining);
                    break;
                case "GET group-memberships/*":
                    request.SendJson(200, MembershipJson(Find(net.Memberships.Values, s => s.Group.Id == tail, "membership")));
                    break;
                case "GET group-memberships/*/posts":
                    // The group's posts that the member started (creator), commented on (commenter) or follows (follower).
                    Group group = MemberOf(net, rest[1]);
                    string role = request.Param("role"), category = request.Param("category");
                    if (role != "creator" && role != "commenter" && role != "follower")
                    {
                        throw new ApiError(400, "Invalid parameter: role");
                    }
                    var posts = net.Posts.Where(p => p.Group == group && (category == null || p.Category == category) &&
                                                     (role == "creator" ? p.Creator == member
                                                      : role == "commenter" ? p.Comments.Any(c => c.Creator == member) : p.Followers.Contains(member)));
                    request.SendJson(200, Page(request, posts.Select(p => PostJson(net, p)).ToList()));
                    break;
                case "PUT group-memberships/*":
                    Join(request, net, tail, Body(request));
                    break;
                case "DELETE group-memberships/*":
                    net.Memberships.Remove(Find(net.Memberships.Values, s => s.Group.Id == tail, "membership").Group.Id);
                    NoContent(request);
                    break;
                case "GET suggestions/groups":
                    request.SendJson(200, Page(request, Suggestions(net).Select(g => GroupJson(net, g)).ToList()));
                    break;
                case "DELETE suggestions/groups/*":
                    net.Unsuggested.Add(Find(Suggestions(net), g => g.Id == tail, "suggestion").Id);
                    NoContent(request);
                    break;
                default:
                    throw new ApiError(404, "Unknown API call: " + request.Method + " " + request.Path);
            }
        }

        private static void PeopleSearch(StandInRequest request, Network net)
        {
            // Only the signed-in member and the five seeded connections are searched here, whereas
            // LinkedIn's people search reaches members beyond the searcher's own connections.
            var people = net.Everyone.Where(m => Matches(request.Param("keywords"), m.FirstName, m.LastName, m.Headline, m.School) &&
                                                 Matches(request.Param("first-name"), m.FirstName) && Matches(request.Param("last-name"), m.LastName) &&
                                                 Matches(request.Param("title"), m.Title) && Matches(request.Param("company-name"), m.Company) &&
                                                 Matches(request.Param("school-name"), m.School))
                                     .Select(Brief).ToList();
            request.SendJson(200, Json.Object("numResults", people.Count, "people", new Json.Raw(Page(request, people))));
        }

        private static void PostJob(StandInRequest request, Network net)
        {
            XElement job = Body(request);
            string companyId = Text(job, "company", "id");
            string company = companyId == null ? Text(job, "company", "name") : Find(net.Companies, c => c.Id == companyId, "company").Name;
            string title = Text(job, "position", "title");
            if (company == null || title == null)
            {
                throw new ApiError(400, "A job needs a company and a position title.");
            }
            net.Jobs.Add(new Job
            {
                Id = NewId("j"), Company = company, Title = title, Description = Text(job, "description"), Salary = Text(job, "salary"),
                Code = Text(job, "customerJobCode"), Created = Now()
            });
            request.Send(201, null, new byte[0]);
        }

        // Joins the group (a closed one only awaits confirmation) when the body sets the membership
        // state, then takes the body's settings; without a state the member must be in the group.
        private static void Join(StandInRequest request, Network net, string groupId, XElement body)
        {
            Group group = Find(net.Groups, g => g.Id == groupId, "group");
            XElement state = body.Descendants().FirstOrDefault(e => e.Name == "membershipState" || e.Name == "membership-state");
            string code = state == null ? null : Text(state, "code");
            Membership membership;
            if (code != null)
            {
                if (code != "member")
                {
                    throw new ApiError(400, "A membership can only be asked for as member.");
                }
                if (!net.Memberships.TryGetValue(groupId, out membership))
                {
                    membership = new Membership { Group = group, State = group.Open ? "member" : "awaiting-confirmation" };
                    net.Memberships[groupId] = membership;
                }
            }
            else
            {
                membership = Find(net.Memberships.Values, s => s.Group == group, "membership");
            }
            membership.ShowLogo = Flag(Text(body, "showGroupLogoInProfile")) ?? membership.ShowLogo;
            membership.AllowMessages = Flag(Text(body, "allowMessagesFromMembers")) ?? membership.AllowMessages;
            membership.Announcements = Flag(Text(body, "emailAnnouncementsFromManagers")) ?? membership.Announcements;
            membership.EveryPost = Flag(Text(body, "emailForEveryNewPost")) ?? membership.EveryPost;
            membership.Digest = Text(body, "emailDigestFrequency", "code") ?? membership.Digest;
            NoContent(request);
        }

        private static void CreatePost(StandInRequest request, Network net, Group group)
        {
            XElement body = Body(request);
            var post = new Post
            {
                Id = NewId("g-" + group.Id + "-"), Group = group, Creator = net.Me, Title = Text(body, "title"), Summary = Text(body, "summary"),
                ContentTitle = Text(body, "content", "title"), ContentDescription = Text(body, "content", "description"),
                ContentUrl = Text(body, "content", "submittedUrl"), ImageUrl = Text(body, "content", "submittedImageUrl"), Created = Now()
            };
            if (post.Title == null || post.Summary == null)
            {
                throw new ApiError(400, "A post needs a title and a summary.");
            }
            net.Posts.Insert(0, post);
            request.SendJson(201, PostJson(net, post));
        }

        private static IEnumerable<Group> Suggestions(Network net)
        {
            return net.Groups.Where(g => !net.Memberships.ContainsKey(g.Id) && !net.Unsuggested.Contains(g.Id));
        }

        // The group, when the signed-in member is a member of it.
        private static Group MemberOf(Network net, string groupId)
        {
            Group group = Find(net.Groups, g => g.Id == groupId, "group");
            Membership membership;
            if (!net.Memberships.TryGetValue(groupId, out membership) || membership.State != "member")
            {
                throw new ApiError(403, "Only members of the group can use its posts.");
            }
            return group;
        }

        private static Post PostOf(Network net, string id)
        {
            return Find(net.Posts, p => p.Id == id, "post");
        }

        private static Comment CommentOf(Network net, string id)
        {
            return Find(net.Posts.SelectMany(p => p.Comments), c => c.Id == id, "comment");
        }

        private static string AddUpdate(Network net, string type, Member member, Share share, string status)
        {
            var update = new Update { Key = NewId(type + "-"), Type = type, Member = member, Share = share, Status = status, Created = Now() };
            net.Updates.Insert(0, update);
            return update.Key;
        }

        private static string Brief(Member m)
        {
            return Json.Object("id", m.Id, "firstName", m.FirstName, "lastName", m.LastName, "headline", m.Headline);
        }

        private static string PersonJson(Member m, Share share, string status)
        {
            return Json.Object(
                "id", m.Id, "firstName", m.FirstName, "lastName", m.LastName, "headline", m.Headline, "publicProfileUrl", m.ProfileUrl,
                "positions", Envelope(new[] { Json.Object("title", m.Title, "is-current", true, "company", new Json.Raw(Json.Object("name", m.Company))) }),
                "educations", Envelope(new[] { Json.Object("schoolName", m.School) }),
                "currentStatus", status,
                "currentShare", share == null ? null : new Json.Raw(Json.Object(
                    "id", share.Id, "comment", share.Comment, "timestamp", share.Created.ToString(CultureInfo.InvariantCulture), "author", new Json.Raw(Brief(m)),
                    "visibility", new Json.Raw(Json.Object("code", share.Visibility)),
                    "content", new Json.Raw(Json.Object("title", share.Title, "submittedUrl", share.Url, "submittedImageUrl", share.ImageUrl, "description", share.Description)))));
        }

        private static string CompanyJson(Company c)
        {
            return Json.Object("id", c.Id, "name", c.Name, "universal-name", c.Name.ToLowerInvariant().Replace(' ', '-'), "industry", c.Industry,
                               "description", c.Description, "websiteUrl", "http://www." + c.Name.ToLowerInvariant() + ".example",
                               "industries", Envelope(new[] { Json.Object("name", c.Industry) }),
                               "specialties", Envelope(c.Specialties.Select(Json.Quote).ToList()));
        }

        private static string JobJson(Job j)
        {
            return Json.Object("id", j.Id, "customerJobCode", j.Code, "active", true, "postingTimestamp", j.Created.ToString(CultureInfo.InvariantCulture),
                               "company", new Json.Raw(Json.Object("name", j.Company)), "position", new Json.Raw(Json.Object("title", j.Title)),
                               "description", j.Description, "salary", j.Salary);
        }

        private static string GroupJson(Network net, Group g)
        {
            Membership membership;
            net.Memberships.TryGetValue(g.Id, out membership);
            return Json.Object("id", g.Id, "name", g.Name, "shortDescription", g.ShortDescription, "description", g.Description,
                               "relationToViewer", new Json.Raw(Json.Object("membershipState", new Json.Raw(Json.Object("code", membership == null ? "non-member" : membership.State)))));
        }

        private static string MembershipJson(Membership s)
        {
            return Json.Object("group", new Json.Raw(Json.Object("id", s.Group.Id, "name", s.Group.Name)),
                               "membershipState", new Json.Raw(Json.Object("code", s.State)),
                               "showGroupLogoInProfile", s.ShowLogo, "allowMessagesFromMembers", s.AllowMessages,
                               "emailDigestFrequency", new Json.Raw(Json.Object("code", s.Digest)),
                               "emailAnnouncementsFromManagers", s.Announcements, "emailForEveryNewPost", s.EveryPost);
        }

        private static string PostJson(Network net, Post p)
        {
            return Json.Object("id", p.Id, "title", p.Title, "summary", p.Summary, "creator", new Json.Raw(Brief(p.Creator)),
                               "creationTimestamp", p.Created.ToString(CultureInfo.InvariantCulture),
                               "category", Json.Array(new[] { Json.Object("code", p.Category) }),
                               "relationToViewer", new Json.Raw(Json.Object("isLiked", p.Likes.Contains(net.Me), "isFollowing", p.Followers.Contains(net.Me))),
                               "likes", Envelope(p.Likes.Select(Brief).ToList()),
                               "comments", Envelope(p.Comments.Select(CommentJson).ToList()),
                               "attachment", p.ContentUrl == null ? null : new Json.Raw(Json.Object(
                                   "contentUrl", p.ContentUrl, "title", p.ContentTitle, "description", p.ContentDescription, "imageUrl", p.ImageUrl)),
                               "site-group-post-url", "https://www.linkedin.com/groups/" + p.Group.Id + "/posts/" + p.Id);
        }

        private static string CommentJson(Comment c)
        {
            return Json.Object("id", c.Id, "text", c.Text, "creator", new Json.Raw(Brief(c.Creator)), "creationTimestamp", c.Created.ToString(CultureInfo.InvariantCulture));
        }

        private static Json.Raw Envelope(IList<string> items)
        {
            return new Json.Raw(Json.Object("_total", items.Count, "_start", 0, "_count", items.Count, "values", Json.Array(items)));
        }

        // The page that the request's start and count ask for (all from start when count is absent).
        private static string Page(StandInRequest request, IList<string> items)
        {
            int start = Number(request, "start", 0);
            int count = Number(request, "count", Math.Max(items.Count - start, 0));
            return items.Count == 0 ? Json.Object("_total", 0) : Json.Object("_total", items.Count, "_start", start, "_count", count, "values", Json.Array(items.Skip(start).Take(count)));
        }

        private static int Number(StandInRequest request, string name, int fallback)
        {
            string text = request.Param(name);
            int value;
            if (string.IsNullOrEmpty(text))
            {
                return fallback;
            }
            if (!int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out value))
            {
                throw new ApiError(400, "Invalid parameter: " + name);
            }
            return value;
        }

        // Empty or absent text matches anything; else each of its words must be in one of the values.
        private static bool Matches(string text, params string[] values)
        {
            return string.IsNullOrEmpty(text) || text.Split(new[] { ' ', '+' }, StringSplitOptions.RemoveEmptyEntries)
                .All(word => values.Any(v => v != null && v.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0));
        }

        private static T Find<T>(IEnumerable<T> items, Func<T, bool> match, string what)
        {
            foreach (T item in items)
            {
                if (match(item))
                {
                    return item;
                }
            }
            throw new ApiError(404, "No such " + what + ".");
        }

        private static void Mark(List<Member> members, Member member, bool? on)
        {
            members.Remove(member);
            if (on ?? throw new ApiError(400, "Expected true or false."))
            {
                members.Add(member);
            }
        }

        private static bool? Flag(string text)
        {
            return text == "true" ? true : text == "false" ? (bool?)false : null;
        }

        // The request body, JSON or XML, as XML (a JSON object's keys become elements).
        private static XElement Body(StandInRequest request)
        {
            try
            {
                if (Encoding.UTF8.GetString(request.Body).TrimStart().StartsWith("<"))
                {
                    return XElement.Parse(Encoding.UTF8.GetString(request.Body));
                }
                using (XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(request.Body, XmlDictionaryReaderQuotas.Max))
                {
                    return XElement.Load(reader);
                }
            }
            catch (XmlException)
            {
                throw new ApiError(400, "The body is neither JSON nor XML.");
            }
        }

        private static string Text(XElement element, params string[] names)
        {
            foreach (string name in names)
            {
                element = element == null ? null : element.Element(name);
            }
            return element == null || element.Value.Length == 0 ? null : element.Value;
        }

        // The path with each field selector ":(...)" dropped.
        private static string StripSelectors(string path)
        {
            var text = new StringBuilder();
            int depth = 0;
            for (int i = 0; i < path.Length; i++)
            {
                if (depth == 0 && path[i] == ':' && i + 1 < path.Length && path[i + 1] == '(')
                {
                    depth = 1;
                    i++;
                }
                else if (depth > 0)
                {
                    depth += path[i] == '(' ? 1 : path[i] == ')' ? -1 : 0;
                }
                else
                {
                    text.Append(path[i]);
                }
            }
            return text.ToString();
        }

        private static void NoContent(StandInRequest request)
        {
            request.Send(204, null, new byte[0]);
        }

        private static string NewId(string prefix)
        {
            return prefix + (++lastId).ToString(CultureInfo.InvariantCulture);
        }

        private static long Now()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        private sealed class ApiError : Exception
        {
            public ApiError(int status, string message)
                : base(message)
            {
                Status = status;
            }

            public int Status { get; private set; }
        }

        // One account's network.
        private sealed class Network
        {
            public readonly Member Me;
            public readonly List<Member> Connections = new List<Member>();
            public readonly List<Company> Companies = new List<Company>();
            public readonly List<Group> Groups = new List<Group>();
            public readonly List<Job> Jobs = new List<Job>();
            public readonly List<Job> Bookmarks = new List<Job>();
            public readonly List<Update> Updates = new List<Update>();
            public readonly List<Post> Posts = new List<Post>();
            public readonly Dictionary<string, Membership> Memberships = new Dictionary<string, Membership>();
            public readonly HashSet<string> Unsuggested = new HashSet<string>();

            public Network(string account)
            {
                Me = NewMember(account, "Member", "Developer", "Contoso", "Cloud University");
                string[][] people =
                {
                    new[] { "Ada", "Lovelace", "Analyst", "Fabrikam", "London University" },
                    new[] { "Alan", "Turing", "Researcher", "Northwind", "Cambridge University" },
                    new[] { "Grace", "Hopper", "Engineer", "Contoso", "Yale University" },
                    new[] { "Edsger", "Dijkstra", "Professor", "Northwind", "Leiden University" },
                    new[] { "Barbara", "Liskov", "Engineer", "Fabrikam", "Stanford University" },
                };
                foreach (string[] p in people)
                {
                    Member member = NewMember(p[0], p[1], p[2], p[3], p[4]);
                    Connections.Add(member);
                    member.Share = new Share { Id = NewId("s"), Comment = "Hello from " + p[0], Visibility = "anyone", Created = Now() };
                    AddUpdate(this, "SHAR", member, member.Share, null);
                }
                Companies.Add(new Company { Id = NewId(""), Name = "Contoso", Industry = "Computer Software", Description = "Cloud software.", Specialties = { "Storage", "Sync" } });
                Companies.Add(new Company { Id = NewId(""), Name = "Fabrikam", Industry = "Internet", Description = "Web services.", Specialties = { "Hosting" } });
                Companies.Add(new Company { Id = NewId(""), Name = "Northwind", Industry = "Retail", Description = "Trading goods.", Specialties = { "Shipping" } });
                Groups.Add(new Group { Id = NewId(""), Name = "Cloud Developers", ShortDescription = "Building on cloud APIs.", Description = "For developers of cloud applications.", Open = true });
                Groups.Add(new Group { Id = NewId(""), Name = "Storage Users", ShortDescription = "Files everywhere.", Description = "For users of cloud storage.", Open = true });
                Groups.Add(new Group { Id = NewId(""), Name = "Insiders", ShortDescription = "By invitation.", Description = "A closed group.", Open = false });
                Memberships[Groups[0].Id] = new Membership { Group = Groups[0], State = "member" };
                Jobs.Add(new Job { Id = NewId("j"), Company = "Contoso", Title = "Cloud Engineer", Description = "Builds cloud components.", Created = Now() });
                Jobs.Add(new Job { Id = NewId("j"), Company = "Fabrikam", Title = "Web Developer", Description = "Builds web services.", Created = Now() });
                Bookmarks.Add(Jobs[0]);
            }

            public IEnumerable<Member> Everyone
            {
                get { return new[] { Me }.Concat(Connections); }
            }

            private static Member NewMember(string first, string last, string title, string company, string school)
            {
                string id = NewId("m");
                return new Member
                {
                    Id = id, FirstName = first, LastName = last, Title = title, Company = company, School = school,
                    Headline = title + " at " + company, ProfileUrl = "http://www.linkedin.com/in/" + id
                };
            }
        }

        private sealed class Member
        {
            public string Id, FirstName, LastName, Headline, Title, Company, School, ProfileUrl;
            public Share Share;
        }

        private sealed class Share
        {
            public string Id, Comment, Title, Url, ImageUrl, Description, Visibility;
            public long Created;
        }

        private sealed class Update
        {
            public string Key, Type, Status;
            public Member Member;
            public Share Share;
            public long Created;
        }

        private sealed class Company
        {
            public string Id, Name, Industry, Description;
            public readonly List<string> Specialties = new List<string>();
        }

        private sealed class Job
        {
            public string Id, Company, Title, Description, Salary, Code;
            public long Created;
        }

        private sealed class Group
        {
            public string Id, Name, ShortDescription, Description;
            public bool Open;
        }

        private sealed class Membership
        {
            public Group Group;
            public string State, Digest = "Weekly";
            public bool ShowLogo = true, AllowMessages = true, Announcements = true, EveryPost;
        }

        private sealed class Post
        {
            public string Id, Title, Summary, ContentTitle, ContentDescription, ContentUrl, ImageUrl, Category = "discussion";
            public Group Group;
            public Member Creator;
            public long Created;
            public readonly List<Member> Likes = new List<Member>();
            public readonly List<Member> Followers = new List<Member>();
            public readonly List<Comment> Comments = new List<Comment>();
        }

        private sealed class Comment
        {
            public string Id, Text;
            public Post Post;
            public Member Creator;
            public long Created;
        }
    }
}
