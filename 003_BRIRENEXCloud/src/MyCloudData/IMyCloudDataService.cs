/*
 * Service contract covering tables, their field metadata, entity rows, blobs, shares and the
 * current user; tables are addressed by int ids and entities by long ids.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace BRIRENEX.Cloud.MyCloudData
{
    public interface IMyCloudDataService
    {
		Tables.MyCloudDataTableCollection GetTables();
		Tables.MyCloudDataTable CreateTable(string tableName);
		void DeleteTable(int tableId);
		void UpdateTable(Tables.MyCloudDataTable table);
		void TruncateTable(int tableId);

		MetaData.MyCloudDataTableMetaData GetTableMetaData(int tableId);
		void AddMetaDataField(MetaData.MyCloudDataFieldMetaData fieldToAdd);
		void DeleteMetaDataField(int tableId, string fieldName);
		void UpdateMetaDataField(MetaData.MyCloudDataFieldMetaData metaData);

		/// <summary>
		/// Query returns a result object, while GetQueryCount takes the same query type and returns
		/// only an int.
		/// </summary>
		Entities.MyCloudDataEntityQueryResult Query(Entities.MyCloudDataEntityQuery query);
		long AddEntity(Entities.MyCloudDataEntity entity);
		void DeleteEntities(int tableId, IEnumerable<long> entityIds);
		void UpdateEntity(Entities.MyCloudDataEntity entity);
		/// <summary>
		/// Applies one name-to-value dictionary to each listed entity id; UpdateAllEntities takes
		/// the same dictionary without an id list.
		/// </summary>
		void UpdateMultipleEntities(int tableId, IEnumerable<long> entityIds, IDictionary<string, object> fieldsToUpdate);
		void UpdateAllEntities(int tableId, IDictionary<string, object> fieldsToUpdate);

		/// <summary>
		/// Blobs are read and written as Streams, keyed by table id, entity id and blob field name.
		/// </summary>
		Stream GetBlob(int tableId, long entityId, string blobFieldName);
		void SaveBlob(int tableId, long entityId, string blobFieldName, Stream fileStream);

		void SaveShare(int tableId, Shares.MyCloudDataTableShare share);
		IEnumerable<Shares.MyCloudDataTableShare> GetTableShares(int tableId);

		Users.MyCloudDataUser GetCurrentUser();

		int GetQueryCount(Entities.MyCloudDataEntityQuery query);
	}
}
