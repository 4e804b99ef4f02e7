/*
 * Minimal Box item record with type, id, ETag, name and sequence id, the form used in path and
 * item lists.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
namespace BRIRENEX.Cloud.Box
{
    [Serializable]
    [DataContract]
    public class MetaDataBase : BoxItembase
    {
        #region Properties
        public BRIRENEX.Cloud.Base.ItemType ItemType
        {
            get
            {
                var ret = BRIRENEX.Cloud.Base.ItemType.File;
                // Parsing ignores case, so "folder" gives Folder. A null or unknown type gives
                // default(ItemType), because Enum.TryParse resets the out value when it fails.
                Enum.TryParse(this.TypeString, true, out ret);
                return ret;
            }
            set
            {
                // For example, Folder is written as "folder".
                this.TypeString = value.ToString().ToLower();
            }
        }

        [DataMember(Name = "type")]
        public string TypeString { get; set; }

        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "etag")]
        public string ETag { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "sequence_id")]
        public string SequenceId { get; set; }

        #endregion
    }
}
