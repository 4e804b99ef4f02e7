using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    /// <summary>
    /// Data-contract list of Group items, with all behaviour from its base.
    /// </summary>
    [CollectionDataContract]
    public class GroupCollection : LinkedinCollectionBase<Group>
    {
    }
}
