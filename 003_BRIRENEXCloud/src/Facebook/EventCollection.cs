namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// The events of a user or a page (/{id}/events).
	/// </summary>
	public class EventCollection : FacebookCollectionBase<EventBase>
	{
	}
}
