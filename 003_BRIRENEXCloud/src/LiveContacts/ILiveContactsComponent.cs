/*
 * Exposes a LiveContacts instance and a settable, untyped Parent object.
 */
using BRIRENEX.Cloud;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.LiveContacts{
	public interface ILiveContactsComponent {
		LiveContacts LiveContacts { get; }
		object Parent { get; set;}
	}
}
