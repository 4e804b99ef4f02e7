/*
 * Friend entry that adds no members to UserBase, so it deserializes exactly as UserBase does.
 */
namespace BRIRENEX.Cloud.OneDrive
{
	public class FriendObject : UserBase
	{
	}
}
