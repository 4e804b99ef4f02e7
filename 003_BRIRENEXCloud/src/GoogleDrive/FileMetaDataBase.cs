/*
 * The part of a Drive file resource that names it and its folders: the id and the parent folders.
 * CopyFile sends it as the copy's metadata; FileMetaData adds the rest of the resource.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.GoogleDrive
{
    [Serializable]
    [DataContract]
    [KnownType(typeof(FileMetaData))]
    public class FileMetaDataBase : GoogleItemBase
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "parents")]
        public FileParentCollection FileParents { get; set; }
    }
}
