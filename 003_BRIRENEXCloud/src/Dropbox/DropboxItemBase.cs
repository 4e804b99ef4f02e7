/*
 * Base for deserialized reply objects that sit in a parent chain. Setting the parent through
 * ICloudComponent runs Init. The Dropbox property walks Parent links upward until it meets the
 * Dropbox component, and returns null if the chain ends first.
 */
using System;
using System.Runtime.Serialization;
using BRIRENEX.Cloud.Base;

namespace BRIRENEX.Cloud.Dropbox {
	[Serializable]
	[DataContract]
	public abstract class DropboxItemBase : IDropboxComponent, ICloudInitSupport {
		protected object Parent {
			get; set;
		}

		object ICloudComponent.Parent {
			get {
				return Parent;
			}

			set {
				Parent = value;
				OnReceiving();
			}
		}

		private void OnReceiving() {
			Init();
		}

		protected Dropbox Dropbox {
			get {
				// Every parent in the chain before the component has to implement
				// IDropboxComponent, or the cast throws.
				for (var parent = Parent; parent != null; parent = ((IDropboxComponent)parent).Parent) {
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

		protected virtual void Init() {

		}

		void ICloudInitSupport.Init() {
			Init();
		}
	}
}
