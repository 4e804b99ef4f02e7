/*
 * Twitter enums; StatusType and DirectMessageResultType carry EnumMember strings for DataContract
 * serialization, e.g. Mentions is written as mentions_timeline.
 */
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Twitter {
	public enum MediaTypes {
		Photo,
		Video
	}

	public enum MediaResizeType {
		Fit,
		Crop
	}

	public enum FriendsResultType {
		Followers,
		Friends
	}

	[DataContract]
	public enum StatusType {
		[EnumMember(Value = "home_timeline")]
		Home,
		[EnumMember(Value = "mentions_timeline")]
		Mentions,
		[EnumMember(Value = "user_timeline")]
		User,
		[EnumMember(Value = "retweets_of_me")]
		RetweetsOfMe
	}

	[DataContract]
	public enum DirectMessageResultType {
		[EnumMember(Value = "inbox")]
		Inbox,
		[EnumMember(Value = "sent")]
		Sent

	}

	/// <summary>
	/// Point is the only member, with value 0.
	/// </summary>
	public enum CoordinateType {
		Point
	}
}
