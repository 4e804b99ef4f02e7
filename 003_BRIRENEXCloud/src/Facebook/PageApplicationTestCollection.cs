namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// The answer of /{page-id}/tabs/{app-id}: the app's tab, or empty when the app is not installed.
	/// </summary>
	public class PageApplicationTestCollection : FacebookCollectionBase<PageTab>
	{
	}
}
