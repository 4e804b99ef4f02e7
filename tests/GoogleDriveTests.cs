/*
 * Exercises the GoogleDrive component end to end through the SignIn and Ui helpers. Each test uses
 * a distinct account name. Its exact listings and counts assume that account starts with an empty
 * root folder. Most tests go through Open, which sets an issued access token and then calls Open.
 * The two tests that need the interactive flow run inside Ui.Run with a login panel instead. Files
 * are created by Put and read back by Read or DownloadFrom. Listings are compared through Names,
 * which sorts them so assertions do not depend on the order the service returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.GoogleDrive;
using StandIns;
using Xunit;

namespace BRIRENEX.Tests
{
    /// <summary>
    /// Puts the class in the same xUnit collection as the other test classes, so none of them run
    /// in parallel while they share the sign-in and UI helpers.
    /// </summary>
    [Collection("StandIns")]
    public class GoogleDriveTests
    {
        /// <summary>
        /// Skips the login panel by giving the authenticator a token in key=value form. SetTokens
        /// must come before Open, because Open then loads the profile that tests read right away,
        /// such as RootFolderId and Folders.
        /// </summary>
        private static GoogleDrive Open(string account)
        {
            var drive = new GoogleDrive();
            drive.Authenticator.SetTokens("access_token=" + SignIn.IssueToken(account));
            drive.Open();
            return drive;
        }

        /// <summary>
        /// The MemoryStream built from a byte array starts at position 0, so an upload reads the
        /// whole text.
        /// </summary>
        private static Stream Text(string text)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// Uploads as multipart, so the title travels in metadata together with the content. The
        /// upload variable stays null because only resumable uploads use it. With the default empty
        /// folderId the file lands in the root folder, as ReadMetadata checks through FileParents.
        /// </summary>
        private static FileMetaData Put(GoogleDrive drive, string name, string text, string folderId = "")
        {
            ResumableUploadRequest upload = null;
            return drive.InsertFile(name, Text(text), UploadType.MultiPart, ref upload, folderId, new FileMetaData { Title = name });
        }

        /// <summary>
        /// Collects the download in memory and decodes it as UTF-8, the inverse of Text, so "abc"
        /// sent through Put reads back as "abc".
        /// </summary>
        private static string Read(GoogleDrive drive, string url)
        {
            var stream = new MemoryStream();
            drive.DownloadFile(url, stream);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>
        /// Sorts the names and keeps duplicates, which CopyFile needs when two items are both named
        /// orig.txt.
        /// </summary>
        private static string[] Names(CloudStorageItemCollectionBase<GoogleDriveItem> items)
        {
            return items.Select(i => i.Name).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void SignInAndReadAccount()
        {
            // Runs on the UI helper because setting Active with a panel attached drives the
            // interactive sign-in, which must leave a refresh token behind.
            Ui.Run(() =>
            {
                var drive = new GoogleDrive();
                Ui.WithLoginPanel(drive, drive.Authenticator, "drive-panel");
                drive.Active = true;
                Assert.NotNull(drive.Authenticator.GetValues("refresh_token"));
                Assert.Equal("drive-panel", drive.UserProfile.Name);
                Assert.Equal(16106127360, drive.UserProfile.QuotaBytesTotal);
                // The first entry of Folders refers to the root folder; later tests rely on this
                // when they list drive.Folders[0].Items.
                Assert.Equal(drive.UserProfile.RootFolderId, drive.Folders[0].Referer);
                Put(drive, "a.txt", "abc");
                // The three bytes of "abc" appear in QuotaBytesUsed once GetAccountInfo has
                // reloaded the profile.
                drive.GetAccountInfo();
                Assert.Equal(3, drive.UserProfile.QuotaBytesUsed);
            });
        }

        [Fact]
        public void ListFolder()
        {
            var drive = Open("drive-list");
            string root = drive.UserProfile.RootFolderId;
            // A path starts with "/#" and a folder id, then the new name, so "/#root/docs" creates
            // docs under the root folder.
            Assert.True(drive.CreateDir("/#" + root + "/docs"));
            Put(drive, "a.txt", "A");
            GoogleDriveItem docs = drive.GetList(root).Single(i => i.Name == "docs");
            Assert.Equal(ItemType.Folder, docs.ItemType);
            // b.txt goes into docs by id, so the root listing shows only a.txt and docs, and docs
            // holds one item whose Size is 2, the two bytes of "BB".
            Put(drive, "b.txt", "BB", docs.MetaData.Id);
            Assert.Equal(new[] { "a.txt", "docs" }, Names(drive.Folders[0].Items));
            GoogleDriveItem b = Assert.Single(docs.Items);
            Assert.Equal(2, b.Size);
        }

        [Fact]
        public void ReadMetadata()
        {
            var drive = Open("drive-metadata");
            FileMetaData file = Put(drive, "m.txt", "12345");
            // GetMetaData and GetfileInfo must report the same fields for one id. FileSize is a
            // string, "5" for the five bytes of "12345".
            foreach (FileMetaData read in new[] { drive.GetMetaData(file.Id, true), drive.GetfileInfo(file.Id) })
            {
                Assert.Equal(new object[] { "m.txt", "5", "text/plain", drive.UserProfile.RootFolderId },
                    new object[] { read.Title, read.FileSize, read.MimeType, read.FileParents[0].Id });
                // The creation time is only checked to lie within the last minute.
                Assert.True(read.CreatedDate > DateTime.Now.AddMinutes(-1));
            }
        }

        [Fact]
        public void DownloadFile()
        {
            var drive = Open("drive-download");
            FileMetaData file = Put(drive, "d.txt", "download me");
            var stream = new MemoryStream();
            // DownloadFrom accepts the "/#id" path with either a stream or a local file name.
            Assert.True(drive.DownloadFrom("/#" + file.Id, stream));
            Assert.Equal("download me", Encoding.UTF8.GetString(stream.ToArray()));
            string local = Path.GetTempFileName();
            Assert.True(drive.DownloadFrom("/#" + file.Id, local));
            Assert.Equal("download me", File.ReadAllText(local));
            // Downloading again into the same temp file leaves exactly one copy of the text, so
            // DownloadFile replaces the file rather than appending to it.
            drive.DownloadFile(file.DownloadUrl, local);
            Assert.Equal("download me", File.ReadAllText(local));
            // The root holds only this file, so index 0 is it, and DownloadString returns its
            // content as text.
            Assert.Equal("download me", drive.GetList(drive.UserProfile.RootFolderId)[0].DownloadString());
        }

        [Fact]
        public void UploadFile()
        {
            var drive = Open("drive-upload");
            string root = drive.UserProfile.RootFolderId;
            // UploadTo takes "/#folderId/name" with either a stream or a local path.
            Assert.True(drive.UploadTo("/#" + root + "/stream.txt", Text("s")));
            string local = Path.GetTempFileName();
            File.WriteAllText(local, "local");
            Assert.True(drive.UploadTo("/#" + root + "/file.txt", local));
            // Items.InsertFile returns an upload whose Upload call sends the content into that
            // folder.
            drive.Folders[0].Items.InsertFile("item.txt", Text("i")).Upload();
            Assert.Equal(new[] { "file.txt", "item.txt", "stream.txt" }, Names(drive.GetList(root)));
            Assert.Equal("local", Read(drive, drive.GetList(root).Single(i => i.Name == "file.txt").MetaData.DownloadUrl));
        }

        [Fact]
        public void MediaAndResumableUploadsIntoFolderAndUpdates()
        {
            var drive = Open("drive-upload-folder");
            string folder = drive.CreateFolder(drive.UserProfile.RootFolderId, "in").Id;
            ResumableUploadRequest upload = null;
            // A media upload sends only the bytes, so the content type is passed on its own. The
            // listing later shows the name argument becomes the title.
            FileMetaData media = drive.InsertFile("m.txt", Text("media"), UploadType.Media, ref upload, folder, contentTypeString: "text/plain");
            // The same upload variable is reused. 100000 'x' characters are 100000 UTF-8 bytes, so
            // FileSize reads "100000". The variable is null again once the resumable upload
            // completes.
            FileMetaData resumed = drive.InsertFile("r.txt", Text(new string('x', 100000)), UploadType.Resumable, ref upload, folder, new FileMetaData { Title = "r.txt" });
            Assert.Equal("100000", resumed.FileSize);
            Assert.Null(upload);
            Assert.Equal(new[] { "m.txt", "r.txt" }, Names(drive.GetList(folder)));
            Assert.Equal("text/plain", media.MimeType);
            // UpdateFile replaces the content behind an existing id. The download URLs returned at
            // insert time then yield the new text.
            drive.UpdateFile("m.txt", Text("media 2"), UploadType.Media, ref upload, media.Id, contentTypeString: "text/plain");
            drive.UpdateFile("r.txt", Text("resumable 2"), UploadType.Resumable, ref upload, resumed.Id, metaData: new FileMetaData { Title = "r.txt" });
            Assert.Equal(new[] { "media 2", "resumable 2" }, new[] { Read(drive, media.DownloadUrl), Read(drive, resumed.DownloadUrl) });
        }

        [Fact]
        public void ReplaceContentAndPatchMetadata()
        {
            var drive = Open("drive-edit");
            FileMetaData file = Put(drive, "e.txt", "old");
            // Edit replaces the content behind the "/#id" path while the id stays the same, so the
            // old DownloadUrl returns "new".
            Assert.True(drive.Edit("/#" + file.Id, Text("new")));
            Assert.Equal("new", Read(drive, file.DownloadUrl));
            // The response carries the patched title and description.
            FileMetaData patched = drive.PatchFile(file.Id, new FileMetaData { Title = "f.txt", Description = "about f" }, updateViewedDate: true);
            Assert.Equal(new[] { "f.txt", "about f" }, new[] { patched.Title, patched.Description });
            GoogleDriveItem item = drive.GetList(drive.UserProfile.RootFolderId)[0];
            // UpdateByString replaces the content through the listed item. The item's metadata
            // still shows the patched title and description alongside the new text.
            item.UpdateByString("newer");
            Assert.Equal(new[] { "newer", "f.txt", "about f" }, new[] { Read(drive, file.DownloadUrl), item.MetaData.Title, item.MetaData.Description });
        }

        [Fact]
        public void CreateAndDeleteFolders()
        {
            var drive = Open("drive-folders");
            string root = drive.UserProfile.RootFolderId;
            // Builds root/sub/deeper plus a folder top under root. It then removes them level by
            // level through each deletion route: DeleteFile by path, RemoveDir on an item,
            // RemoveDir by path, and DeleteFileOrFolder by id.
            Assert.True(drive.CreateDir("/#" + root + "/sub"));
            GoogleDriveItem top = drive.CreateRootDir("top");
            GoogleDriveItem subItem = drive.GetList(root).Single(i => i.Name == "sub");
            string sub = subItem.MetaData.Id;
            subItem.CreateDir("deeper");
            FileMetaData inner = Put(drive, "in.txt", "x", sub);
            // The path names the parent folder id followed by the file id, not the file name.
            Assert.True(drive.DeleteFile("/#" + sub + "/" + inner.Id));
            Assert.Equal(new[] { "deeper" }, Names(drive.GetList(sub)));
            // RemoveDir on the parent item takes the child's id; the child here is deeper.
            subItem.RemoveDir(drive.GetList(sub).Single().MetaData.Id);
            Assert.Empty(drive.GetList(sub));
            Assert.True(drive.RemoveDir("/#" + root + "/" + sub));
            Assert.True(drive.DeleteFileOrFolder(top.MetaData.Id));
            // The empty root confirms CreateRootDir had placed top directly in the root folder.
            Assert.Empty(drive.GetList(root));
            // A deleted item surfaces as an OAuthException with ErrorCode "404", not as a null
            // result.
            var gone = Assert.Throws<OAuthException>(() => drive.GetMetaData(top.MetaData.Id));
            Assert.Equal("404", gone.ErrorCode);
        }

        [Fact]
        public void TrashUntrashAndTouch()
        {
            var drive = Open("drive-trash");
            string root = drive.UserProfile.RootFolderId;
            FileMetaData file = Put(drive, "t.txt", "t");
            Assert.True(drive.Trash(file.Id));
            Assert.Empty(drive.GetList(root));
            // Passing true to ListItemChilds includes trashed items, which GetList leaves out.
            Assert.Single(drive.ListItemChilds(root, true));
            Assert.True(drive.UnTrash(file.Id));
            Assert.Single(drive.GetList(root));
            DateTime? before = drive.GetMetaData(file.Id).ModifiedDate;
            // The 20 ms pause lets the clock move on, so the ModifiedDate set by Touch can be
            // strictly later than before.
            Thread.Sleep(20);
            Assert.True(drive.Touch(file.Id));
            Assert.True(drive.GetMetaData(file.Id).ModifiedDate > before);
        }

        [Fact]
        public void CopyFile()
        {
            var drive = Open("drive-copy");
            string root = drive.UserProfile.RootFolderId;
            FileMetaData file = Put(drive, "orig.txt", "content");
            // CopyFile with only a new title creates a second file with the same content.
            FileMetaData copy = drive.CopyFile(file.Id, new FileMetaData { Title = "copy.txt" }, null);
            Assert.Equal("content", Read(drive, copy.DownloadUrl));
            string dest = drive.CreateFolder(root, "dest").Id;
            // Copy returns the new item in dest; moving that item back to root empties dest and
            // leaves two files named orig.txt in the root folder.
            GoogleDriveItem copied = drive.Copy(drive.GetList(root).Single(i => i.Name == "orig.txt"), dest);
            Assert.Equal(new[] { "orig.txt" }, Names(drive.GetList(dest)));
            drive.Move(copied, root);
            Assert.Empty(drive.GetList(dest));
            Assert.Equal(new[] { "copy.txt", "dest", "orig.txt", "orig.txt" }, Names(drive.GetList(root)));
        }

        [Fact]
        public void ShareFile()
        {
            var drive = Open("drive-share");
            FileMetaData file = Put(drive, "s.txt", "s");
            // GetShare without a visibility and with AnUser, Collaborators or Company returns the
            // AlternateLink, while Private throws ArgumentOutOfRangeException.
            Assert.Equal(file.AlternateLink, drive.GetShare(file.Id).Link);
            foreach (var visibility in new[] { ShareVisibility.AnUser, ShareVisibility.Collaborators, ShareVisibility.Company })
                Assert.Equal(file.AlternateLink, drive.GetShare(file.Id, visibility).Link);
            Assert.Throws<ArgumentOutOfRangeException>(() => drive.GetShare(file.Id, ShareVisibility.Private));
            // Each permission is flattened to "type:role" in lower case and sorted. After the
            // shares above, the file has exactly the owner plus an anyone reader and a domain
            // reader.
            Assert.Equal(new[] { "anyone:reader", "domain:reader", "user:owner" },
                drive.ListPermission(file.Id).Select(p => p.PermissionType.ToString().ToLower() + ":" + p.Role.ToString().ToLower()).OrderBy(p => p));

            UserPermission friend = drive.InsertPermission(file.Id, GoogleDriveRole.Writer, GoogleAccountType.User, "friend@example.com",
                new List<string> { "commenter" }, "hello", false);
            // The permission created for an e-mail address has the same id that GetIdForEmail
            // reports for it, and later calls address it by that id.
            Assert.Equal(drive.GetIdForEmail("friend@example.com").Id, friend.Id);
            Assert.Equal("commenter", drive.GetPermission(file.Id, friend.Id).AdditionalRoles.Single());
            Assert.Equal(GoogleDriveRole.Reader, drive.PatchPermission(file.Id, friend.Id, new UserPermission { Role = GoogleDriveRole.Reader }).Role);
            // Patch and Update both return the permission with its new role. Deleting it
            // afterwards leaves the earlier three.
            Assert.Equal(GoogleDriveRole.Owner, drive.UpdatePermission(file.Id, friend.Id, new UserPermission { Role = GoogleDriveRole.Owner }, true).Role);
            Assert.True(drive.DeletePermission(file.Id, friend.Id));
            Assert.Equal(3, drive.ListPermission(file.Id).Count);
        }

        [Fact]
        public void ReadAndWatchChanges()
        {
            var drive = Open("drive-changes");
            FileMetaData kept = Put(drive, "kept.txt", "k"), gone = Put(drive, "gone.txt", "g");
            // LargestChangeId is read after both uploads. Starting at last + 1 therefore yields
            // only the touch and then the delete, with Deleted false and then true.
            long last = long.Parse(drive.GetDriveAbout().LargestChangeId);
            drive.Touch(kept.Id);
            drive.DeleteFileOrFolder(gone.Id);
            ChangeCollection changes = drive.GetChangeList((last + 1).ToString());
            Assert.Equal(new[] { kept.Id + " False", gone.Id + " True" }, changes.Select(c => c.FileId + " " + c.Deleted));
            Assert.Equal("kept.txt", drive.GetChangeId(changes[0].Id).File.Title);
            // WatchChanges returns every change, and its count equals last + 2 only while change
            // ids run from 1 without gaps.
            Assert.Equal(last + 2, drive.WatchChanges().Count);

            FileMetaData watched = Put(drive, "w.txt", "w");
            // The channel echoes the given id and token, and its ResourceUri points at the watched
            // file.
            WatchRequestResponse channel = drive.Watch(watched.Id, "channel-1", "token-1", "web_hook", "https://example.com/hook", "60");
            Assert.Equal(new[] { "channel-1", "token-1" }, new[] { channel.Id, channel.Token });
            Assert.EndsWith("/files/" + watched.Id, channel.ResourceUri);
        }

        [Fact]
        public void ExpiredTokenIsRefreshed()
        {
            // A panel sign-in stores a refresh token. After the access token is overwritten,
            // GetList must still succeed and leave a different access token, so the component
            // refreshed it.
            Ui.Run(() =>
            {
                var drive = new GoogleDrive();
                Ui.WithLoginPanel(drive, drive.Authenticator, "drive-refresh");
                drive.Open();
                drive.Authenticator.Values["access_token"] = "expired";
                Assert.Empty(drive.GetList(drive.UserProfile.RootFolderId));
                Assert.NotEqual("expired", drive.Authenticator.GetValues("access_token"));
            });
        }

        [Fact]
        public void RequestWithoutValidTokenIsRefused()
        {
            var drive = Open("drive-refused");
            // Open set only an access token, with no refresh token, so the same overwrite makes
            // the request fail with ErrorCode "401".
            drive.Authenticator.Values["access_token"] = "expired";
            var refused = Assert.Throws<OAuthException>(() => drive.GetMetaData("root"));
            Assert.Equal("401", refused.ErrorCode);
        }
    }
}
