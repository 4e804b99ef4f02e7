using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// A check-in at a page (an item of /{page-id}/checkins).
	/// </summary>
	[Serializable, DataContract]
	public class Checkin : FacebookItemBase
	{
	}

	public class CheckinCollection : FacebookCollectionBase<Checkin>
	{
	}
}
