  /*
   * Album collection that keeps the service and the local list in step. Inserting an item creates
   * the album on the service first and stores the returned id. Deleting an item removes the album
   * on the service, then drops it from the list if it is there.
   */
  using System.ComponentModel;
  using BRIRENEX.Cloud.Base;

  namespace BRIRENEX.Cloud.Facebook
  {
    public class AlbumCollection : FacebookSynchronizableCollectionBase<Album>
    {
      /// <summary>
      /// The item is placed at the front only if it was not already in the list; either way it
      /// receives the new id.
      /// </summary>
      public Album InsertItem(Album item)
      {
	int i = IndexOf(item);

	item.Id = this.Facebook.CreateAlbum(item.ParentId, item.Name, item.Description, item.Privacy);

	if (i == -1) { Insert(0, item); } 

	return item;
      }

      public Album DeleteItem(Album item)
      {
	int i = IndexOf(item);
	// The service is called even when the item is not in this collection.
	this.Facebook.DeleteAlbum(item.Id);
	if (i != -1) { RemoveAt(i); } 
	return item;
      }

      public Album InsertItem(string name, string message, PrivacyParameters privacy)
      {
	Album a = Insert(0);
	a.Name = name;
	a.Description = message;
	a.Privacy = privacy;
	a.ItemState = ItemState.InsertedInClient;
	return a;
      }

      public Album DeleteItem(int index)
      {
	this[index].Delete();
	return this[index];
      }
    }
}
