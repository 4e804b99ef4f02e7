using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// A request an app sent to a user (an item of /{user-id}/apprequests).
	/// </summary>
	[Serializable, DataContract]
	public class ApplicationRequest : FacebookItemBase
	{
	}

	public class ApplicationRequestCollection : FacebookCollectionBase<ApplicationRequest>
	{
	}
}
