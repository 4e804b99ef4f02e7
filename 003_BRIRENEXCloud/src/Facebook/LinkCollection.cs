namespace BRIRENEX.Cloud.Facebook
{
	public class LinkCollection : FacebookSynchronizableCollectionBase<Link>
	{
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
