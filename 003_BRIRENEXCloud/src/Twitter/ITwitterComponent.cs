/*
 * Cloud component contract that also exposes its Twitter instance.
 */
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Twitter {
	public interface ITwitterComponent : ICloudComponent {
		Twitter Twitter {get; }
	}
}
