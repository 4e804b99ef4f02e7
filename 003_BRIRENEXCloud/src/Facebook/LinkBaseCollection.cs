/*
 * Facebook collection of LinkBase items, declaring no members beyond FacebookCollectionBase.
 */
namespace BRIRENEX.Cloud.Facebook
{
	public class LinkBaseCollection : FacebookCollectionBase<LinkBase>
	{
	}
}
