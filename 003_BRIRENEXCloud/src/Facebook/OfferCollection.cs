/*
 * Facebook collection of Offer items, adding nothing to FacebookCollectionBase.
 */
namespace BRIRENEX.Cloud.Facebook
{
	public class OfferCollection : FacebookCollectionBase<Offer>
	{
	}
}
