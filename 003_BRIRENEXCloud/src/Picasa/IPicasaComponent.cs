/*
 * Exposes a Picasa instance and a settable, untyped Parent object.
 */
using BRIRENEX.Cloud;
using BRIRENEX.Cloud.Base;
using BRIRENEX.Cloud.Picasa;

namespace BRIRENEX.Cloud.Picasa {
	public interface IPicasaComponent {
		Picasa Picasa { get; }
		object Parent { get; set;}
	}
}
