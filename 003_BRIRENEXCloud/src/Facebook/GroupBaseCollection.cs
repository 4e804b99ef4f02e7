/*
 * Facebook collection of GroupBase items, with no members of its own.
 */
namespace BRIRENEX.Cloud.Facebook
{
	public class GroupBaseCollection : FacebookCollectionBase<GroupBase>
	{
	}
}
