namespace BRIRENEX.Cloud.Facebook
{
	public class NoteCollection : FacebookSynchronizableCollectionBase<Note>
	{
		/// <summary>
		/// Creates the note on the service and stores the new id; the item is placed at the front
		/// if it was not already in the list.
		/// </summary>
		public Note InsertItem(Note item)
		{
			item.Id = Facebook.UserCreateNote(item.ParentId, item.Subject, item.Message);
			if (IndexOf(item) == -1)
			{
				Insert(0, item);
			}
			return item;
		}

		/// <summary>
		/// Deletes the note on the service, then drops it from the list.
		/// </summary>
		public Note DeleteItem(Note item)
		{
			Facebook.DeleteNote(item.Id);
			Remove(item);
			return item;
		}
	}
}
