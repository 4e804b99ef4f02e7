/*
 * LinkedIn enums for connections, e-mail frequency, actions, group membership, IM accounts,
 * updates, phones, posts, proficiency, sharing and language, all numbered from zero.
 */
namespace BRIRENEX.Cloud.LinkedIn {
	public enum ConnectionModifyType {
		Updated,
		New
	}

	public enum EmailFrequency {
		None,
		Daily,
		Weekly
	}

	public enum AvailableActionsType {
		FlagAInApprotiate,
		Delete
	}

	/// <summary>
	/// None = 0 is the default value and is distinct from NonMember = 1.
	/// </summary>
	public enum GroupMembershipState {
		None,
		NonMember,
		AwaitingConfirmation,
		AwaitingParentGroupConfirmation,
		Member,
		Moderator,
		Manager,
		Owner
	}

	public enum IMAccountType {
		Aim,
		GTalk,
		Icq,
		Msn,
		Skype,
		Yahoo
	}

	public enum NetworkUpdateType {
		ApplicationUpdates,
		Company,
		Conenctions,
		Jobs,
		JoinedAGroup,
		ChangedAPicture,
		PeopleFollowUpdates,
		ExtendedProfileUpdate,
		Recommendations,
		ChangedProfile,
		SharedItem,
		ViralUpdate
	}

	public enum PhoneType {
		Home,
		Work,
		Mobile
	}
	
	/// <summary>
	/// Its single member Discussion = 0 is also the enum's default value.
	/// </summary>
	public enum PostCategory {
		Discussion,
	}

	public enum PostFlagType {
		Job,
		Promotion
	}

	public enum PostOrderType {
		Recency,
		Popularity
	}

	public enum PostRole {
		Creator,
		Commenter,
		Follower
	}

	public enum ProficiencyLevel {
		Elementary,
		LimitedWorking,
		ProfessionalWorking,
		FullProfessional,
		NativeOrBilingualm,
		MaybelocalizedIntheFuture,
	}

	public enum ShareVisibility {
		Anyone,
		ConnectionOnly
	}

	public enum SupportedLanguage {
		EnglishAmerican,
		French,
		German,
		Italian,
		Portuguese,
		Spanish,
	}
}
