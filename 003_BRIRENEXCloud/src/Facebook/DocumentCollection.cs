namespace BRIRENEX.Cloud.Facebook
{
	/// <summary>
	/// The documents of a group.
	/// </summary>
	public class DocumentCollection : FacebookCollectionBase<ResultObject>
	{
	}
}
