/*
 * Turns a JSON array of row objects into MyCloudDataEntity instances for one table. The parsed
 * result is cast to an ArrayList of string-keyed dictionaries, one per row. In each row, "_ID"
 * supplies the entity id, null values are kept as null, and other values are converted through the
 * field converter. A non-null value whose key has no field in the table metadata is dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BRIRENEX.Cloud.MyCloudData.Entities;
using BRIRENEX.Cloud.MyCloudData.FieldValues;
using BRIRENEX.Cloud.MyCloudData.MetaData;

namespace BRIRENEX.Cloud.MyCloudData.Serialization
{
	public class MyCloudDataEntitySerializer
	{
		public MyCloudDataEntitySerializer()
		{
			FieldValueConverter = new FieldValueConverter();
		}

		private IFieldValueConverter FieldValueConverter
		{
			get;
			set;
		}

		public IEnumerable<MyCloudDataEntity> Deserialize(MyCloudDataTableMetaData tableMetaData, String input)
		{
			ArrayList items = (ArrayList)JSonDeserializer.Deserialize(input, 5);
			List<MyCloudDataEntity> entities = new List<MyCloudDataEntity>();

			foreach (Dictionary<String, Object> item in items)
			{
				Dictionary<String, Object> values = new Dictionary<String, Object>();
				Int64 entityId = 0;

				foreach (KeyValuePair<String, Object> pair in item)
				{
					if (pair.Key == "_ID")
					{
						// A value that fails to parse leaves the id at 0, so the row is skipped
						// below.
						Int64.TryParse(pair.Value.ToString(), out entityId);
					}
					else if (pair.Value == null)
					{
						values.Add(pair.Key, null);
					}
					else
					{
						MyCloudDataFieldMetaData field = tableMetaData.GetField(pair.Key);
						if (field != null)
						{
							values.Add(pair.Key, FieldValueConverter.FromClientValue(field, pair.Value));
						}
					}
				}

				// Rows without a usable non-zero id produce no entity.
				if (entityId != 0)
				{
					entities.Add(new MyCloudDataEntity(tableMetaData.TableId, entityId, values));
				}
			}

			return entities;
		}
	}
}
