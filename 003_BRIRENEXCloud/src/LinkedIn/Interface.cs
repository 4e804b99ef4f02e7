/*
 * LinkedIn component contract, plus a parameterless delegate that returns an object.
 */
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.LinkedIn {
	public interface ILinkedinComponent : ICloudComponent {
		LinkedIn LinkedIn { get; }
	}

	public delegate object MoreDelegate();
}
