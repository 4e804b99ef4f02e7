/*
 * Caches table metadata by table id in a lazily created static dictionary: a lookup calls the
 * service only when the id is missing, and a reset evicts the entry so the next lookup fetches it
 * again, as MyCloudDataTableMetaData.Save does after sending its changes.
 */
using System.Collections.Generic;

namespace BRIRENEX.Cloud.MyCloudData.MetaData.MetaDataCache
{
    internal static class MetaDataCacheManager
    {
        private static Dictionary<int, MyCloudDataTableMetaData> _cachedMetaDataInstances;
        static public Dictionary<int, MyCloudDataTableMetaData> CachedMetaDataInstances
        {
            get
            {
                // The dictionary is created on first access, and every later access returns that
                // same instance, so all callers share one cache.
                return _cachedMetaDataInstances ?? (_cachedMetaDataInstances = new Dictionary<int, MyCloudDataTableMetaData>());

            }
        }
        internal static MyCloudDataTableMetaData GetMyCloudDataTableMetaData(int tableId)
        {
            MyCloudDataTableMetaData result;
            if (CachedMetaDataInstances.TryGetValue(tableId, out result))
            {
                return result;
            }
            //not found, then create one
            result = MyCloudDataContext.Service.GetTableMetaData(tableId);
            // The cached object is the reference handed to every later caller for this id, so
            // edits made through one caller are seen by the others until a reset.
            CachedMetaDataInstances.Add(tableId, result);
            return result;

        }
        internal static void ResetManagerMetaDataTable(int tableId)
        {
            if (CachedMetaDataInstances.ContainsKey(tableId))
            {
                CachedMetaDataInstances.Remove(tableId); //updating, metadata must be resent
            }
        }

    }


}
