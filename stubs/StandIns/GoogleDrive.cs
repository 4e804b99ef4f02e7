/*
 * Part of the Google stand-in (Google.cs): stands in for the Google Drive API v2
 * (www.googleapis.com/drive/v2 and /upload/drive/v2) as BRIRENEX.Cloud.GoogleDrive.GoogleDrive
 * calls it: about; files list (q "'id' in parents and trashed=..."), get (alt=media for the
 * content), insert, patch, delete, trash, untrash, touch, copy, watch; children delete;
 * permissions (insert, list, get, patch, update, delete) and permissionIds; changes (list from
 * startChangeId, get); uploads of the media, multipart and resumable types, new or replacing.
 * Each account has a root folder and its files in memory, each file with its parents,
 * permissions and content, and a numbered list of changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Web;

namespace StandIns
{
    internal static partial class Google
    {
        private const string FolderType = "application/vnd.google-apps.folder";
        private static readonly Dictionary<string, Drive> drives = new Dictionary<string, Drive>();
        private static readonly Dictionary<string, Upload> uploads = new Dictionary<string, Upload>();

        internal static void DriveApi(StandInRequest request)
        {
            Serve(request, account =>
            {
                Drive drive;
                if (!drives.TryGetValue(account, out drive))
                {
                    drive = new Drive(account);
                    drives[account] = drive;
                }
                bool upload = request.Path.StartsWith("/upload/");
                string[] at = request.Path.Substring(upload ? 17 : 10).Split('/');
                string call = request.Method + " " + (upload ? "upload/" : "") + at[0] + "/" + at.Length + (at.Length > 2 ? "/" + at[2] : "");
                switch (call)
                {
                    case "GET about/1":
                        About(request, drive);
                        break;
                    case "GET files/1":
                        List(request, drive);
                        break;
                    case "GET files/2":
                        Get(request, drive, drive.File(at[1]));
                        break;
                    case "POST files/1":
                        // Permission ids here are made by PermissionId from the account string.
                        // The real service gives each user an opaque id of its own.
                        Written(request, drive, drive.Add(ReadJson(request.Body), new byte[0], null));
                        break;
                    case "PATCH files/2":
                        Written(request, drive, drive.Apply(drive.File(at[1]), ReadJson(request.Body)));
                        break;
                    case "DELETE files/2":
                        drive.Delete(drive.File(at[1]));
                        request.Send(204, null, new byte[0]);
                        break;
                    case "DELETE files/4/children":
                        DriveFile child = drive.File(at[3]);
                        if (!child.Parents.Remove(drive.File(at[1]).Id))
                        {
                            throw new ApiError(404, "notFound", "Child not found: " + at[3]);
                        }
                        drive.Changed(child, false);
                        request.Send(204, null, new byte[0]);
                        break;
                    case "POST files/3/trash":
                    case "POST files/3/untrash":
                        DriveFile trashed = drive.File(at[1]);
                        trashed.Trashed = at[2] == "trash";
                        Written(request, drive, drive.Changed(trashed, false));
                        break;
                    case "POST files/3/touch":
                        Written(request, drive, drive.Changed(drive.File(at[1]), false));
                        break;
                    case "POST files/3/copy":
                        DriveFile source = drive.File(at[1]);
                        DriveFile copy = drive.Add(new Dictionary<string, object>(), source.Content, source.MimeType);
                        copy.Title = source.Title;
                        copy.Description = source.Description;
                        copy.Parents = source.Parents.ToList();
                        Written(request, drive, drive.Apply(copy, ReadJson(request.Body)));
                        break;
                    case "POST files/3/watch":
                        Watch(request, drive.File(at[1]));
                        break;
                    case "GET files/3/permissions":
                        request.SendJson(200, Json.Object("kind", "drive#permissionList",
                            "items", Json.Array(drive.File(at[1]).Permissions.Select(PermissionJson))));
                        break;
                    case "POST files/3/permissions":
                        InsertPermission(request, drive, drive.File(at[1]));
                        break;
                    case "GET files/4/permissions":
                    case "PATCH files/4/permissions":
                    case "PUT files/4/permissions":
                    case "DELETE files/4/permissions":
                        Permission(request, drive.File(at[1]), at[3]);
                        break;
                    case "GET permissionIds/2":
                        request.SendJson(200, Json.Object("kind", "drive#permissionId", "id", PermissionId(at[1])));
                        break;
                    case "GET changes/1":
                        long from = long.Parse(request.Param("startChangeId") ?? "1");
                        // Every change from startChangeId onward is returned in one answer, with
                        // no nextPageToken. The real changes list pages its results by maxResults.
                        request.SendJson(200, Json.Object("kind", "drive#changeList", "largestChangeId", drive.LastChange.ToString(),
                            "items", Json.Array(drive.Changes.Where(c => c.Id >= from).Select(c => ChangeJson(drive, c)))));
                        break;
                    case "GET changes/2":
                        DriveChange change = drive.Changes.FirstOrDefault(c => c.Id.ToString() == at[1]);
                        if (change == null)
                        {
                            throw new ApiError(404, "notFound", "Change not found: " + at[1]);
                        }
                        request.SendJson(200, ChangeJson(drive, change));
                        break;
                    case "POST upload/files/1":
                    case "PUT upload/files/1":
                    case "PUT upload/files/2":
                        UploadFile(request, drive, at.Length > 1 ? drive.File(at[1]) : null);
                        break;
                    default:
                        throw new ApiError(404, "notFound", "Unknown API call: " + request.Method + " " + request.Path);
                }
            });
        }

        private static void About(StandInRequest request, Drive drive)
        {
            // The quota total is a fixed figure, and the bytes used are only the sum of the stored
            // content lengths. The real about resource reports the account's own quota.
            long used = drive.Files.Values.Sum(f => (long)f.Content.Length);
            request.SendJson(200, Json.Object("kind", "drive#about", "name", drive.Account, "rootFolderId", drive.Root.Id,
                "permissionId", PermissionId(drive.Account), "quotaBytesTotal", "16106127360", "quotaBytesUsed", used.ToString(),
                "largestChangeId", drive.LastChange.ToString()));
        }

        private static void List(StandInRequest request, Drive drive)
        {
            IEnumerable<DriveFile> files = drive.Files.Values.Where(f => f != drive.Root);
            string q = request.Param("q");
            if (q != null)
            {
                var match = System.Text.RegularExpressions.Regex.Match(q, @"^'([^']*)' in parents and trashed=(true|false)$");
                if (!match.Success)
                {
                    throw new ApiError(400, "invalid", "Invalid query: " + q);
                }
                string parent = drive.File(match.Groups[1].Value).Id;
                bool trashed = match.Groups[2].Value == "true";
                files = files.Where(f => f.Parents.Contains(parent) && f.Trashed == trashed);
            }
            int max;
            // Results are cut off at maxResults with no nextPageToken, so the rest can't be paged
            // to. The real API returns a nextPageToken when more files match.
            if (int.TryParse(request.Param("maxResults"), out max))
            {
                files = files.Take(max);
            }
            request.SendJson(200, Json.Object("kind", "drive#fileList", "items", Json.Array(files.Select(f => FileJson(drive, f)))));
        }

        private static void Get(StandInRequest request, Drive drive, DriveFile file)
        {
            if (request.Param("alt") == "media")
            {
                if (file.MimeType == FolderType)
                {
                    throw new ApiError(400, "badRequest", "A folder has no content.");
                }
                request.Send(200, file.MimeType, file.Content);
            }
            else
            {
                request.SendJson(200, FileJson(drive, file));
            }
        }

        private static void Written(StandInRequest request, Drive drive, DriveFile file)
        {
            request.SendJson(200, FileJson(drive, file));
        }

        // Media: the body is the content. Multipart: the metadata JSON, then the content with its
        // type. Resumable: the first request (metadata JSON, X-Upload-Content-Type and -Length)
        // opens a session at the Location it answers with; a PUT there with Content-Range
        // "bytes first-last/total" adds those bytes, answering 308 with the Range received until
        // the content is whole.
        private static void UploadFile(StandInRequest request, Drive drive, DriveFile file)
        {
            string sessionId = request.Param("upload_id");
            if (sessionId != null)
            {
                UploadPart(request, drive, sessionId);
                return;
            }
            Dictionary<string, object> meta;
            byte[] content;
            string type;
            switch (request.Param("uploadType"))
            {
                case "media":
                    meta = new Dictionary<string, object>();
                    content = request.Body;
                    type = request.Headers["Content-Type"];
                    break;
                case "multipart":
                    List<Part> parts = request.Multipart();
                    if (parts.Count != 2)
                    {
                        throw new ApiError(400, "badContent", "A multipart upload needs the metadata and the content.");
                    }
                    meta = ReadJson(parts[0].Content);
                    content = parts[1].Content;
                    parts[1].Headers.TryGetValue("Content-Type", out type);
                    break;
                case "resumable":
                    var upload = new Upload
                    {
                        FileId = file == null ? null : file.Id,
                        Meta = ReadJson(request.Body),
                        Type = request.Headers["X-Upload-Content-Type"],
                        Content = new byte[long.Parse(request.Headers["X-Upload-Content-Length"] ?? "0")]
                    };
                    string id = NewId("upload");
                    uploads[id] = upload;
                    request.SetHeader("Location", "https://www.googleapis.com/upload/drive/v2/files" + (file == null ? "" : "/" + file.Id) +
                                                  "?uploadType=resumable&upload_id=" + id);
                    request.Send(200, null, new byte[0]);
                    return;
                default:
                    throw new ApiError(400, "invalid", "Invalid uploadType: " + request.Param("uploadType"));
            }
            Written(request, drive, Store(drive, file, meta, content, type));
        }

        private static void UploadPart(StandInRequest request, Drive drive, string sessionId)
        {
            Upload upload;
            if (!uploads.TryGetValue(sessionId, out upload))
            {
                throw new ApiError(404, "notFound", "Upload session not found: " + sessionId);
            }
            var range = System.Text.RegularExpressions.Regex.Match(request.Headers["Content-Range"] ?? "", @"^bytes (\d+)-(\d+)/(\d+)$");
            if (!range.Success || long.Parse(range.Groups[3].Value) != upload.Content.Length ||
                long.Parse(range.Groups[2].Value) - long.Parse(range.Groups[1].Value) + 1 != request.Body.Length)
            {
                throw new ApiError(400, "badContent", "Invalid Content-Range: " + request.Headers["Content-Range"]);
            }
            long first = long.Parse(range.Groups[1].Value);
            if (first > upload.Received)
            {
                throw new ApiError(400, "badContent", "The range starts after the bytes received.");
            }
            Array.Copy(request.Body, 0, upload.Content, first, request.Body.Length);
            upload.Received = Math.Max(upload.Received, first + request.Body.Length);
            if (upload.Received < upload.Content.Length)
            {
                request.SetHeader("Range", "bytes=0-" + (upload.Received - 1));
                request.Send(308, null, new byte[0]);
                return;
            }
            uploads.Remove(sessionId);
            Written(request, drive, Store(drive, upload.FileId == null ? null : drive.File(upload.FileId), upload.Meta, upload.Content, upload.Type));
        }

        // A new file, or new content and metadata for the given one.
        private static DriveFile Store(Drive drive, DriveFile file, Dictionary<string, object> meta, byte[] content, string type)
        {
            if (file == null)
            {
                return drive.Add(meta, content, type);
            }
            file.Content = content;
            if (!string.IsNullOrEmpty(type))
            {
                file.MimeType = type;
            }
            return drive.Apply(file, meta);
        }

        private static void Watch(StandInRequest request, DriveFile file)
        {
            Dictionary<string, object> channel = ReadJson(request.Body);
            if (Text(channel, "type") != "web_hook" || string.IsNullOrEmpty(Text(channel, "id")) || string.IsNullOrEmpty(Text(channel, "address")))
            {
                throw new ApiError(400, "required", "A channel needs an id, the type web_hook and an address.");
            }
            object parameters;
            long ttl = channel.TryGetValue("params", out parameters) && parameters is Dictionary<string, object> &&
                       Text((Dictionary<string, object>)parameters, "ttl") != null
                ? long.Parse(Text((Dictionary<string, object>)parameters, "ttl"))
                : 3600;
            long expiration = (long)(DateTime.UtcNow.AddSeconds(ttl) - new DateTime(1970, 1, 1)).TotalMilliseconds;
            // The channel is answered as if opened, but nothing is ever sent to its address. The
            // real API posts change notifications there until the channel expires.
            request.SendJson(200, Json.Object("kind", "api#channel", "id", Text(channel, "id"), "resourceId", "resource-" + file.Id,
                "resourceUri", "https://www.googleapis.com/drive/v2/files/" + file.Id, "token", Text(channel, "token"),
                "expiration", expiration.ToString()));
        }

        private static void InsertPermission(StandInRequest request, Drive drive, DriveFile file)
        {
            Dictionary<string, object> json = ReadJson(request.Body);
            string type = Text(json, "type");
            string value = Text(json, "value");
            string id;
            switch (type)
            {
                case "anyone":
                    id = "anyone";
                    break;
                case "domain":
                    id = "domain-" + value;
                    break;
                case "user":
                case "group":
                    // No notification mail is sent and the sendNotificationEmails parameter is
                    // ignored. The real API mails new user and group grantees by default.
                    id = PermissionId(value == "me" ? drive.Account : value);
                    break;
                default:
                    throw new ApiError(400, "invalid", "Invalid permission type: " + type);
            }
            // A permission for someone who has one already replaces it; the owner's stays.
            var permission = file.Permissions.FirstOrDefault(p => p.Id == id && p.Role == "owner") ?? new DrivePermission { Id = id, Type = type, Value = value };
            if (permission.Role != "owner")
            {
                SetRole(permission, json, false);
                file.Permissions.RemoveAll(p => p.Id == id);
                file.Permissions.Add(permission);
            }
            request.SendJson(200, PermissionJson(permission));
        }

        private static void Permission(StandInRequest request, DriveFile file, string id)
        {
            DrivePermission permission = file.Permissions.FirstOrDefault(p => p.Id == id);
            if (permission == null)
            {
                throw new ApiError(404, "notFound", "Permission not found: " + id);
            }
            switch (request.Method)
            {
                case "DELETE":
                    file.Permissions.Remove(permission);
                    request.Send(204, null, new byte[0]);
                    return;
                case "PATCH":
                case "PUT":
                    SetRole(permission, ReadJson(request.Body), request.Param("transferOwnership") == "true");
                    break;
            }
            request.SendJson(200, PermissionJson(permission));
        }

        // Sets the role and additional roles given; only a transfer of ownership may make an owner.
        private static void SetRole(DrivePermission permission, Dictionary<string, object> json, bool transferOwnership)
        {
            string role = Text(json, "role");
            if (role != "reader" && role != "writer" && role != "owner")
            {
                throw new ApiError(400, "invalid", "Invalid role: " + role);
            }
            if (role == "owner" && permission.Role != "owner" && !transferOwnership)
            {
                throw new ApiError(403, "forbidden", "The transferOwnership parameter must be enabled when the permission role is 'owner'.");
            }
            permission.Role = role;
            object roles;
            permission.AdditionalRoles = json.TryGetValue("additionalRoles", out roles) && roles is object[]
                ? ((object[])roles).Select(r => (string)r).ToList()
                : new List<string>();
        }

        private static string PermissionId(string emailOrAccount)
        {
            return "perm-" + emailOrAccount.ToLowerInvariant().GetHashCode().ToString("x8");
        }

        private static string FileJson(Drive drive, DriveFile file)
        {
            bool folder = file.MimeType == FolderType;
            // Only these fields are written. The real file resource carries many more, such as
            // etag, md5Checksum, owners and userPermission.
            return Json.Object("kind", "drive#file", "id", file.Id, "title", file.Title, "description", file.Description,
                "mimeType", file.MimeType, "fileSize", folder ? null : file.Content.Length.ToString(),
                "createdDate", Rfc3339(file.Created), "modifiedDate", Rfc3339(file.Modified),
                "downloadUrl", folder ? null : "https://www.googleapis.com/drive/v2/files/" + file.Id + "?alt=media",
                "alternateLink", "https://drive.google.com/file/d/" + file.Id + "/view",
                "parents", Json.Array(file.Parents.Select(p => Json.Object("kind", "drive#parentReference", "id", p, "isRoot", p == drive.Root.Id))),
                "labels", new Json.Raw(Json.Object("trashed", file.Trashed)));
        }

        private static string PermissionJson(DrivePermission permission)
        {
            return Json.Object("kind", "drive#permission", "id", permission.Id, "role", permission.Role, "type", permission.Type,
                "value", permission.Value, "additionalRoles", Json.Array(permission.AdditionalRoles.Select(Json.Quote)));
        }

        private static string ChangeJson(Drive drive, DriveChange change)
        {
            DriveFile file;
            drive.Files.TryGetValue(change.FileId, out file);
            return Json.Object("kind", "drive#change", "id", change.Id.ToString(), "fileId", change.FileId, "deleted", change.Deleted,
                "file", change.Deleted || file == null ? null : new Json.Raw(FileJson(drive, file)));
        }

        private sealed class Drive
        {
            public readonly Dictionary<string, DriveFile> Files = new Dictionary<string, DriveFile>();
            public readonly List<DriveChange> Changes = new List<DriveChange>();

            public Drive(string account)
            {
                Account = account;
                Root = new DriveFile { Id = NewId("root"), Title = "My Drive", MimeType = FolderType };
                Files[Root.Id] = Root;
            }

            public string Account { get; private set; }

            public DriveFile Root { get; private set; }

            public long LastChange
            {
                get { return Changes.Count == 0 ? 0 : Changes[Changes.Count - 1].Id; }
            }

            // The file with the id ("root" names the root folder), else a 404.
            public DriveFile File(string id)
            {
                DriveFile file;
                if (id == "root")
                {
                    return Root;
                }
                if (!Files.TryGetValue(id, out file))
                {
                    throw new ApiError(404, "notFound", "File not found: " + id);
                }
                return file;
            }

            public DriveFile Add(Dictionary<string, object> meta, byte[] content, string type)
            {
                var file = new DriveFile { Id = NewId("file"), Title = "Untitled", MimeType = type ?? "application/octet-stream", Content = content };
                file.Parents.Add(Root.Id);
                file.Permissions.Add(new DrivePermission { Id = PermissionId(Account), Role = "owner", Type = "user", Value = Account });
                Files[file.Id] = file;
                return Apply(file, meta);
            }

            // Sets the title, description, type and parents that the metadata gives.
            public DriveFile Apply(DriveFile file, Dictionary<string, object> meta)
            {
                file.Title = Text(meta, "title") ?? file.Title;
                file.Description = Text(meta, "description") ?? file.Description;
                if (!string.IsNullOrEmpty(Text(meta, "mimeType")))
                {
                    file.MimeType = Text(meta, "mimeType");
                }
                // Only a parents array in the body moves the file. The addParents and
                // removeParents query parameters that the real patch takes are ignored here.
                object parents;
                if (meta.TryGetValue("parents", out parents) && parents is object[] && ((object[])parents).Length > 0)
                {
                    file.Parents = ((object[])parents).Select(p => File(Text((Dictionary<string, object>)p, "id"))).Select(p =>
                    {
                        if (p.MimeType != FolderType)
                        {
                            throw new ApiError(400, "invalid", "A parent must be a folder: " + p.Id);
                        }
                        return p.Id;
                    }).ToList();
                }
                return Changed(file, false);
            }

            public DriveFile Changed(DriveFile file, bool deleted)
            {
                file.Modified = DateTime.UtcNow;
                Changes.Add(new DriveChange { Id = LastChange + 1, FileId = file.Id, Deleted = deleted });
                return file;
            }

            // Deletes the file and, for a folder, what lies in it and nowhere else.
            public void Delete(DriveFile file)
            {
                if (file == Root)
                {
                    throw new ApiError(403, "forbidden", "The root folder can't be deleted.");
                }
                // The real v2 delete also removes every descendant the user owns, even one that
                // lies in another folder as well. Here a child that has another parent survives.
                Files.Remove(file.Id);
                Changed(file, true);
                foreach (DriveFile child in Files.Values.Where(f => f.Parents.Contains(file.Id)).ToList())
                {
                    child.Parents.Remove(file.Id);
                    if (child.Parents.Count == 0)
                    {
                        Delete(child);
                    }
                }
            }
        }

        private sealed class DriveFile
        {
            public string Id;
            public string Title;
            public string Description;
            public string MimeType;
            public byte[] Content = new byte[0];
            public bool Trashed;
            public List<string> Parents = new List<string>();
            public readonly List<DrivePermission> Permissions = new List<DrivePermission>();
            public readonly DateTime Created = DateTime.UtcNow;
            public DateTime Modified = DateTime.UtcNow;
        }

        private sealed class DrivePermission
        {
            public string Id;
            public string Role;
            public string Type;
            public string Value;
            public List<string> AdditionalRoles = new List<string>();
        }

        private sealed class DriveChange
        {
            public long Id;
            public string FileId;
            public bool Deleted;
        }

        private sealed class Upload
        {
            public string FileId;
            public Dictionary<string, object> Meta;
            public string Type;
            public byte[] Content;
            public long Received;
        }
    }
}
