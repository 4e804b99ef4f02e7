using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// A notification of a user (an item of /{user-id}/notifications).
	/// </summary>
	[Serializable, DataContract]
	public class Notification : FacebookItemBase
	{
	}

	public class NotificationCollection : FacebookCollectionBase<Notification>
	{
	}
}
