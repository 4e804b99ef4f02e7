/*
 * Facebook collection of Message items, relying wholly on FacebookCollectionBase.
 */
namespace BRIRENEX.Cloud.Facebook
{
	public class MessageCollection : FacebookCollectionBase<Message>
	{
	}
}
