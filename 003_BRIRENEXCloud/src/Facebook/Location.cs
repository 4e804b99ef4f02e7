using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// A location of a user or a store location of a page (an item of /{id}/locations).
	/// </summary>
	[Serializable, DataContract]
	public class Location : FacebookItemBase
	{
		[DataMember(Name = "store_number")]
		public long StoreNumber { get; set; }
	}

	public class LocationCollection : FacebookCollectionBase<Location>
	{
	}
}
