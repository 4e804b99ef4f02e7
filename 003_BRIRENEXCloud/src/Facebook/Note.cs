/*
 * Data-contract model of a note that supports client-side synchronization. Delete marks the note,
 * and Post then sends a pending insert or delete through the parent NoteCollection.
 */
using System;
using System.Runtime.Serialization;

using BRIRENEX.Common;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Facebook
{
	[Serializable]
	
	[DataContract]
	public class Note: CommentableLikableItemBase,ISynchronizableItem

	{
		[DataMember(Name="id")]
		public override string Id { get; set; }
		[DataMember(Name="from")]
		public ProfileBase From { get; set; }
		[DataMember(Name="subject")]
		public string Subject { get; set; }
		[DataMember(Name="message")]
		public string Message { get; set; }
		/// <summary>
		/// CreatedTime and UpdatedTime parse their string fields on each read, and their setters
		/// discard assigned values.
		/// </summary>
		public DateTime CreatedTime { get{return Utility.Iso8601ToDateTime(this.CreatedTimeString);}
		                              set{}}
		[DataMember(Name="created_time")]
		public string CreatedTimeString { get; set; }
		public DateTime UpdatedTime { get{return Utility.Iso8601ToDateTime(this.UpdatedTimeString);}
		                              set{}}
		[DataMember(Name="updated_time")]
		public string UpdatedTimeString { get; set; }
		[DataMember(Name="icon")]
		public string Icon { get; set; }

		/// <summary>
		/// Post acts on ItemState and casts Parent to NoteCollection. A note whose parent is not a
		/// NoteCollection throws when inserting or deleting.
		/// </summary>
		public void Post()
		{
			switch (ItemState)
			{
				// Edits made on the client are not supported for posting and raise
				// NotSupportedException.
				case ItemState.UpdatedInClient:
					throw new NotSupportedException();
				case ItemState.InsertedInClient:
					((NoteCollection)Parent).InsertItem(this);
					break;
				case ItemState.DeletedInClient:
					((NoteCollection)Parent).DeleteItem(this);
					break;
				// None and the server-side states are left untouched.
				case ItemState.None:
				case ItemState.UpdatedInServer:
				case ItemState.InsertedInServer:
				case ItemState.DeletedInServer:
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
		/// <summary>
		/// ItemState has no DataMember, so a deserialized note starts as None.
		/// </summary>
		public ItemState ItemState{ get;set;}
		/// <summary>
		/// Delete only flags the note. Post must be called afterwards to remove it through the
		/// collection.
		/// </summary>
		public void Delete()
		{
			ItemState =ItemState.DeletedInClient;
		}
	}

}
