/*
 * The files of a Drive file list (the "items" of drive#fileList).
 */
namespace BRIRENEX.Cloud.GoogleDrive
{
    public class FilesMetaDataCollection : GoogleCollectionBase<FileMetaData>
    {
    }
}
