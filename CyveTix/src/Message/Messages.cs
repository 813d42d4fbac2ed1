/*
 * Defines MvvmCross messenger messages that view models publish to tell each other about badges,
 * deals, campus choice, tab selection, scrolling and forced updates. Each message stores its
 * values once in the constructor behind private setters, so subscribers only read them.
 */
#region using

using MvvmCross.Plugin.Messenger;
using CyveTix.Model;

#endregion

namespace CyveTix.Message
{
    /// <summary>
    /// The deal shared on Instagram; the deal id is the sender as well.
    /// </summary>
    public class DealShareInstaMessage : MvxMessage
    {
        /// <summary>
        /// The int result is boxed and given to MvxMessage as the sender, so Sender and Result hold
        /// the same number.
        /// </summary>
        public DealShareInstaMessage(int result) : base(result)
        {
            Result = result;
        }

        public int Result { get; private set; }
    }

    /// <summary>
    /// The badge count to show on the tab changed; IsBadgeAdded tells that a share earned a badge for Deal.
    /// </summary>
    public class BadgeUpdateMessage : MvxMessage
    {
        /// <summary>
        /// deal and isFromDealViewModel are optional; when omitted they are null and false.
        /// </summary>
        public BadgeUpdateMessage(object sender, int count, bool isBadgeAdded, Deal deal = null, bool isFromDealViewModel = false) : base(sender)
        {
            Count = count;
            IsBadgeAdded = isBadgeAdded;
            Deal = deal;
            this.isFromDealViewModel = isFromDealViewModel;
        }

        public int Count { get; private set; }

        public bool IsBadgeAdded { get; private set; }

        public Deal Deal { get; private set; }

        public bool isFromDealViewModel { get; private set; }
    }

    public class BadgeOnShareDeal : MvxMessage
    {
        /// <summary>
        /// Carries only the id of the badge the share earned.
        /// </summary>
        public BadgeOnShareDeal(object sender, int badgeId) : base(sender)
        {
            BadgeId = badgeId;
        }

        public int BadgeId { get; private set; }
    }

    public class BadgeRedeemedMessage : MvxMessage
    {
        public BadgeRedeemedMessage(object sender, int badgeId) : base(sender)
        {
            BadgeId = badgeId;
        }

        public int BadgeId { get; private set; }
    }

    public class SetSelectedTabIndex : MvxMessage
    {
        public SetSelectedTabIndex(object sender) : base(sender)
        {
        }
    }

    public class DealLoadingCompletedMessage : MvxMessage
    {
        public DealLoadingCompletedMessage(object sender) : base(sender)
        {
        }
    }

    public class CampusSetMessage : MvxMessage
    {
        /// <summary>
        /// CampusId is the campus chosen; the sender is whoever made the choice.
        /// </summary>
        public CampusSetMessage(object sender, int campusId) : base(sender)
        {
            CampusId = campusId;
        }

        public int CampusId { get; private set; }
    }

    public class ForceUpdateMessage : MvxMessage
    {
        public ForceUpdateMessage(object sender) : base(sender)
        {
        }
    }

    public class ContactLoadingCompletedMessage : MvxMessage
    {
        public ContactLoadingCompletedMessage(object sender) : base(sender)
        {
        }
    }

    public class ScrollToIndexMessage : MvxMessage
    {
        /// <summary>
        /// Index is passed through unchecked; subscribers must handle any value, including negative
        /// ones.
        /// </summary>
        public ScrollToIndexMessage(object sender, int index) : base(sender)
        {
            Index = index;
        }

        public int Index { get; private set; }
    }
}
