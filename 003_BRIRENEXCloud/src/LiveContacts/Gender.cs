/*
 * NotSpecified = 0 is the default value, ahead of Female and Male.
 */
namespace BRIRENEX.Cloud.LiveContacts {
	public enum Gender {
		NotSpecified,
		Female,
		Male
	}
}
