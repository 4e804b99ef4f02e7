using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// A picture whose address answers with a redirect to the image (Graph's /{id}/picture).
	/// </summary>
	[Serializable, DataContract]
	public class Http302Picture : FacebookItemBase
	{
	}

	public class Http302PictureCollection : FacebookCollectionBase<Http302Picture>
	{
	}
}
