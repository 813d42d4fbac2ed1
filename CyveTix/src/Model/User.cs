/*
 * Holds a member's account record as read and written with Newtonsoft.Json. JsonProperty
 * attributes map many properties to snake_case keys, and the rest keep their C# names as keys. It
 * carries password-change inputs, referral, e-mail, phone, campus and sign-in identifiers for
 * Facebook, Apple and Google. The birthdate getter hands back the stored text only when it reads
 * as a date under en-US rules, and null otherwise. The three badge counters raise PropertyChanged
 * only when their value actually changes.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace CyveTix.Model
{
    public class User : INotifyPropertyChanged
    {
        #region Public Property Methods

        /// <summary>
        /// Only the three badge-count setters raise this event. Every other property is an
        /// auto-property and never raises it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
		
        /// <summary>
        /// Gets or sets id Property
        /// </summary>
        /// <value>
        /// Description for id property 
        /// </value>
		public int id { get; set; }

        /// <summary>
        /// Gets or sets Name Property
        /// </summary>
        /// <value>
        /// Description for Name property 
        /// </value>
		public string Name { get; set; }

        /// <summary>
        /// Gets or sets OldPassword Property
        /// </summary>
        /// <value>
        /// Description for OldPassword property 
        /// </value>
		public string OldPassword { get; set; }

        /// <summary>
        /// Gets or sets Password Property
        /// </summary>
        /// <value>
        /// Description for Password property 
        /// </value>
		public string Password { get; set; }

        /// <summary>
        /// Gets or sets Confirm_Password Property
        /// </summary>
        /// <value>
        /// Description for Confirm_Password property 
        /// </value>
		public string ConfirmPassword { get; set; }

		/// <summary>
        /// Gets or sets HasReferralCode Property
        /// </summary>
        /// <value>
        /// Description for HasReferralCode property 
        /// </value>
		[JsonProperty(PropertyName="has_referral_code")]
		public bool HasReferralCode { get; set; }

		/// <summary>
		/// This property has no JsonProperty attribute, so it is written under the key
		/// MyReferralCode, unlike the has_referral_code flag above it.
		/// </summary>
		public string MyReferralCode {get;set;}
        /// <summary>
        /// Gets or sets Email Property
        /// </summary>
        /// <value>
        /// Description for Email property 
        /// </value>
		public string Email { get; set; }

        /// <summary>
        /// Keeps the text exactly as it was set, in whatever format arrived. The check happens only
        /// when the value is read.
        /// </summary>
        private string _birthdate;
        /// <summary>
        /// Gets or sets BithDate Property
        /// </summary>
        /// <value>
        /// Description for BithDate property 
        /// </value>
		public string birthdate
        {
            get
            {
                try
                {
                    // The text is parsed with en-US rules, so "03/04/1990" reads as March 4. The
                    // yyyy-MM-dd text built here is not returned, so a readable value comes back
                    // in its original form, not reformatted.
                    var birthdateString = Convert.ToDateTime(_birthdate, new System.Globalization.CultureInfo("en-US")).ToString("yyyy-MM-dd");
                }
                catch (Exception e)
                {
                    // Any parse failure, such as "not a date", makes the getter return null.
                    // Callers and serialization then see no birth date, while _birthdate itself
                    // keeps the text.
                    return null;
                }
                return _birthdate;
            }
            set
            {
                // The value is stored without any check. A value that cannot be read is therefore
                // accepted here and only turns into null on the next read.
                _birthdate = value;
            }
        }

        /// <summary>
        /// Gets or sets Phone Property
        /// </summary>
        /// <value>
        /// Description for Phone property 
        /// </value>
        [JsonProperty(PropertyName="mobile_number")]
		public string MobNum { get; set; }

        /// <summary>
        /// Gets or sets MobileCode Property
        /// </summary>
        /// <value>
        /// Description for MobileCode property 
        /// </value>
        [JsonProperty(PropertyName = "mobile_code")]
		public string MobCode { get; set; }

        /// <summary>
        /// Gets or sets Status Property
        /// </summary>
        /// <value>
        /// Description for Status property 
        /// </value>
		public string status { get; set; }

        /// <summary>
        /// Gets or sets Campuse Id Property
        /// </summary>
        /// <value>
        /// Description for Campuse Id property 
        /// </value>
		[JsonProperty(PropertyName="campus_id")]
        public string CampusId { get; set; }
        
        /// <summary>
        /// There is no JsonProperty here, unlike CampusId, so this is written under its C# name
        /// CampusName.
        /// </summary>
        public string CampusName { get; set; }

        [JsonProperty(PropertyName="facebook_uid")]
        public string FacebookUId { get; set; }

        /// <summary>
        /// This and the next four Apple values are plain strings under their own snake_case keys.
        /// Nothing in this class checks, parses or decodes them.
        /// </summary>
        [JsonProperty(PropertyName = "apple_user_identifier")]
        public string AppleUserIdentifire { get; set; }

        [JsonProperty(PropertyName = "apple_jwt_token")]
        public string AppleJWTToken { get; set; }

        [JsonProperty(PropertyName = "apple_jwt_token_new")]
        public string AppleJWTTokenNew { get; set; }

        [JsonProperty(PropertyName = "apple_authorization_code")]
        public string AppleAuthCode { get; set; }

        [JsonProperty(PropertyName = "apple_app_audience")]
        public string AppleAppAudience { get; set; }

        /// <summary>
        /// Gets or sets Token Property
        /// </summary>
        /// <value>
        /// Description for Token property 
        /// </value>
		public string Token { get; set; }

        /// <summary>
        /// Gets or sets AcceptPrivacyPolicy Property
        /// </summary>
        /// <value>
        /// Description for AcceptPrivacyPolicy property 
        /// </value>
        [JsonProperty(PropertyName = "accept_privacy_policy")]
        public bool AcceptPrivacyPolicy { get; set; }
        
        
        /// <summary>
        /// Written as the JSON boolean is_migrated. It defaults to false when the key is missing on
        /// read.
        /// </summary>
        [JsonProperty(PropertyName = "is_migrated")]
        public bool IsMigrated { get; set; }

        private int _totBadgeCount;

        [JsonProperty(PropertyName = "total_badges")]
        public int TotBadgeCount
        {
            get { return _totBadgeCount; }
            set
            {
                // The value is compared before it is assigned. Deserializing or setting the same
                // count again, for example 5 then 5, raises no event.
                if (_totBadgeCount != value)
                {
                    _totBadgeCount = value;
                    if (PropertyChanged != null)
                    {
                        // The event name is a literal string and must match the property name if
                        // that name changes.
                        PropertyChanged(this, new PropertyChangedEventArgs("TotBadgeCount"));
                    }
                }
            }
        }
        private int _redeemPendingBadgeCount;

        [JsonProperty(PropertyName = "redeem_badges")]
        public int RedeemPendingBadgeCount
        {
            get { return _redeemPendingBadgeCount; }
            set
            {
                // This uses the same guard as TotBadgeCount: a notice is sent only when
                // redeem_badges brings a different number.
                if (_redeemPendingBadgeCount != value)
                {
                    _redeemPendingBadgeCount = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("RedeemPendingBadgeCount"));
                    }
                }
            }
        }

        private int _totRedeemedBadgeCount;

        [JsonProperty(PropertyName = "used_badges")]
        public int TotRedeemedBadgeCount
        {
            get
            {
                return _totRedeemedBadgeCount;
            }
            set
            {
                // This is the same change-only pattern. Setting 2 over 2 is silent, while setting
                // 3 over 2 stores 3 and then notifies.
                if (_totRedeemedBadgeCount != value)
                {
                    _totRedeemedBadgeCount = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("TotRedeemedBadgeCount"));
                    }
                }
            }
        }

        /// <summary>
        /// The Google identifier maps to the JSON key google_id, next to the Facebook and Apple
        /// sign-in fields.
        /// </summary>
        [JsonProperty(PropertyName = "google_id")]
        public string GoogleUserId { get; set; }

        /// <summary>
        /// This is kept as one string even though the key is plural. Its inner format is not read
        /// anywhere in this class.
        /// </summary>
        [JsonProperty(PropertyName = "share_urls")]
        public string ShareURLs { get; set; }
        #endregion
    }
}
