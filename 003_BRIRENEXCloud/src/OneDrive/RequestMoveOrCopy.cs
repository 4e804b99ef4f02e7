/*
 * Maps a single "destination" string and inherits the parent link from LiveItemBase.
 */
using System;
using System.Runtime.Serialization;
namespace BRIRENEX.Cloud.OneDrive
{
	[Serializable]
	[DataContract]
	public class RequestMoveOrCopy : LiveItemBase
	{
		[DataMember(Name = "destination")]
		public string Destination
		{
			get;
			set;
		}
	}
}
