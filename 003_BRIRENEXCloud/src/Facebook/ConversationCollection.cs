namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// The conversations of a page (/{page-id}/conversations), which have the fields of a Thread.
	/// </summary>
	public class ConversationCollection : FacebookCollectionBase<Thread>
	{
	}
}
