/*
 * Facebook collection of PageTabChildren items, relying wholly on FacebookCollectionBase.
 */
namespace BRIRENEX.Cloud.Facebook
{
	public class PageTabChildrenCollection : FacebookCollectionBase<PageTabChildren>
	{
	}
}
