namespace BRIRENEX.Cloud.MyCloudData.Blobs
{
    /// <summary>
    /// The value of a binary field: where its data lies (table, entity and field) and whether it holds any.
    /// Read and write the data with MyCloudData.GetBlob and SaveBlob.
    /// </summary>
    public class MyCloudDataBlob
    {
        public MyCloudDataBlob(int tableId, long entityId, string fieldName, bool hasData)
        {
            TableId = tableId;
            EntityId = entityId;
            FieldName = fieldName;
            HasData = hasData;
        }

        public int TableId { get; private set; }

        public long EntityId { get; private set; }

        public string FieldName { get; private set; }

        public bool HasData { get; private set; }
    }
}
