/*
 * Holds a user's profile, credentials, referral, campus and Facebook data for exchange with the
 * service as JSON, where attributed properties map to snake_case keys and the rest keep their own
 * names. The birthdate is stored raw and checked only when read, so a value that does not parse
 * comes back, and serialises, as null. The two badge counts raise PropertyChanged only when their
 * value actually changes.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace Galravex.Droid.Service
{
    public class User
    {
        public int id { get; set; }
        public string Name { get; set; }
        public string OldPassword { get; set; }
        public string Password { get; set; }
        public string ConfirmPassword { get; set; }

        [JsonProperty(PropertyName = "has_referral_code", Required = Required.Default)]
        public bool HasReferralCode { get; set; }
        public string MyReferralCode { get; set; }
        public string Email { get; set; }
        private string _birthdate;

        /// <summary>
        /// Raised by the two badge-count setters with the changed property's name; nothing else in
        /// the class raises it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public string birthdate
        {
            get
            {
                // Parses with en-US rules only to test validity; the formatted result is
                // discarded, so a valid "03/15/2020" is returned as stored rather than as
                // "2020-03-15", while "02/30/2020" throws and yields null.
                try
                {
                    Convert.ToDateTime(_birthdate, new System.Globalization.CultureInfo("en-US")).ToString("yyyy-MM-dd");
                }
                catch (Exception ex)
                {
                    return null;
                }

                return _birthdate;
            }
            set
            {
                _birthdate = value;
            }
        }

        public string status { get; set; }
        [JsonProperty(PropertyName = "campus_id")]
        public string CampusId { get; set; }

        public string CampusName { get; set; }

        [JsonProperty(PropertyName = "facebook_uid")]
        public string FacebookUId { get; set; }
        public string Token { get; set; }
        [JsonProperty(PropertyName = "accept_privacy_policy")]
        public bool AcceptPrivacyPolicy { get; set; }

        [JsonProperty(PropertyName = "is_migrated")]
        public bool IsMigrated { get; set; }

        private int _totBadgeCount;

        [JsonProperty(PropertyName = "total_badges")]
        public int TotBadgeCount
        {
            get
            {
                return _totBadgeCount;
            }
            set
            {
                // The equality check keeps a repeated assignment, such as 3 then 3 again, from
                // notifying listeners twice.
                if (_totBadgeCount != value)
                {
                    _totBadgeCount = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TotBadgeCount)));
                }
            }
        }


        private int _redeemPendingBadgeCount;
        [JsonProperty(PropertyName = "redeem_badges")]
        public int RedeemPendingBadgeCount 
        {
            get
            {
                return _redeemPendingBadgeCount;
            }
            set
            {
                if (_redeemPendingBadgeCount != value)
                {
                    _redeemPendingBadgeCount = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(RedeemPendingBadgeCount)));
                }
            }
        }
    }
}
