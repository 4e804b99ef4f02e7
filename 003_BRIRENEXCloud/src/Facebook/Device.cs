using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// A device the user has used Facebook on.
	/// </summary>
	[Serializable, DataContract]
	public class Device : FacebookItemBase
	{
		[DataMember(Name = "os")]
		public string Os { get; set; }
		[DataMember(Name = "hardware")]
		public string Hardware { get; set; }
	}

	public class DeviceCollection : FacebookCollectionBase<Device>
	{
	}
}
