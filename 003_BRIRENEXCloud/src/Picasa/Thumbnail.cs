/*
 * Holds one thumbnail URL read from the "url" key inside Media.Images.
 */
using System;
using System.Runtime.Serialization;
namespace BRIRENEX.Cloud.Picasa
{
	[Serializable]
	[DataContract]
	public class Thumbnail
	{
		[DataMember(Name = "url")]
		public string Url
		{
			get;
			set;
		}
	}
}
