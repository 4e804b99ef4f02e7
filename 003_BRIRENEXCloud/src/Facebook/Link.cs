/*
 * Data-contract model of a posted link that supports client-side synchronization. Delete only
 * marks the item, and Post then sends pending inserts and deletes through the owning
 * LinkCollection, chosen by ItemState.
 */
using System;
using System.Runtime.Serialization;

using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Facebook
{
	[DataContract]
	public class Link: BRIRENEX.Cloud.Facebook.LinkBase,ISynchronizableItem
	{
		[DataMember(Name="id")]
		public override string Id { get; set; }
		[DataMember(Name="from")]
		public string From { get; set; }
		[DataMember(Name="description")]
		public string Description { get; set; }
		[DataMember(Name="icon")]
		public string Icon { get; set; }
		[DataMember(Name="picture")]
		public string Picture { get; set; }
		[DataMember(Name="message")]
		public string Message { get; set; }
		
		/// <summary>
		/// CreatedTime parses CreatedTimeString on every read, and its setter discards the value.
		/// </summary>
		public DateTime CreatedTime{get {return BRIRENEX.Common.Utility.Iso8601ToDateTime(CreatedTimeString);} set{}}
		[DataMember(Name="created_time")]
		public string CreatedTimeString { get; set; }
		[DataMember(Name="type")]
		public string Type { get; set; }
		
		/// <summary>
		/// Delete does not remove anything itself. It sets the state that a later Post call acts
		/// on.
		/// </summary>
		public void Delete()
		{
			this.ItemState=ItemState.DeletedInClient;
		}
		/// <summary>
		/// Post casts Parent to LinkCollection, so a link without that parent fails on insert or
		/// delete.
		/// </summary>
		public void Post()
		{
			switch(this.ItemState)
			{
					// Client-side updates cannot be posted, so they throw.
					case ItemState.UpdatedInClient:
					throw new NotSupportedException();
					case ItemState.InsertedInClient:
					((LinkCollection)this.Parent).InsertItem(this);
					return ;
					// None and every server-side state need no action.
					case ItemState.None:
					case ItemState.UpdatedInServer:
					case ItemState.InsertedInServer:
					case ItemState.DeletedInServer:
					return ;
					case ItemState.DeletedInClient:
					((LinkCollection)this.Parent).DeleteItem(this);
					return ;
				default:
					throw new ArgumentOutOfRangeException();
					
			}
		}

		/// <summary>
		/// ItemState has no DataMember, so it is not serialized and starts as None, the enum
		/// default.
		/// </summary>
		public ItemState ItemState{get;set;}
	}
}
