/*
 * Exposes a GoogleContacts instance and a settable, untyped Parent object.
 */
using BRIRENEX.Cloud;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.GoogleContacts;

namespace BRIRENEX.Cloud.GoogleContacts {
	public interface IGoogleContactsComponent {
		GoogleContacts GoogleContacts { get; }
		object Parent { get; set; }
	}
}
