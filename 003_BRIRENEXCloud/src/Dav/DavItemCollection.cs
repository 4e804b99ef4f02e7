/*
 * Abstract typed collection of WebDAV items. It adds only constructors to
 * CloudStorageItemCollectionBase, passing the optional parent object straight through to the base
 * class.
 */
using System.Web;
using System.Xml.Serialization;

using BRIRENEX.Cloud.Base;
using BRIRENEX.vFormats;
using BRIRENEX.Cloud.Exceptions;

namespace BRIRENEX.Cloud.Dav
{
    public abstract class DavItemCollection<TItemType, TFormatType> : CloudStorageItemCollectionBase<TItemType>
        where TItemType : DavItem<TFormatType, TItemType>
        where TFormatType : vFormat
    {
        protected DavItemCollection(object parent)
            : base(parent)
        {
        }
        protected DavItemCollection()
            : base()
        {
        }



    }





}
