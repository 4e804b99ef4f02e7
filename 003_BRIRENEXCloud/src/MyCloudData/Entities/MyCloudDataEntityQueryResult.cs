/*
 * Wraps a list of entities read-only together with paging figures. Without paging arguments the
 * list is treated as the whole result: TotalRecords equals its count (25 items give 25), and
 * PageSize and PageIndex are 0.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BRIRENEX.Cloud.MyCloudData.Entities
{
    /// <summary>
    /// MyCloudData
    /// </summary>
    public class MyCloudDataEntityQueryResult : ReadOnlyCollection<MyCloudDataEntity>
    {
        internal MyCloudDataEntityQueryResult(IList<MyCloudDataEntity> list)
            : base(list)
        {
            TotalRecords = list.Count;
            PageSize = 0;
            PageIndex = 0;
        }

        internal MyCloudDataEntityQueryResult(IList<MyCloudDataEntity> list, int pageSize, int pageIndex, int totalRecords)
            : base(list)
        {
            PageSize = pageSize;
            PageIndex = pageIndex;
            TotalRecords = totalRecords;
        }

        public int PageSize { get; private set; }

        public int PageIndex { get; private set; }

        public int TotalRecords { get; private set; }
    }
}
