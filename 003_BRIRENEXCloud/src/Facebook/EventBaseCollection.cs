/*
 * Facebook collection of EventBase items, adding nothing to FacebookCollectionBase.
 */
namespace BRIRENEX.Cloud.Facebook
{
	public class EventBaseCollection : FacebookCollectionBase<EventBase>
	{
	}
}
