/*
 * Posts every item of the collection and then moves each item's client-side state to the matching
 * server-side state.
 */
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Facebook
{
    public abstract class FacebookSynchronizableCollectionBase<T> : FacebookCollectionBase<T> where T : class
    {
        public void Post()
        {
            // Iterates over a copy because an item's Post may remove it from this collection,
            // which would break a foreach over the live list.
            var preservedList = new FacebookCollectionBase<T>();
            preservedList.AddRange(this);
            foreach (var item in preservedList)
            {
                ((ISynchronizableItem)item).Post();
                // States other than the three client states are left unchanged.
                switch (((ISynchronizableItem)item).ItemState)
                {
                    case ItemState.UpdatedInClient:
                        ((ISynchronizableItem) item).ItemState = ItemState.UpdatedInServer;
                        break;
                    case ItemState.InsertedInClient:
                        ((ISynchronizableItem)item).ItemState = ItemState.InsertedInServer;
                        break;
                    case ItemState.DeletedInClient:
                        ((ISynchronizableItem)item).ItemState = ItemState.DeletedInServer;
                        break;
                }
            }
        }
    }
}
