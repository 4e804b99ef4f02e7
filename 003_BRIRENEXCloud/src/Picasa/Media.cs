/*
 * Media group of a photo: the thumbnail list and the keywords as one PropertyValue. Images stays
 * null when no thumbnail key is present.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace BRIRENEX.Cloud.Picasa
{
	[Serializable]
	[DataContract]
	public class Media
	{
		[DataMember(Name = "media$thumbnail")]
		public List<Thumbnail> Images
		{
			get;
			set;
		}
		[DataMember(Name = "media$keywords")]
		public PropertyValue Tags
		{
			get;
			set;
		}
	}
}
