namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// The answer of /{user-id}/likes/{page-id}: the page when the user likes it, else empty.
	/// </summary>
	public class PageBelongResultCollection : FacebookCollectionBase<UserActivity>
	{
	}
}
