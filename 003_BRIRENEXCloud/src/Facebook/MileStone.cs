using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// A milestone of a page (an item of /{page-id}/milestones).
	/// </summary>
	[Serializable, DataContract]
	public class MileStone : FacebookItemBase
	{
	}

	public class MileStoneCollection : FacebookCollectionBase<MileStone>
	{
	}
}
