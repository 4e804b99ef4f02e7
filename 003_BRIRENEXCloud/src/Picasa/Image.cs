/*
 * Holds a single image URL read from the "url" key.
 */
using System;
using System.Runtime.Serialization;
namespace BRIRENEX.Cloud.Picasa
{
	[Serializable]
	[DataContract]
	public class Image
	{
		[DataMember(Name = "url")]
		public string Url
		{
			get;
			set;
		}
	}
}
