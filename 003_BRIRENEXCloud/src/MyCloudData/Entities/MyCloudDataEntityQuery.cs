/*
 * Describes a paged query on one table and turns it, by implicit conversion, into the
 * EntityQueryModel the service takes. Filters and Sorting stay null until the caller sets them,
 * and PageSize and PageIndex start at 0; the conversion turns null or empty lists into null
 * fields. MetaData looks up the table's schema by TableId through MetaDataCacheManager on each
 * access.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRENEX.Cloud.MyCloudData.Entities.Enumerations;
using BRIRENEX.Cloud.MyCloudData.MetaData;
using BRIRENEX.Cloud.MyCloudData.MetaData.MetaDataCache;
using BRIRENEX.Cloud.MyCloudData.ServiceModel.Entities;

namespace BRIRENEX.Cloud.MyCloudData.Entities
{
    /// <summary>
    /// A query on one table: a page (PageSize 0 = every record), the fields to return (null = all),
    /// filters and sorting.
    /// </summary>
    public class MyCloudDataEntityQuery
    {
        public MyCloudDataEntityQuery(int tableId)
        {
            TableId = tableId;
        }

        public int TableId { get; private set; }

        public int PageSize { get; set; }

        public int PageIndex { get; set; }

        public List<string> Fields { get; set; }

        public MyCloudDataEntityFilterCollection Filters { get; set; }

        public MyCloudDataEntitySortDirectionCollection Sorting { get; set; }

        /// <summary>
        /// The table's schema, by which the records found are read.
        /// </summary>
        public MyCloudDataTableMetaData MetaData
        {
            get { return MetaDataCacheManager.GetMyCloudDataTableMetaData(TableId); }
        }

        /// <summary>
        /// The query as the service takes it.
        /// </summary>
        public static implicit operator EntityQueryModel(MyCloudDataEntityQuery source)
        {
            // Fields are joined with commas, so [Name, Age] becomes "Name,Age"; each filter goes
            // through its own EntityFilterModel conversion; sort pairs keep their order,
            // Descending mapping to "desc" and any other order to "asc".
            return new EntityQueryModel
            {
                TableId = source.TableId,
                PageSize = source.PageSize,
                PageIndex = source.PageIndex,
                Fields = source.Fields == null || source.Fields.Count == 0 ? null : string.Join(",", source.Fields),
                Filters = source.Filters == null || source.Filters.Count == 0
                    ? null
                    : source.Filters.Select(filter => (EntityFilterModel)filter).ToList(),
                Sorting = source.Sorting == null || source.Sorting.Count == 0
                    ? null
                    : source.Sorting.Select(sort => new EntitySortDirectionModel
                    {
                        FieldName = sort.Key,
                        SortOrder = sort.Value == SortOrder.Descending ? "desc" : "asc"
                    }).ToList()
            };
        }
    }
}
