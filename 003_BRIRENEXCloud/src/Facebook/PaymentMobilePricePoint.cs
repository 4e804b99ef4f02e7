/*
 * A Facebook item type adding no members to FacebookItemBase's data contract.
 */
using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
	[Serializable, DataContract]
	public class PaymentMobilePricePoint : FacebookItemBase
	{
	}
}
