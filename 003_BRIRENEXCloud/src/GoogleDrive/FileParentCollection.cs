/*
 * The parent folders of a Drive file ("parents").
 */
namespace BRIRENEX.Cloud.GoogleDrive
{
    public class FileParentCollection : GoogleCollectionBase<FileParent>
    {
    }
}
