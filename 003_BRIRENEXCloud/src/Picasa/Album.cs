/*
 * Album entry whose JSON keys carry prefixes such as "gphoto$" and "media$". Text fields arrive as
 * PropertyValue wrappers, the update time as PropertyDate and the media group as MediaGroup.
 */
using System;
using System.Runtime.Serialization;
namespace BRIRENEX.Cloud.Picasa
{
	[Serializable]
	[DataContract]
	public class Album
	{
		[DataMember(Name = "gphoto$id")]
		public PropertyValue Id
		{
			get;
			set;
		}
		[DataMember(Name = "title")]
		public PropertyValue Title
		{
			get;
			set;
		}
		[DataMember(Name = "summary")]
		public PropertyValue Summary
		{
			get;
			set;
		}
		[DataMember(Name = "updated")]
		public PropertyDate Updated
		{
			get;
			set;
		}
		[DataMember(Name = "media$group")]
		public MediaGroup Media
		{
			get;
			set;
		}
	}
}
