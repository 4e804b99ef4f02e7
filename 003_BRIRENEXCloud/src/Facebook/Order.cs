using System;
using System.Runtime.Serialization;
using BRIRENEX.Common;

namespace BRIRENEX.Cloud.Facebook
{
    [DataContract]
    [System.Serializable]
    public class Order : FacebookItemBase
    {
        /// <summary>
        /// Facebook's unique identifier for this node.
        /// </summary>
        [DataMember(Name = "id")]
        public override string Id { get; set; }

        /// <summary>
        /// The identifier of the buyer
        /// </summary>
        [DataMember(Name = "from")]
        public string From { get; set; }

        /// <summary>
        /// This is a string of minor units: e.g. $0.01 is 1. Convert USD to this units, e.g $10.30 is 1030
        /// </summary>
        [DataMember(Name = "amount")]
        public long Amount { get; set; }

        public OrderStatus Status
        {
            set { StatusString = value.ToString().ToUpper(); }
            get
            {
                var o = OrderStatus.None;
                if (string.IsNullOrEmpty(StatusString)) return o;
                if (!Enum.TryParse(StatusString, true, out o)) o = OrderStatus.None;
                return o;
            }
        }

        /// <summary>
        /// Status of the order as a string:
        /// placed - disputed - dispute_resolved_in_favor_of_user -
        /// dispute_resolved_in_favor_of_developer - refunded - chargedback
        /// </summary>
        [DataMember(Name = "status")]
        public string StatusString { get; set; }

        /// <summary>
        /// The application from which the buyer purchased the item
        /// </summary>
        [DataMember(Name = "application")]
        public ApplicationBase Application { get; set; }

        /// <summary>
        /// The ISO-3166 country code the user is associated with. The country code is inferred from
        /// the user's country setting in their Facebook profile, the user's account language, the IP address of the user's
        /// device for current transaction or the past two years of transaction history. There is no way to specify the
        /// country code explicitly but payments payout is often tied to the country the buyer is in so it is very important
        /// that this value reflect the actual physical location of the buyer at the time of the purchase
        /// </summary>
        [DataMember(Name = "country")]
        public string Country { get; set; }

        /// <summary>
        /// A string code of the reason a refund was given (to be provided when status is set to refund)
        /// </summary>
        [DataMember(Name = "refund_reason_code")]
        public string RefundReasonCode { get; set; }

        /// <summary>
        /// Time Order created in ISO-8601 format
        /// </summary>
        public DateTime CreatedTime
        {
            get { return BRIRENEX.Common.Utility.Iso8601ToDateTime(CreatedTimeString); }
            set { }
        }

        [DataMember(Name = "created_time")]
        public string CreatedTimeString { get; set; }


        /// <summary>
        /// Time Order updated in ISO-8601 format
        /// </summary>
        public DateTime UpdatedTime
        {
            get { return BRIRENEX.Common.Utility.Iso8601ToDateTime(UpdatedTimeString); }
            set { }
        }

        [DataMember(Name = "updated_time")]
        public string UpdatedTimeString { get; set; }
    }
}
