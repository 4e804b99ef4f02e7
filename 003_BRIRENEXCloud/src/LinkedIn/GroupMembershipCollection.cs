namespace BRIRENEX.Cloud.LinkedIn
{
    /// <summary>
    /// Plain list of GroupMembership items, with all behaviour from its base.
    /// </summary>
    public class GroupMembershipCollection : LinkedinCollectionBase<GroupMembership>
    {
    }
}
