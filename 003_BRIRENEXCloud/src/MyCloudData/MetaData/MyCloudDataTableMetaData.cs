using System.Collections.Generic;
using System.Linq;
using BRIRENEX.Common.ObjectComparison;
using BRIRENEX.Cloud.MyCloudData.MetaData.MetaDataCache;

namespace BRIRENEX.Cloud.MyCloudData.MetaData
{
    /// <summary>
    /// Entity Class Representing MyCloudDataEntity MetaData
    /// </summary>
    public class MyCloudDataTableMetaData
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tableId">the id of the table this Metadata refers to</param>
        public MyCloudDataTableMetaData(int tableId)
        {
            this.TableId = tableId;
            this.Fields = new MyCloudDataFieldMetaDataCollection(tableId);
        }

        #region Properties
      
        /// <summary>
        /// a collectioon of fields and its metadata
        /// </summary>
        public MyCloudDataFieldMetaDataCollection Fields { get; private set; }
        /// <summary>
        /// the id of the table in which this schema exists
        /// </summary>
        public int TableId { get; private set; }
        /// <summary>
        /// looks up for a specified datatype list
        /// </summary>
        public Dictionary<string,FieldValues.MyCloudDataFieldDataType> DataTypeLookupList
        {
            get
            {
                
                var result = new Dictionary<string, FieldValues.MyCloudDataFieldDataType>();
                foreach (var field in Fields)
                {
                    result.Add(field.FieldName,field.DataType);
                }
                return result;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets a field by it's name
        /// </summary>
        /// <param name="fieldName">name of the field</param>
        /// <returns>returns the medata of the field</returns>
        public MyCloudDataFieldMetaData GetField(string fieldName)
        {
            return Fields.GetField(fieldName);
        }

        /// <summary>
        /// Validates if the Metadata contains a specified field
        /// </summary>
        /// <param name="fieldName">name of the field</param>
        /// <returns>true if is already contained</returns>
        public bool ContainsField(string fieldName)
        {
            return Fields.ContainsField(fieldName);
        }

        /// <summary>
        /// adds a new field
        /// </summary>
        /// <param name="fieldName">the name of the field</param>
        /// <param name="dataType">the data type of the new field</param>
        /// <param name="fieldSize">the maximum characters that can be inserted in the field if the type of field is String or Binary</param>
        public MyCloudDataFieldMetaData AddField( string fieldName, FieldValues.MyCloudDataFieldDataType dataType, int? fieldSize = null)
        {
            return Fields.AddField(fieldName, dataType, fieldSize);
        }


        public MyCloudDataFieldMetaData AddOrUpdateField(string email, FieldValues.MyCloudDataFieldDataType dataType, int? fieldSize = null)
        {
            return Fields.AddOrUpdateField(email, dataType, fieldSize);
        }
        /// <summary>
        /// Saves the Changes in the Metadata, you can add fields, remane them, delete existing fields or eben change the attributes per field.
        /// </summary>
        public void Save()
        {
            MyCloudDataTableMetaData previousMetaData = MyCloudDataContext.Service.GetTableMetaData(TableId);

            var previousFieldCollection = previousMetaData.Fields;
            var newFieldCollection = this.Fields;
            //first detect removed fields 

            foreach (var field in previousFieldCollection.Where(reg => newFieldCollection.All(field => field.OriginalFieldName != reg.FieldName)))
            {
                MyCloudDataContext.Service.DeleteMetaDataField(TableId, field.FieldName);
            }


            //now detect added fields
            foreach (var field in newFieldCollection.Where(reg => previousFieldCollection.All(field => field.FieldName != reg.OriginalFieldName)))
            {
                MyCloudDataContext.Service.AddMetaDataField(field);
            }




            foreach (var newFieldValue in newFieldCollection)
            {
                var previousFieldValue =
                    previousFieldCollection.FirstOrDefault(
                        reg => reg.FieldName == newFieldValue.OriginalFieldName);

                if (previousFieldValue != null && ObjectComparer.GetPropertyDifferencesList(newFieldValue,previousFieldValue).Any())
                {
                    MyCloudDataContext.Service.UpdateMetaDataField(newFieldValue);

                }
            }
            foreach (var field in newFieldCollection)
                field.OriginalFieldName = field.FieldName;
            MetaDataCacheManager.ResetManagerMetaDataTable(TableId);
        }
        #endregion


    }
}
