/*
 * Holds the comments of a post and applies their staged changes through the service while keeping
 * the local list in step. The string and index overloads only stage a change; Comment.Post then
 * calls the Comment overloads, which contact the service.
 */
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.LinkedIn
{
    [CollectionDataContract]
    public class CommentCollection : LinkedInCursroredCollection<Comment>
    {
        public Comment InsertItem(Comment item)
        {
            int indexItem = this.IndexOf(item);
            LinkedIn.AddComment(item.PostId, item.Text);
            // A comment already in the list is not added twice; a new one goes to the front.
            if (indexItem == -1)
            {
                this.Insert(0, item);
            }
            item.ItemState = ItemState.InsertedInServer;
            return item;
        }
        public Comment DeleteItem(Comment item)
        {
            int indexItem = this.IndexOf(item);
            LinkedIn.DeleteComment(item.Id);
            if (indexItem != -1)
            {
                this.RemoveAt(indexItem);
            }
            // Marked as deleted on the server even when it was not found in the list.
            item.ItemState = ItemState.DeletedInServer;
            return item;
        }

        public Comment InsertItem(string comment)
        {

            // The base Insert(0) hands back the Comment that this method fills in and stages as an
            // insertion.
            Comment comment1 = Insert(0);
            comment1.Text = comment;
            comment1.ItemState = ItemState.InsertedInClient;
            comment1.Parent = this;
            return comment1;
        }

        public  Comment DeleteItem(int index)
        {
            // Only stages the deletion; calling Post on the returned comment carries it out.
            this[index].Delete();
            return this[index];
        }
        }
}
