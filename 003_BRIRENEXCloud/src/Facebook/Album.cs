using System;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// A photo album; Post() creates or deletes it through the AlbumCollection it belongs to.
	/// </summary>
	[Serializable, DataContract]
	public class Album : CommentableLikableItemBase, ISynchronizableItem
	{
		[DataMember(Name = "name")]
		public string Name { get; set; }
		[DataMember(Name = "description")]
		public string Description { get; set; }

		/// <summary>
		/// Who may see the album, sent when it is created.
		/// </summary>
		public PrivacyParameters Privacy { get; set; }

		public ItemState ItemState { get; set; }

		public void Post()
		{
			switch (ItemState)
			{
				case ItemState.UpdatedInClient:
					throw new NotSupportedException();
				case ItemState.InsertedInClient:
					((AlbumCollection)Parent).InsertItem(this);
					break;
				case ItemState.DeletedInClient:
					((AlbumCollection)Parent).DeleteItem(this);
					break;
			}
		}

		public void Delete()
		{
			ItemState = ItemState.DeletedInClient;
		}
	}
}
