/*
 * Base class for deserialized items that lets each item find its owning Flickr component.
 * CreateTarget sets the item's Parent, and the Flickr property walks up the chain of parents.
 */
using System;
  using System.Runtime.Serialization;

  namespace BRIRENEX.Cloud.Flickr
  {
    [Serializable, DataContract]
    public abstract class FlickrItemBase : IFlickrComponent
    {
      protected object Parent { get; set; }
      
      /// <summary>
      /// The interface implementation exposes the protected Parent, so code such as CreateTarget
      /// can set it through IFlickrComponent.
      /// </summary>
      object IFlickrComponent.Parent
      {
	get { return Parent; }
	set { Parent = value; }
      }

      /// <summary>
      /// Walks up the parents until one is a Flickr instance, and returns null if the chain ends
      /// first. Every parent in between must implement IFlickrComponent; otherwise the cast yields
      /// null and reading its Parent throws.
      /// </summary>
      protected Flickr Flickr 
      { 
	get 
	{ 
	  object c = Parent;
	  while (c != null)
	  {
	    if (c is Flickr)
	    {
	      return c as Flickr;
	    }

	    c = (c as IFlickrComponent).Parent;
	  }
	  return null;
	} 
      } 

      Flickr IFlickrComponent.Flickr
      {
	get { return this.Flickr; }
      }
    }
}
