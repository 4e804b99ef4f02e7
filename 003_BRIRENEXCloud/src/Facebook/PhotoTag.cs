using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// A person tagged in a photo: their id, the tag's text and where it sits (percent of the
	/// photo's width and height).
	/// </summary>
	[Serializable, DataContract]
	public class PhotoTag : FacebookItemBase
	{
		[DataMember(Name = "name")]
		public string Name { get; set; }
		[DataMember(Name = "x")]
		public double X { get; set; }
		[DataMember(Name = "y")]
		public double Y { get; set; }
	}

	public class PhotoTagCollection : FacebookCollectionBase<PhotoTag>
	{
	}
}
