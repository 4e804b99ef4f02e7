using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn
{
    /// <summary>
    /// Data-contract list of GroupBase items, with all behaviour from its base.
    /// </summary>
    [Serializable]
    [CollectionDataContract]
    public class GroupBaseCollection : LinkedinCollectionBase<GroupBase>
    {
       
    }
}
