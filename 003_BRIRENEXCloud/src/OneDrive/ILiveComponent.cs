/*
 * Cloud component contract that also exposes its OneDrive instance.
 */
using BRIRENEX.Cloud;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.OneDrive {
	public interface ILiveComponent : ICloudComponent {
		OneDrive OneDrive { get; }
	}
}
