/*
 * Exercises the Dropbox component through its path-based methods and its Folders/Items object
 * tree, and checks every result by downloading or listing again. Each test signs in with a token
 * issued for its own account name and seeds files whose content is their own relative path. Paths
 * given to the path-based methods start with the root name "dropbox/", while item collections are
 * indexed by server paths beginning with "/". FullPath reports the "dropbox/"-prefixed form, so an
 * item found in the tree can be matched against the path-based calls.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.Dropbox;
using BRIRENEX.Common;
using StandIns;
using Xunit;

namespace BRIRENEX.Tests
{
    /// <summary>
    /// Belongs to the xUnit collection StandIns, so these tests don't run in parallel with other
    /// classes in that collection, such as the Facebook tests.
    /// </summary>
    [Collection("StandIns")]
    public class DropboxTests
    {
        /// <summary>
        /// Signs in as the account, opens the component, then uploads each listed file under the
        /// dropbox root with its relative path as its content. A test can then compare a download
        /// with the name itself, e.g. docs/b.txt holds the 10 bytes "docs/b.txt".
        /// </summary>
        private static Dropbox Open(string account, params string[] files)
        {
            var dropbox = new Dropbox();
            // The token goes in as a query-string style access_token pair before Open is called.
            dropbox.Authenticator.SetTokens("access_token=" + SignIn.IssueToken(account));
            dropbox.Open();
            foreach (string file in files)
                dropbox.UploadTo("dropbox/" + file, Text(file));
            return dropbox;
        }

        /// <summary>
        /// Wraps the UTF-8 bytes of the text in a stream positioned at 0, ready to be read by an
        /// upload.
        /// </summary>
        private static MemoryStream Text(string text)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// Downloads into memory and decodes as UTF-8, the inverse of Text, so a round trip returns
        /// the uploaded string.
        /// </summary>
        private static string Download(Dropbox dropbox, string path)
        {
            var stream = new MemoryStream();
            dropbox.DownloadFrom(path, stream);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>
        /// Keeps the names in the order the component returns them, and the asserts compare whole
        /// arrays, so they depend on that order.
        /// </summary>
        private static string[] Names(System.Collections.Generic.IEnumerable<DropboxItem> items)
        {
            return items.Select(i => i.Name).ToArray();
        }

        [Fact]
        public void ListFolder()
        {
            // GetList on a subfolder returns only its direct children, and the root shows the
            // folder docs, made by uploading docs/b.txt, beside a.txt.
            var dropbox = Open("list", "a.txt", "docs/b.txt", "docs/c.txt");
            Assert.Equal(new[] { "b.txt", "c.txt" }, Names(dropbox.GetList("dropbox/docs")));

            DropboxItemCollection root = dropbox.Folders["Dropbox"].Items;
            Assert.Equal(new[] { "a.txt", "docs" }, Names(root));
            DropboxItem docs = root["/docs"];
            Assert.Equal(ItemType.Folder, docs.ItemType);
            Assert.Equal("dropbox/docs/c.txt", docs.Items["/docs/c.txt"].FullPath);
            // a.txt holds the 5 bytes of its own name, so its Size is 5.
            Assert.Equal(5, root["/a.txt"].Size);
        }

        [Fact]
        public void DownloadFile()
        {
            var dropbox = Open("download", "docs/a.txt", "docs/deep/b.txt");
            Assert.Equal("docs/a.txt", Download(dropbox, "dropbox/docs/a.txt"));

            // GetTempFileName creates an empty file that the path overload of DownloadFrom fills,
            // returning true.
            string file = Path.GetTempFileName();
            Assert.True(dropbox.DownloadFrom("dropbox/docs/a.txt", file));
            Assert.Equal("docs/a.txt", File.ReadAllText(file));
            File.Delete(file);

            // Walking the tree needs the server path at each level: the folder is indexed as /docs
            // and its child as /docs/a.txt, not by name alone.
            Assert.Equal("docs/a.txt", dropbox.Folders["Dropbox"].Items["/docs"].Items["/docs/a.txt"].DownloadString());

            // Items listed from a nested folder carry the full dropbox-rooted path and can
            // download themselves.
            DropboxItem listed = dropbox.GetList("dropbox/docs/deep")["/docs/deep/b.txt"];
            Assert.Equal("dropbox/docs/deep/b.txt", listed.FullPath);
            Assert.Equal("docs/deep/b.txt", listed.DownloadString());
        }

        [Fact]
        public void RefreshFolders()
        {
            var dropbox = Open("refresh", "a.txt");
            DropboxFolder root = dropbox.Folders["Dropbox"];
            Assert.Equal(new[] { "a.txt" }, Names(root.Items));
            dropbox.UploadTo("dropbox/b.txt", Text("b"));
            // The collection was read before the upload, so it is refreshed before its names are
            // checked again. Folders.Refresh(true) then reloads the folder list itself, and the
            // new Dropbox folder object includes c.txt.
            root.Items.Refresh();
            Assert.Equal(new[] { "a.txt", "b.txt" }, Names(root.Items));
            dropbox.UploadTo("dropbox/c.txt", Text("c"));
            dropbox.Folders.Refresh(true);
            Assert.Equal(new[] { "a.txt", "b.txt", "c.txt" }, Names(dropbox.Folders["Dropbox"].Items));
        }

        [Fact]
        public void UploadFile()
        {
            var dropbox = Open("upload");
            // UploadTo has stream and file-path overloads that both return true here. The folder
            // up did not exist beforehand.
            Assert.True(dropbox.UploadTo("dropbox/up/a.txt", Text("from a stream")));
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "from a file");
            Assert.True(dropbox.UploadTo("dropbox/up/b.txt", file));
            File.Delete(file);
            Assert.Equal("from a file", Download(dropbox, "dropbox/up/b.txt"));

            // Posting to an existing path with false as the last argument keeps the old file and
            // stores the new content under the renamed path returned in the MetaData, "/up/a
            // (1).txt".
            MetaData kept = dropbox.PostFile(DropboxRootType.Dropbox, "up/a.txt", Text("second"), false);
            Assert.Equal("/up/a (1).txt", kept.Path);
            Assert.Equal("from a stream", Download(dropbox, "dropbox/up/a.txt"));
            Assert.Equal("second", Download(dropbox, "dropbox/up/a (1).txt"));
        }

        [Fact]
        public void EditFile()
        {
            var dropbox = Open("edit", "a.txt");
            // Edit replaces content in place by stream or by file path, and the item-level
            // UpdateByString and Edit do the same through a DropboxItem taken from the tree.
            Assert.True(dropbox.Edit("dropbox/a.txt", Text("by stream")));
            Assert.Equal("by stream", Download(dropbox, "dropbox/a.txt"));
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "by file");
            Assert.True(dropbox.Edit("dropbox/a.txt", file));
            Assert.Equal("by file", Download(dropbox, "dropbox/a.txt"));

            DropboxItem item = dropbox.Folders["Dropbox"].Items["/a.txt"];
            item.UpdateByString("by item");
            Assert.Equal("by item", Download(dropbox, "dropbox/a.txt"));
            File.WriteAllText(file, "by item file");
            // The temp file is reused for all the file-based edits and is deleted only after the
            // item-level Edit has read it.
            item.Edit(file);
            File.Delete(file);
            Assert.Equal("by item file", Download(dropbox, "dropbox/a.txt"));
        }

        [Fact]
        public void CreateAndRemoveFolder()
        {
            var dropbox = Open("folders");
            // The component's CreateDir takes a full path, while an item's CreateDir and RemoveDir
            // take a name relative to that item.
            Assert.True(dropbox.CreateDir("dropbox/one"));
            DropboxItem one = dropbox.Folders["Dropbox"].Items["/one"];
            one.CreateDir("two");
            Assert.Equal(new[] { "two" }, Names(dropbox.GetList("dropbox/one")));
            one.RemoveDir("two");
            Assert.Empty(dropbox.GetList("dropbox/one"));
            Assert.True(dropbox.RemoveDir("dropbox/one"));
            // No files were seeded for this account, so removing one leaves the root empty.
            Assert.Empty(dropbox.GetList("dropbox"));
        }

        [Fact]
        public void DeleteFile()
        {
            var dropbox = Open("delete", "a.txt", "b.txt");
            // A delete through the path API shows in a Folders tree read afterwards. An item's
            // Delete also removes it from the local collection, as the empty root shows without a
            // refresh.
            Assert.True(dropbox.DeleteFile("dropbox/a.txt"));
            DropboxItemCollection root = dropbox.Folders["Dropbox"].Items;
            Assert.Equal(new[] { "b.txt" }, Names(root));
            root["/b.txt"].Delete();
            Assert.Empty(root);
            Assert.Empty(dropbox.GetList("dropbox"));
        }

        [Fact]
        public void CopyAndMove()
        {
            var dropbox = Open("copy", "a.txt", "docs/b.txt");
            Assert.True(dropbox.CopyTo("dropbox/a.txt", "dropbox/a2.txt"));
            // MoveTo moves a whole folder. The item-based Copy and Move take a name relative to
            // the root and return a result whose Referer is the new server path.
            Assert.True(dropbox.MoveTo("dropbox/docs", "dropbox/moved"));
            DropboxItemCollection root = dropbox.Folders["Dropbox"].Items;
            Assert.Equal("/copied", dropbox.Copy(root["/moved"], "copied").Referer);
            Assert.Equal("/a3.txt", dropbox.Move(root["/a2.txt"], "a3.txt").Referer);

            // copied holds the moved docs folder, and a3.txt keeps the original a.txt content
            // through a copy and then a move.
            Assert.Equal(new[] { "a.txt", "a3.txt", "copied", "moved" }, Names(dropbox.GetList("dropbox")));
            Assert.Equal("docs/b.txt", Download(dropbox, "dropbox/copied/b.txt"));
            Assert.Equal("a.txt", Download(dropbox, "dropbox/a3.txt"));
        }

        [Fact]
        public void ShareLinks()
        {
            var dropbox = Open("share", "a.txt");
            DropboxItem item = dropbox.Folders["Dropbox"].Items["/a.txt"];
            // Share links and media URLs are checked only by prefix. The share host differs from
            // the media host.
            Assert.StartsWith("https://db.tt/", item.GetShare().Link);
            Assert.StartsWith("https://db.tt/", dropbox.GetShare("dropbox/a.txt").Link);
            Assert.StartsWith("https://dl.dropboxusercontent.com/", dropbox.Media(DropboxRootType.Dropbox, "a.txt").Url);

            // A copy reference taken from a.txt lets CopyFile create from-ref.txt in the root
            // (empty folder path) with the same content.
            string copyRef = dropbox.CopyRef(DropboxRootType.Dropbox, "a.txt").CopyRef;
            dropbox.CopyFile(DropboxRootType.Dropbox, "", "from-ref.txt", copyRef);
            Assert.Equal("a.txt", Download(dropbox, "dropbox/from-ref.txt"));
        }

        [Fact]
        public void SearchByName()
        {
            var dropbox = Open("search", "report.txt", "docs/old report.doc", "docs/notes.txt");
            // The query matches a part of a name anywhere below the given folder, including a name
            // with spaces. The paths are sorted before comparing, so the result order is not
            // checked.
            var found = dropbox.Search(DropboxRootType.Dropbox, "", "report");
            Assert.Equal(new[] { "/docs/old report.doc", "/report.txt" }, found.Select(m => m.Path).OrderBy(p => p).ToArray());
            Assert.Single(dropbox.Search(DropboxRootType.Dropbox, "docs", "notes"));
        }

        [Fact]
        public void RevisionsAndRestore()
        {
            var dropbox = Open("revisions", "a.txt");
            dropbox.Edit("dropbox/a.txt", Text("second"));
            // The seeded upload plus one Edit give two revisions. The asserts below show
            // revisions[0] is the newer "second" content and revisions[1] the seeded one.
            var revisions = dropbox.GetRevisions(DropboxRootType.Dropbox, "a.txt");
            Assert.Equal(2, revisions.Count);
            // Restore returns metadata for the same path and brings back the seeded text, yet the
            // newer revision can still be fetched by its rev through GetFile.
            MetaData restored = dropbox.Restore(DropboxRootType.Dropbox, "a.txt", revisions[1].Rev);
            Assert.Equal("/a.txt", restored.Path);
            Assert.Equal("a.txt", Download(dropbox, "dropbox/a.txt"));

            var stream = new MemoryStream();
            dropbox.GetFile(DropboxRootType.Dropbox, "a.txt", stream, revisions[0].Rev);
            Assert.Equal("second", Encoding.UTF8.GetString(stream.ToArray()));
        }

        [Fact]
        public void Thumbnail()
        {
            var dropbox = Open("thumbnail");
            using (var bitmap = new Bitmap(200, 100))
            using (var png = new MemoryStream())
            {
                bitmap.Save(png, ImageFormat.Png);
                // Position is reset after saving so the upload reads the PNG from its first byte.
                png.Position = 0;
                dropbox.UploadTo("dropbox/picture.png", png);
            }
            // Asking for 32x32 on a 200x100 picture gives 32x16: the longer side is fitted to 32
            // and the aspect ratio is kept.
            Image thumbnail = dropbox.Thumbnails(DropboxRootType.Dropbox, "picture.png", null, true, ThumbnailFormat.Png, ThumbnailSize.S32x32);
            Assert.Equal(new Size(32, 16), thumbnail.Size);
            Assert.Equal(ImageFormat.Png, thumbnail.RawFormat);
        }

        [Fact]
        public void ChunkedUpload()
        {
            var dropbox = Open("chunks");
            // The first call passes no upload id or offset, and the second passes both back.
            // Offset counts the bytes so far: the 12 bytes of "first part, " plus the 11 of
            // "second part" give 23.
            ChunkUploadResult first = dropbox.ChunkedUpload(Text("first part, "));
            ChunkUploadResult second = dropbox.ChunkedUpload(Text("second part"), first.UploadId, first.Offset);
            Assert.Equal(first.UploadId, second.UploadId);
            Assert.Equal(23, second.Offset);
            // The commit gets an empty stream and only the upload id. A file size of 23 shows its
            // content came from the chunks.
            MetaData md = dropbox.CommitedChunkUpload(DropboxRootType.Dropbox, "big.txt", new MemoryStream(), uploadId: second.UploadId);
            Assert.Equal(23, md.Bytes);
            Assert.Equal("first part, second part", Download(dropbox, "dropbox/big.txt"));
        }

        [Fact]
        public void PostItemChanges()
        {
            var dropbox = Open("post", "keep.txt", "change.txt", "drop.txt");
            DropboxItemCollection root = dropbox.Folders["Dropbox"].Items;
            var content = Text("inserted");
            // Insert, new folder, content replacement and deletion are all staged in the
            // collection and sent together by Post.
            DropboxItem inserted = root.InsertFile("new.txt", content);
            root.CreateDir("newdir");
            root.UpdateItem("/change.txt").ContentStream = Text("changed");
            root.DeleteItem("/drop.txt");
            root.Post();

            Assert.Equal(new[] { "change.txt", "keep.txt", "new.txt", "newdir" }, Names(dropbox.GetList("dropbox")));
            Assert.Equal("inserted", Download(dropbox, "dropbox/new.txt"));
            Assert.Equal("changed", Download(dropbox, "dropbox/change.txt"));
            // After Post the inserted item still holds the caller's stream, and it is still
            // readable.
            Assert.Same(content, inserted.ContentStream);
            Assert.True(content.CanRead);
        }

        [Fact]
        public void FillTreeView()
        {
            var dropbox = Open("tree", "a.txt", "docs/b.txt", "docs/deep/c.txt");
            var tree = new TreeView { ImageList = new ImageList() };
            // The top-level nodes are the root's items. Folders get image index 0 and files 1,
            // nested folders become child nodes, and each node's Tag holds its DropboxItem.
            WinFormsBase.FillTreeView(tree, dropbox.Folders);

            Assert.Equal(new[] { "a.txt", "docs" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
            TreeNode docs = tree.Nodes[1];
            Assert.Equal(0, docs.ImageIndex);
            Assert.Equal(1, tree.Nodes[0].ImageIndex);
            Assert.Equal(new[] { "b.txt", "deep" }, docs.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
            Assert.Equal("c.txt", docs.Nodes[1].Nodes[0].Text);
            Assert.Equal("dropbox/docs/deep/c.txt", ((DropboxItem)docs.Nodes[1].Nodes[0].Tag).FullPath);
        }

        [Fact]
        public void MissingPath()
        {
            var dropbox = Open("missing", "a.txt");
            // Downloading a missing path raises OAuthException with HTTP 404 and the status name.
            // Indexing a collection by a missing path raises ItemNotFoundException instead.
            var error = Assert.Throws<OAuthException>(() => dropbox.DownloadFrom("dropbox/nowhere.txt", new MemoryStream()));
            Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
            Assert.Equal("NotFound", error.Status);
            Assert.Throws<ItemNotFoundException>(() => dropbox.Folders["Dropbox"].Items["/nowhere.txt"]);
        }
    }
}
