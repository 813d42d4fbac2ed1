/*
 * A badge earned by sharing deals, as the shop API sends it (keys are the property names), and the
 * answers that carry badges and badge counts. Action is set by the badge list; RedeemBadgeCommand
 * runs it with this badge.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Commands;
using Newtonsoft.Json;

namespace CyveTix.Model
{
    public class Badge
    {
        #region Public Property Methods

        public int id { get; set; }

        /// <summary>
        /// Date text; rewritten for display by the badge lists.
        /// </summary>
        public string ExpiryDate { get; set; }

        public string BadgeImageURL { get; set; }

        public bool IsRedeem { get; set; }

        [JsonIgnore]
        public Action<Badge> Action { get; set; }

        [JsonIgnore]
        public IMvxCommand RedeemBadgeCommand => new MvxCommand(() => Action?.Invoke(this));

        #endregion
    }

    /// <summary>
    /// Answer of mybadges, badgeshistory, redeembadge and badgeshare: one page of badges and the counts.
    /// </summary>
    public class RootBadgeObject
    {
        public List<Badge> badges { get; set; }

        public int total_pages { get; set; }

        public int total_badges { get; set; }

        public int used_badges { get; set; }

        public int RedeemPendingBadgesCount { get; set; }
    }

    /// <summary>
    /// Answer of savedealshareinfo: get_badge is 1 when the like earned a badge.
    /// </summary>
    public class RootBadgeReceivedObject
    {
        public int get_badge { get; set; }

        public int total_badges { get; set; }

        public int redeem_badges { get; set; }
    }
}
