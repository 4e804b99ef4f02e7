/*
 * Contract exposing an Instagram instance and a settable, untyped Parent object.
 */
namespace BRIRENEX.Cloud.Instagram{
	public interface IInstagramComponent {
		Instagram Instagram { get; }
		object Parent { get; set;}
	}
}
