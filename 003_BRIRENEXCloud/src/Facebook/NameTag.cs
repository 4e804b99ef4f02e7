/*
 * Keeps name tags as list entries that are marked as inserted or deleted. Posting a tag applies
 * that change to its owning NameTagCollection, and updates are refused.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Facebook
{
    [DataContract]
    [System.Serializable]
    public class NameTag : FacebookItemBase, ISynchronizableItem
    {
        [DataMember(Name = "id")]
        public override string Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "offset")]
        public string Offset { get; set; }

        [DataMember(Name = "length")]
        public string Length { get; set; }

        public void Post()
        {
            // Parent must be the owning NameTagCollection for the insert and delete cases, or the
            // cast throws InvalidCastException; a value outside the listed states throws
            // ArgumentOutOfRangeException.
            switch (ItemState)
            {
                case ItemState.UpdatedInClient:
                    throw new NotSupportedException();
                case ItemState.InsertedInClient:
                    ((NameTagCollection)Parent).InsertItem(this);
                    break;
                case ItemState.DeletedInClient:
                    ((NameTagCollection)Parent).DeleteItem(this);
                    break;
                case ItemState.None:
                case ItemState.UpdatedInServer:
                case ItemState.InsertedInServer:
                case ItemState.DeletedInServer:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public ItemState ItemState { get; set; }
        public void Delete()
        {
            ItemState = ItemState.DeletedInClient;
        }
    }

    public class NameTagCollection : FacebookSynchronizableCollectionBase<NameTag>
    {
        /// <summary>
        /// Name tags have no call of their own: the tag is kept in the list.
        /// </summary>
        public NameTag InsertItem(NameTag item)
        {
            // An item already in the list is not added again; new items go to the front.
            if (IndexOf(item) == -1)
            {
                Insert(0, item);
            }
            return item;
        }

        public NameTag DeleteItem(NameTag item)
        {
            Remove(item);
            return item;
        }

        /// <summary>
        /// Only marks the item as deleted, so it stays in the list until Post runs, whereas
        /// DeleteItem(NameTag) removes the item at once.
        /// </summary>
        public NameTag DeleteItem(int index)
        {
            this[index].Delete();
            return this[index];
        }
    }

}
