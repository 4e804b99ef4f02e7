/*
 * Gathers pending changes for one table for a batched save: CreateNew adds a fresh entity bound to
 * the table id, MarkAsDeleted queues ids, and Save sends adds and updates entity by entity, then
 * all queued deletions in one call, through MyCloudDataContext.Service.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BRIRENEX.Cloud.MyCloudData.Entities
{
    /// <summary>
    /// A table's pending changes: entities to add (Id 0) or update, and ids to delete, sent to the
    /// service by Save.
    /// </summary>
    public class MyCloudDataEntityCollection : Collection<MyCloudDataEntity>
    {
        private readonly int tableId;
        private readonly List<long> deleted = new List<long>();

        public MyCloudDataEntityCollection(int tableId)
        {
            this.tableId = tableId;
        }

        public MyCloudDataEntity CreateNew()
        {
            var entity = new MyCloudDataEntity(tableId);
            Add(entity);
            return entity;
        }

        public void MarkAsDeleted(long entityId)
        {
            deleted.Add(entityId);
        }

        public void Save()
        {
            // Iterates a copy because Remove changes the collection; each entity leaves it once
            // sent, and unchanged ones are dropped without a call, so a second Save resends
            // nothing.
            foreach (MyCloudDataEntity entity in this.ToList())
            {
                if (entity.Id == 0)
                    entity.Id = MyCloudDataContext.Service.AddEntity(entity);
                else if (entity.HasChanged)
                    MyCloudDataContext.Service.UpdateEntity(entity);
                Remove(entity);
            }
            if (deleted.Count > 0)
            {
                MyCloudDataContext.Service.DeleteEntities(tableId, deleted);
                deleted.Clear();
            }
        }
    }
}
