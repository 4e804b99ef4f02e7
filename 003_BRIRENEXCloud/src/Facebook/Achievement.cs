using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// An achievement of the user in a game (an item of /{user-id}/achievements).
	/// </summary>
	[Serializable, DataContract]
	public class Achievement : FacebookItemBase
	{
	}
}
