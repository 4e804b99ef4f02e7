using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// The place a post is attached to.
	/// </summary>
	[Serializable, DataContract]
	public class Place : FacebookItemBase
	{
		[DataMember(Name = "name")]
		public string Name { get; set; }
	}
}
