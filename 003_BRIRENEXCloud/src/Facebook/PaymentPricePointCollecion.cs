/*
 * Facebook collection of PaymentMobilePricePoint items; all behavior comes from
 * FacebookCollectionBase.
 */
namespace BRIRENEX.Cloud.Facebook
{
	public class PaymentPricePointCollecion : FacebookCollectionBase<PaymentMobilePricePoint>
	{
	}
}
