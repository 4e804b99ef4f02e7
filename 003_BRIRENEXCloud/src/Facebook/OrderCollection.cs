/*
 * Facebook collection of Order items, with no members of its own.
 */
namespace BRIRENEX.Cloud.Facebook
{
	public class OrderCollection : FacebookCollectionBase<Order>
	{
	}
}
