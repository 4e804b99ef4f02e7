/*
 * Names a MetaData collection type that adds nothing to DropboxCollectionBase.
 */
namespace BRIRENEX.Cloud.Dropbox
{
    public class DropboxOriginalItemCollection : DropboxCollectionBase<MetaData>
    {
        #region Methods

        public DropboxOriginalItemCollection()
            : base()
        {
        }

        #endregion Methods
    }
}
