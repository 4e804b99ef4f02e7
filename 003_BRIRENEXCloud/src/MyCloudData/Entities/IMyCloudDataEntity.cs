/*
 * Entity access by field name: typed getting and setting of values, plus retrieval of blob fields.
 */
using BRIRENEX.Cloud.MyCloudData.Blobs;

namespace BRIRENEX.Cloud.MyCloudData.Entities {
	public interface IMyCloudDataEntity {
		MyCloudDataBlob GetBlobField(string name);
		T GetValue<T>(string fieldName);
		void SetValue<T>(string fieldName, T value);
	}
}
