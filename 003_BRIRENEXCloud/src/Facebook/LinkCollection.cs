namespace BRIRENEX.Cloud.Facebook
{
	public class LinkCollection : FacebookSynchronizableCollectionBase<Link>
	{
		/// <summary>
		/// Shares the link on the owner's feed and stores the new id; the item is placed at the front
		/// if it was not already in the list.
		/// </summary>
		public Link InsertItem(Link item)
		{
			item.Id = Facebook.UserCreateLink(item.ParentId, item.LinkUrl, item.Message);
			if (IndexOf(item) == -1)
			{
				Insert(0, item);
			}
			return item;
		}

		/// <summary>
		/// Deletes the link on the service, then drops it from the list.
		/// </summary>
		public Link DeleteItem(Link item)
		{
			Facebook.DeleteLink(item.Id);
			Remove(item);
			return item;
		}
	}
}
