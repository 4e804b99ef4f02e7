/*
 * Holds one row of a MyCloudData table as a field-name-to-value dictionary and checks typed writes
 * and reads against the table's field metadata. SetValue and GetValue<T> both fetch that metadata
 * through TableMetaData, reject unknown fields and types that IsCompatibleWith does not accept,
 * then touch the shared Values dictionary. The untyped GetValue reads the dictionary directly,
 * with no metadata check. SetValue is the only member that sets HasChanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using BRIRENEX.Cloud.MyCloudData.Blobs;
using BRIRENEX.Cloud.MyCloudData.FieldValues;
using BRIRENEX.Cloud.MyCloudData.MetaData;

namespace BRIRENEX.Cloud.MyCloudData.Entities
{
    /// <summary>
    /// Entity linked to a MyCloudData Table
    /// </summary>
    [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
    public class MyCloudDataEntity : IMyCloudDataEntity
    {
        /// <summary>
        /// The three-argument constructor stores the caller's dictionary itself, so later SetValue
        /// changes are visible to whoever holds that same reference.
        /// </summary>
        internal readonly IDictionary<string, object> Values;

        /// <summary>
        /// Starts a new row with Id 0 and an empty dictionary using the default case-sensitive
        /// string comparer, so later reads must use the same key casing as the write.
        /// </summary>
        internal MyCloudDataEntity(int tableId)
        {
            TableId = tableId;
            Id = 0;
            Values = new Dictionary<string, object>();
        }

        internal MyCloudDataEntity(int tableId, long id, IDictionary<string, object> values)
        {
            TableId = tableId;
            Id = id;
            Values = values;
        }

        private MyCloudDataTableMetaData TableMetaData
        {
            // Asks MetaDataCacheManager on every access instead of keeping the result, so each
            // SetValue or GetValue<T> call makes its own lookup by TableId.
            get { return MetaData.MetaDataCache.MetaDataCacheManager.GetMyCloudDataTableMetaData(TableId); }
        }

        public int TableId { get; private set; }

        public long Id { get; internal set; }

        public bool HasChanged { get; private set; }

        public MyCloudDataBlob GetBlobField(string fieldName)
        {
            return GetValue<MyCloudDataBlob>(fieldName);
        }

        /// <summary>
        /// Assigne the value for a field
        /// </summary>
        /// <param name="value">(DateTime must be UTC, Time must be UTC TimeSpan, Date can be a UTC DateTime</param>
        public void SetValue<T>(string fieldName, T value)
        {
            if (String.IsNullOrWhiteSpace(fieldName))
            {
                throw new ArgumentException("Please provide a valid fieldName", "fieldName");
            }

            // The identifier is exposed through Id instead, and any casing of _id, such as "_ID",
            // is refused here.
            if (String.Equals(fieldName, "_id", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("You cannot change the ID of an entity", "fieldName");
            }

            MyCloudDataFieldMetaData fieldMetaData = TableMetaData.GetField(fieldName);
            if (fieldMetaData == null)
            {
                throw new ArgumentException("Field not found in the metadata of this table", "fieldName");
            }

            if (!typeof(T).IsCompatibleWith(fieldMetaData.DataType))
            {
                throw new ArgumentException(
                    String.Format("A value of type {0} cannot be assigned to a field of type {1}", typeof(T), fieldMetaData.DataType), "value");
            }
            // Overwrites an existing entry or adds a new one, so assigning the same field twice
            // keeps only the last value.
            if (Values.ContainsKey(fieldName))
            {
                Values[fieldName] = value;
            }
            else
            {
                Values.Add(fieldName, value);
            }
            HasChanged = true;
        }

        /// <summary>
        /// Retourne la valeur d'un champ en utilisant le type C?
        /// </summary>
        public T GetValue<T>(string fieldName)
        {
            MyCloudDataFieldMetaData fieldMetaData = TableMetaData.GetField(fieldName);
            if (fieldMetaData == null)
            {
                throw new ArgumentException("Field not found in the metadata of this table", "fieldName");
            }

            if (!typeof(T).IsCompatibleWith(fieldMetaData.DataType))
            {
                throw new ArgumentException(String.Format("A field of type {0} cannot be converted to type {1}", fieldMetaData.DataType, typeof(T)));
            }
            try
            {
                // The untyped read returns null for a field never set, which falls through to
                // default(T), for example 0 for int. A stored value of another runtime type makes
                // the cast throw InvalidCastException, which is rethrown wrapped as "Type
                // mismatch".
                object originalValue = GetValue(fieldName);
                if (originalValue != null)
                    return (T)originalValue;
            }
            catch (Exception exc)
            {
                throw new Exception("Type mismatch", exc);
            }
            return default(T);
        }

        public object GetValue(string fieldName)
        {
            if (String.IsNullOrWhiteSpace(fieldName))
            {
                throw new ArgumentException("Please provide a valid fieldName", "fieldName");
            }
            if (!Values.ContainsKey(fieldName))
                return null;
            return Values[fieldName];
        }
    }
}
