using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    /// <summary>
    /// Data-contract list of GroupBase items, with all behaviour from its base.
    /// </summary>
    [CollectionDataContract]

    public class GroupBaseNormalCollection : LinkedinCollectionBase<GroupBase>
    {
    }
}
