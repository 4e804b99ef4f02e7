using System;
using System.Runtime.Serialization;

namespace BRIRENEX.Cloud.Facebook
{
    [DataContract]
    [System.Serializable]
    public class Offer : FacebookItemBase
    {
        /// <summary>
        /// Unique identifier of the offer.
        /// </summary>
        [DataMember(Name = "id")]
        public override string Id { get; set; }

        /// <summary>
        /// The profile that created the offer.
        /// </summary>
        [DataMember(Name = "from")]
        public ProfileBase From { get; set; }

        /// <summary>
        /// The title of the offer.
        /// </summary>
        [DataMember(Name = "title")]
        public string Title { get; set; }

        /// <summary>
        /// The time the offer was created. Format is ISO-8601.
        /// </summary>
        public DateTime CreatedTime {
            get { return BRIRENEX.Common.Utility.Iso8601ToDateTime(CratedTimeString); }
            set { }
        }

        [DataMember(Name = "created_time")]
        public string CratedTimeString { get; set; }

        public DateTime ExpirationTime
        {
            get { return BRIRENEX.Common.Utility.Iso8601ToDateTime(ExpirationTimeString); }
            set { }
        }

        /// <summary>
        /// The time the offer expires. Format is ISO-8601.
        /// </summary>
        [DataMember(Name = "expiration_time")]
        public string ExpirationTimeString { get; set; }

        /// <summary>
        /// Legal term that must be agreed to claim the offer.
        /// </summary>
        [DataMember(Name = "terms")]
        public string Terms { get; set; }

        /// <summary>
        /// Image url in the offer.
        /// </summary>
        [DataMember(Name = "image_url")]
        public string ImageUrl { get; set; }

        /// <summary>
        /// The type of uniqueness of the code in the coupon.
        /// </summary>
        [DataMember(Name = "coupon_type")]
        public string CouponType { get; set; }

        /// <summary>
        /// The maximum number of times the offer can be claimed.
        /// </summary>
        [DataMember(Name = "claim_limit")]
        public string ClaimLimit { get; set; }

        /// <summary>
        /// URL of your website, where people can redeem the offer online, for coupons that customers can redeem online.
        /// </summary>
        [DataMember(Name = "redemption_link")]
        public string RedemptionLink { get; set; }

        /// <summary>
        /// A code that can be used to redeem the coupon, for coupons that can be redeem online.
        /// </summary>
        [DataMember(Name = "redemption_code")]
        public string RedemptionCode { get; set; }

        /// <summary>
        /// If the offer is published or not. If the value is false, this Coupon is in DRAFT state and will not be visible to anyone.
        /// </summary>
        [DataMember(Name = "published")]
        public bool Published { get; set; }

        public TimeSpan ScheduledPublishTime
        {
            get { return Tools.UnixTimeStampToTimeSpan(Convert.ToDouble(ScheduledPublishTimeString)); }
            set { }
        }

        /// <summary>
        /// If the offer is published, the time the offer was published. Format is a Unix timestamp
        /// </summary>
        [DataMember(Name = "scheduled_publish_time")]
        public string ScheduledPublishTimeString { get; set; }

        public DateTime ReminderTime
        {
            get { return BRIRENEX.Common.Utility.Iso8601ToDateTime(ReminderTimeString); }
            set { }
        }

        /// <summary>
        /// The absolute time at which reminders about the offer should be sent to people who claimed the offer, in ISO-8601 format. Optional. Defaults to a value in the day before the offer expires, based on People's timezone
        /// </summary>
        [DataMember(Name = "reminder_time")]
        public string ReminderTimeString { get; set; }
    }
}
