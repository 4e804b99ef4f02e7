/*
 * Company types whose EnumMember values give the strings DataContract serialization writes, e.g.
 * NeoProfit is written as non-profit and GovernmentAgency as government.
 */
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.LinkedIn {
	[DataContract]
	public enum CompanyType {
		[EnumMember(Value = "public")]
		PublicCompany,
		[EnumMember(Value = "educational")]
		Educational,
		[EnumMember(Value = "self-employed")]
		SelfEmployed,
		[EnumMember(Value = "government")]
		GovernmentAgency,
		[EnumMember(Value = "non-profit")]
		NeoProfit,
		[EnumMember(Value = "self-owned")]
		SelfOwned,
		[EnumMember(Value = "privately-held")]
		PrivatelyHeld,
		[EnumMember(Value = "partnership")]
		Partnership
	}
}
