/*
 * A daily deal as the shop API sends it (keys are the property names). The dates arrive as text and
 * are rewritten for display by the view models. latitude and longitude arrive as text; Lat and Longi
 * give them as numbers. Distance is filled in by the app from the device's position, and the actions
 * are set by the list that shows the deal; neither is part of the JSON.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MvvmCross.Commands;
using Newtonsoft.Json;
using Plugin.Geolocator.Abstractions;

namespace CyveTix.Model
{
    public class Deal
    {
        #region Public Property Methods

        public int id { get; set; }

        public string Title { get; set; }

        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public string VendorAddress { get; set; }

        public string BannerImageURL { get; set; }

        public string BusinessLogo { get; set; }

        public string ShareURL { get; set; }

        /// <summary>
        /// Number of contacts the deal must be shared with to earn a badge.
        /// </summary>
        public int NoShareBadges { get; set; }

        /// <summary>
        /// 1 when the member has made this deal a favourite, else 0.
        /// </summary>
        public int IsFavorite { get; set; }

        public string latitude { get; set; }

        public string longitude { get; set; }

        [JsonIgnore]
        public double Lat => ToDouble(latitude);

        [JsonIgnore]
        public double Longi => ToDouble(longitude);

        /// <summary>
        /// Miles from the device's position, set through FetchDistance.
        /// </summary>
        [JsonIgnore]
        public double Distance { get; set; }

        [JsonIgnore]
        public string DistanceWithUnit => Distance.ToString("0.0", CultureInfo.InvariantCulture) + " mi";

        [JsonIgnore]
        public Action<Deal> ShareAction { get; set; }

        [JsonIgnore]
        public Action<Deal> FBSharedAction { get; set; }

        [JsonIgnore]
        public Action<Deal> InstaSharedAction { get; set; }

        [JsonIgnore]
        public Action<Deal> MapViewAction { get; set; }

        [JsonIgnore]
        public IMvxCommand DealShareCommand => new MvxCommand(() => ShareAction?.Invoke(this));

        [JsonIgnore]
        public IMvxCommand FacebookDealShareCommand => new MvxCommand(() => FBSharedAction?.Invoke(this));

        #endregion

        #region Public Methods

        /// <summary>
        /// Great-circle distance in miles from the given position to the deal's place.
        /// </summary>
        public double FetchDistance(Position position)
        {
            const double earthRadiusMiles = 3958.8;
            double dLat = ToRadians(Lat - position.Latitude);
            double dLong = ToRadians(Longi - position.Longitude);
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                       Math.Cos(ToRadians(position.Latitude)) * Math.Cos(ToRadians(Lat)) * Math.Sin(dLong / 2) * Math.Sin(dLong / 2);
            return earthRadiusMiles * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        #endregion

        #region Private Methods

        static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }

        static double ToDouble(string value)
        {
            double result;
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        #endregion
    }

    /// <summary>
    /// Answer of dailydeals and studentfavouritedeals.
    /// </summary>
    public class RootDealObject
    {
        public List<Deal> deals { get; set; }

        /// <summary>
        /// When the deals last changed (date text); a newer value refreshes the image cache.
        /// </summary>
        public string UpdatedAt { get; set; }
    }

    /// <summary>
    /// Answer of dealdetail.
    /// </summary>
    public class RootObject
    {
        public Deal deal { get; set; }
    }

    /// <summary>
    /// Answer of dealfavourite: the deal with its new IsFavorite.
    /// </summary>
    public class FavoriteDealRes
    {
        public Deal DealObj { get; set; }
    }
}
