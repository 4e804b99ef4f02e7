/*
 * Collection counterpart of DropboxItemBase. Assigning the collection's parent also makes the
 * collection the parent of every current member that implements IDropboxComponent. Each member's
 * Dropbox lookup can then climb through the collection to the component.
 */
using System.Collections.Generic;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Dropbox {

	/// <summary>
	/// DropboxStorage collections
	/// </summary>
	/// <typeparam name="T">Type of collection</typeparam>
	public class DropboxCollectionBase<T> : CloudCollectionBase<T>, IDropboxComponent
		where T : class {

		protected object Parent {
			get; set;
		}

		object ICloudComponent.Parent {
			get {
				return Parent;
			}

			set {
				Parent = value;
				MembersDefault();
			}
		}

		private void MembersDefault() {
			// Only members present at the time of assignment are re-parented; members added later
			// are not.
			foreach (var item in (IEnumerable<T>)this) {
				if (item is IDropboxComponent i) {
					i.Parent = this;
				}
			}
		}

		protected Dropbox Dropbox {
			get {
				for (object parent = Parent; parent != null; parent = ((IDropboxComponent)parent).Parent) {
					if (parent is Dropbox) {
						return (Dropbox)parent;
					}
				}
				return null;
			}
		}

		Dropbox IDropboxComponent.Dropbox {
			get {
				return Dropbox;
			}
		}
	}
}
