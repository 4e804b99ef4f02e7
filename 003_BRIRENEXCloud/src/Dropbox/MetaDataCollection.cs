/*
 * Typed MetaData list used for Contents and DropboxItemCollection.LoadFromMetaData.
 */
namespace BRIRENEX.Cloud.Dropbox
{
    public class MetaDataCollection : DropboxCollectionBase<MetaData>
    {
        #region Methods

        public MetaDataCollection()
            : base()
        {
        }

        #endregion Methods
    }
}
