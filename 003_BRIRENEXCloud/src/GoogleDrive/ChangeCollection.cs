/*
 * The changes of a Drive change list (the "items" of drive#changeList).
 */
namespace BRIRENEX.Cloud.GoogleDrive
{
    public class ChangeCollection : GoogleCollectionBase<Change>
    {
    }
}
