/*
 * Plain record of a WebDAV lock. DavItem.Lock fills in the type, scope, timeout header text,
 * server token and root path, and DavItem.UnLock clears it.
 */
using System.Xml.Serialization;
using BRIRENEX.Cloud.Exceptions;

namespace BRIRENEX.Cloud.Dav
{
    public class LockInfo
    {
        public OwnerType OwnerType { get; set; }
        public LockType LockType { get; set; }
        public LockScope LockScope { get; set; }
        public LockDepth LockDepth { get; set; }
        public string TimeOut { get; set; }
        public string Token { get; set; }
        public string Owner { get; set; }
        public string Root { get; set; }
    }
}
