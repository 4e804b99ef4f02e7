/*
 * Represents one comment on a group post and records its pending change in ItemState, so changes
 * are staged locally and sent only when Post is called. Post routes the comment by its state to
 * its parent CommentCollection, which calls the service and then sets a server state. PostId
 * climbs two levels of parents, so the comment must sit in a CommentCollection whose parent is a
 * LinkedInPost.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.LinkedIn
{
    [DataContract]
    [Serializable]
    public class Comment : LinkedinItemBase, ISynchronizableItem
    {
        /// <summary>
        /// Only stages the deletion; the comment stays in its list and nothing reaches the service
        /// until Post runs.
        /// </summary>
        public void Delete()
        {
            ItemState = BRIRENEX.Cloud.Base.ItemState.DeletedInClient;
        }
        public void Post()
        {
            switch (ItemState)
            {
                case BRIRENEX.Cloud.Base.ItemState.UpdatedInClient:
                    {
                        // No update call exists here, so a comment marked as edited cannot be
                        // posted.
                        throw new NotSupportedException();
                    }
                case BRIRENEX.Cloud.Base.ItemState.InsertedInClient:
                    {
                        ((CommentCollection)Parent).InsertItem(this);
                        break;
                    }
                case BRIRENEX.Cloud.Base.ItemState.DeletedInClient:
                    {
                        ((CommentCollection)Parent).DeleteItem(this);
                        break;
                    }
                // States already in step with the server need no call, so Post does nothing for
                // them.
                case BRIRENEX.Cloud.Base.ItemState.None:
                case BRIRENEX.Cloud.Base.ItemState.UpdatedInServer:
                case BRIRENEX.Cloud.Base.ItemState.InsertedInServer:
                case BRIRENEX.Cloud.Base.ItemState.DeletedInServer:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public ItemState ItemState { get; set; }

        [DataMember(Name = "id", IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "text", IsRequired = false)]
        public string Text { get; set; }

        [DataMember(Name = "creator", IsRequired = false)]
        public PersonBase Creator { get; set; }

        [DataMember(Name = "creationTimestamp", IsRequired = false)]
        public string CreationTimeStamp { get; set; }

        [DataMember(Name = "relationToViewer", IsRequired = false)]
        public AvailableActions RelationToViewer { get; set; }


        public string PostId
        {
            get
            {
                return ((LinkedInPost)((ICloudComponent)Parent).Parent).Id;
            }
        }
        /// <summary>
        /// Links the viewer relation back to this comment when the reply included one.
        /// </summary>
        protected override void Init()
        {
            if (RelationToViewer != null)
            {
                RelationToViewer.Parent = this;
            }
        }
    }
}
