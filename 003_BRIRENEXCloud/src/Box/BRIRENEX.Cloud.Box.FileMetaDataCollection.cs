/*
 * Typed collection of FileMetaData records, as read by BoxItemCollection.LoadFromMetaData.
 */
using System.Diagnostics.CodeAnalysis;
namespace BRIRENEX.Cloud.Box
{
    public class FileMetaDataCollection : BoxCollectionBase<FileMetaData>
    {
    }
}
