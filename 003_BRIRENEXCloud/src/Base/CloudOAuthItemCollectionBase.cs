/*
 * Abstract collection base for items derived from CloudStorageItemBase; it adds nothing to
 * CloudStorageItemCollectionBase.
 */
namespace BRIRENEX.Cloud.Base
{
public abstract class CloudOAuthItemCollectionBase<TItemType> : CloudStorageItemCollectionBase<TItemType>
    where TItemType : CloudStorageItemBase
{
}
}
