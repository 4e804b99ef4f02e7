/*
 * Internal ICloudComponent that also exposes its GoogleDrive instance.
 */
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.GoogleDrive {
	internal interface IGoogleDriveComponent : ICloudComponent {
		GoogleDrive GoogleDrive { get; }
	}
}
