namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// The payment transactions of a user (/{user-id}/payment_transactions), read as orders.
	/// </summary>
	public class PaymentCollection : FacebookCollectionBase<Order>
	{
	}
}
