using System;
using System.Collections.Generic;
using System.Linq;
using BRIRENEX.Cloud.MyCloudData.Entities;
using BRIRENEX.Cloud.MyCloudData.MetaData;
using BRIRENEX.Cloud.MyCloudData.ServiceModel.Tables;
using BRIRENEX.Cloud.MyCloudData.Shares;
using BRIRENEX.Cloud.MyCloudData.LookupData;

namespace BRIRENEX.Cloud.MyCloudData.Tables
{
	/// <summary>
	/// Represents a MyCloudData table.
	/// </summary>
	public class MyCloudDataTable
	{
		private MyCloudDataTableMetaData metaData;
		private Dictionary<String, LookupDataCollection> lookupData;
		private MyCloudDataEntityFilterCollection filters;

		internal MyCloudDataTable(String tableName)
			: this(0, tableName, 0, true, MyCloudDataTablePermissions.FromString("CRUD")) { }

		private MyCloudDataTable(Int32 tableId, String tableName, Int32 ownerId, Boolean isOwner, MyCloudDataTablePermissions permissions)
		{
			TableId = tableId;
			TableName = tableName;
			OwnerId = ownerId;
			IsOwner = isOwner;
			Permissions = permissions;
			ChangeSets = new MyCloudDataEntityCollection(tableId);
			Sorting = new MyCloudDataEntitySortDirectionCollection();
		}

		/// <summary>
		/// Gets the unique ID of the MyCloudData table.
		/// </summary>
		public Int32 TableId { get; private set; }

		/// <summary>
		/// Gets or sets the unique name of the MyCloudData table.
		/// </summary>
		/// <value>
		/// A string that represents the unique name of the table.
		/// </value>
		public String TableName { get; set; }

		/// <summary>
		/// Gets the unique ID of the table's owner.
		/// </summary>
		/// <value>
		/// An integer that represents the unique id of the table's owner.
		/// </value>
		public Int32 OwnerId { get; private set; }

		/// <summary>
		/// Gets a value that indicates whether or not the
		/// current user owns the table.
		/// </summary>
		/// <value>
		/// <b>true</b> if current user owns the table; otherwise, <b>false</b>.
		/// </value>
		public Boolean IsOwner { get; private set; }

		/// <summary>
		/// Gets the user's permissions on the table.
		/// </summary>
		public MyCloudDataTablePermissions Permissions { get; private set; }

		/// <summary>
		/// Gets or sets the size of a result data chunk.
		/// </summary>
		/// <value>
		/// An integer value representing the size of a result data set chunk.
		/// </value>
		public Int32 PageSize { get; set; }

		/// <summary>
		/// Gets or sets the index at which the MyCloudData service should start collecting results for the query.
		/// </summary>
		/// <value>
		/// An integer value that represents the index at which the service should start collecting data for the result data set.
		/// </value>
		public Int32 PageIndex { get; set; }

		private MyCloudDataEntityCollection ChangeSets { get; set; }

		/// <summary>
		/// Gets the set filters to restrict the scope of a query.
		/// </summary>
		/// <value>
		/// <see cref="Entities.MyCloudDataEntityFilterCollection"/>,
		/// where each value represents a specified filter to restrict the scope of the query.
		/// </value>
		public MyCloudDataEntityFilterCollection Filters
		{
			get
			{
				if (filters == null)
				{
					filters = new MyCloudDataEntityFilterCollection(MetaData.DataTypeLookupList);
				}

				return filters;
			}
		}

		/// <summary>
		/// Gets the sorting filters to apply to the result data set.
		/// </summary>
		/// <value>
		/// <see cref="Entities.MyCloudDataEntitySortDirectionCollection"/>,
		/// where each value represents a specific sorting filter to apply to the result data set.
		/// </value>
		public MyCloudDataEntitySortDirectionCollection Sorting { get; set; }

		/// <summary>
		/// Gets the meta data for the MyCloudData table.
		/// </summary>
		/// <value>
		/// <see cref="MyCloudDataTableMetaData"/> that returns a collection of the values, where each value represents
		/// the meta data for a specified field in the MyCloudData table.
		/// </value>
		public MyCloudDataTableMetaData MetaData
		{
			get { return metaData ?? (metaData = MyCloudDataContext.Service.GetTableMetaData(TableId)); }
		}

		private Dictionary<String, LookupDataCollection> FieldLookupData
		{
			get { return lookupData ?? (lookupData = LoadLookupData()); }
		}

		/// <summary>
		/// Gets the lookup data for a specified field in the MyCloudData table.
		/// </summary>
		/// <param name="fieldName">String representing the field name for which to get lookup data.</param>
		/// <returns>
		/// <b>LookupDataCollection</b> that returns a collection of values, where each value represents a lookup
		/// data collection for a specified field.
		/// </returns>
		public LookupDataCollection GetFieldLookupData(String fieldName)
		{
			LookupDataCollection fieldLookup;
			if (FieldLookupData != null && FieldLookupData.TryGetValue(fieldName, out fieldLookup))
			{
				return fieldLookup;
			}
			return null;
		}

		private Dictionary<String, LookupDataCollection> LoadLookupData()
		{
			Dictionary<String, LookupDataCollection> lookups = new Dictionary<String, LookupDataCollection>();

			foreach (MyCloudDataFieldMetaData field in MetaData.Fields)
			{
				if (field.LookupTable.HasValue && field.LookupTable > 0L && !String.IsNullOrEmpty(field.LookupField) && !String.IsNullOrEmpty(field.LookupKeyField))
				{
					try
					{
						Int32 lookupTableId = (Int32)field.LookupTable;
						MyCloudDataEntityQueryResult result = MyCloudDataContext.Service.Query(new MyCloudDataEntityQuery(lookupTableId));

						if (result.Any())
						{
							List<KeyValuePair<Object, Object>> pairs = new List<KeyValuePair<Object, Object>>();
							foreach (MyCloudDataEntity entity in result)
							{
								pairs.Add(new KeyValuePair<Object, Object>(entity.GetValue(field.LookupKeyField), entity.GetValue(field.LookupField)));
							}
							lookups.Add(field.FieldName, new LookupDataCollection(pairs));
						}
					}
					catch (Exception)
					{
						// A lookup table that cannot be queried is skipped.
					}
				}
			}
			return lookups;
		}

		/// <summary>
		/// Used by the system to invalidate the cached MyCloudDataTableMetaData object.
		/// </summary>
		public void InvalidateCachedMetaData()
		{
			metaData = null;
		}

		/// <summary>
		/// Used by the system to invalidate the cached LookupData object.
		/// </summary>
		public void InvalidateCachedLookupData()
		{
			lookupData = null;
		}

		/// <summary>
		/// Saves the MyCloudData table meta data.
		/// </summary>
		public void SaveMetaData()
		{
			this.MetaData.Save();

			InvalidateCachedMetaData();
			InvalidateCachedLookupData();
		}

		/// <summary>
		/// Saves the entities to the MyCloudData table.
		/// </summary>
		public void SaveEntities()
		{
			ChangeSets.Save();
		}

		/// <summary>
		/// Gets (queries) data from the MyCloudData table that represents data added and saved to the table.
		/// </summary>
		/// <param name="fields">Collection that represents specific fields to return in result data set.</param>
		/// <returns>
		/// <b>MyCloudDataEntityQueryResult</b> that returns a result data set, where each value represents an entity recorded by the query.
		/// </returns>
		public MyCloudDataEntityQueryResult Query(List<String> fields)
		{
			MyCloudDataEntityQuery query = new MyCloudDataEntityQuery(TableId)
			{
				PageSize = PageSize,
				PageIndex = PageIndex,
				Fields = fields,
				Filters = Filters,
				Sorting = Sorting ?? new MyCloudDataEntitySortDirectionCollection()
			};

			return MyCloudDataContext.Service.Query(query);
		}

		/// <summary>
		/// Gets (queries) data from the MyCloudData table that represents data added and saved to the table.
		/// </summary>
		/// <returns>
		/// <b>MyCloudDataEntityQueryResult</b> that returns a result data set, where each value represents an entity recorded by the query.
		/// </returns>
		public MyCloudDataEntityQueryResult Query()
		{
			return Query(null);
		}

		public MyCloudDataEntity CreateEntity()
		{
			return ChangeSets.CreateNew();
		}

		public void UpdateEntity(MyCloudDataEntity entity)
		{
			MyCloudDataEntity e = ChangeSets.FirstOrDefault(candidate => candidate.Id == entity.Id);
			if (e != null) ChangeSets.Remove(e);

			ChangeSets.Add(entity);
		}

		public void RemoveEntity(Int64 entityId)
		{
			MyCloudDataEntity e = ChangeSets.FirstOrDefault(candidate => candidate.Id == entityId);
			if (e != null) ChangeSets.Remove(e);

			ChangeSets.MarkAsDeleted(entityId);
		}

		public void SaveShare(String email, MyCloudDataTablePermissions permissions)
		{
			MyCloudDataTableShare share = new MyCloudDataTableShare(email, permissions);
			MyCloudDataContext.Service.SaveShare(TableId, share);
		}

		public void RemoveShare(String email)
		{
			SaveShare(email, MyCloudDataTablePermissions.None);
		}

		public IEnumerable<MyCloudDataTableShare> GetShares()
		{
			return MyCloudDataContext.Service.GetTableShares(TableId);
		}

		public static explicit operator MyCloudDataTable(TableModel source)
		{
			Int32 tableId = source.TableId;
			String tableName = source.TableName;
			Int32? owner = source.OwnerId;
			Int32 ownerId = owner.HasValue ? owner.GetValueOrDefault() : 0;
			Boolean? isOwner = source.IsOwner;

			return new MyCloudDataTable(tableId, tableName, ownerId, isOwner.HasValue ? isOwner.GetValueOrDefault() : true, MyCloudDataTablePermissions.FromString(source.Permissions));
		}

		public static explicit operator TableModel(MyCloudDataTable source)
		{
			return new TableModel
			{
				TableId = source.TableId,
				TableName = source.TableName
			};
		}
	}
}
