/*
 * Data-contract model for one entry of a photo's images list (its source URL, height and width),
 * plus the collection type that Photo.Images uses.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Facebook
{
    [Serializable]
    [DataContract]
    public class PhotoImage : FacebookItemBase
    {
        [DataMember(Name = "source")]
        public string Source { set; get; }
        [DataMember(Name = "height")]
        public long Height { set; get; }
        [DataMember(Name = "width")]
        public long Width { set; get; }
    }

    public class PhotoImageCollection : FacebookCollectionBase<PhotoImage>
    {
    }
}
