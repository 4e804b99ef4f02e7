using System.Collections.ObjectModel;
using System.Linq;

namespace BRIRENEX.Cloud.MyCloudData.MetaData
{
    /// <summary>
    /// Entity that Represents the Entity Collection of MyCloudData Entites for MetaData.
    /// </summary>

    public class MyCloudDataFieldMetaDataCollection : Collection<MyCloudDataFieldMetaData>
    {
        #region .ctor
        /// <summary>
        /// Constructor, keeps the potencial update parent table id.
        /// </summary>
        /// <param name="tableId">the table id in the update is possible.</param>
        internal MyCloudDataFieldMetaDataCollection(int tableId)
        {
            this.TableId = tableId;
        }
        #endregion
        #region Properties
        /// <summary>
        /// The Table Id to which it's bound to.
        /// </summary>
        public int TableId { get; private set; }

        #endregion
        #region Methods
        /// <summary>
        /// Receives a field name and returns the MyCloudDataFieldMetaData with that name.
        /// </summary>
        /// <param name="fieldName">the field name</param>
        /// <returns>the object</returns>
        public MyCloudDataFieldMetaData GetField(string fieldName)
        {
            return this.FirstOrDefault(reg => string.Equals(reg.FieldName, fieldName, System.StringComparison.OrdinalIgnoreCase));
        }
        /// <summary>
        /// Validates if the list contains the field
        /// </summary>
        /// <param name="fieldName">the field name</param>
        /// <returns>true if the field is in the collection</returns>
        public bool ContainsField(string fieldName)
        {
            return this.Any(field => string.Equals(field.FieldName, fieldName, System.StringComparison.OrdinalIgnoreCase));
        }
        /// <summary>
        /// Adds a new field to the collection
        /// </summary>
        /// <param name="fieldName">field name</param>
        /// <param name="dataType">the data type for the field</param>
        /// <param name="size">the maximum size of the field in characters</param>
        /// <returns>returns the created Field Metadata</returns>
        public MyCloudDataFieldMetaData AddField(string fieldName, FieldValues.MyCloudDataFieldDataType dataType, int? size = null)
        {
            if (ContainsField(fieldName))
            {
                throw new System.ArgumentException(string.Format("there is already a field with the name: {0}", fieldName), "fieldName");
            }

            Add(new MyCloudDataFieldMetaData(TableId, fieldName, dataType, size));

            return GetField(fieldName);

        }
        /// <summary>
        /// Updates or adds a new field, asked when it's an "Upsert"
        /// </summary>
        /// <param name="fieldName">field name</param>
        /// <param name="dataType">the data type for the field</param>
        /// <param name="size">the maximum size of the field in characters</param>
        /// <returns>returns the created Field Metadata</returns>
        public MyCloudDataFieldMetaData AddOrUpdateField(string fieldName, FieldValues.MyCloudDataFieldDataType dataType, int? size = null)
        {
            MyCloudDataFieldMetaData field = GetField(fieldName);
            if (ContainsField(fieldName))
            {
                field.DataType = dataType;
                field.MaxSize = size;
            }
            else
            {
                AddField(fieldName, dataType, size);
            }

            return GetField(fieldName);
        }
        #endregion
    }

}
