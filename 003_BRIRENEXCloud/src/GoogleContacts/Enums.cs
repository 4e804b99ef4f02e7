/*
 * Google contact enums for IM, phone, relation and website types, each ending with a Custom
 * member.
 */
namespace BRIRENEX.Cloud.GoogleContacts {
	public enum GIMType {
		GoogleTalk,
		AIM,
		Yahoo,
		Skype,
		GQ,
		MSN,
		ICQ,
		Jabber,
		Custom
	}

	public enum GPhoneType {
		Mobile,		
		Work,
		Home,
		Main,
		Custom
	}

	public enum GRelationType {
		Spouse,
		Child,
		Mother,
		Father,
		Parent,
		Brother,
		Sister,
		Partner,
		Custom
	}

	public enum GWebsiteType {
		Profile,
		Blog,
		HomePage,
		Work,
		Custom
	}
}
