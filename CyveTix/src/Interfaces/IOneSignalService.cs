/*
 * Declares push notification operations: initialization, tagging by campus id, enabling by a flag,
 * disabling, and navigating by deal id.
 */
using System;
namespace CyveTix.Interfaces
{
    public interface IOneSignalService
    {
        void InitializeOneSignalService();

        void AddTagsForCampus(string campusId);

        void StartPushNotificaiton(bool IsPushNotificationEnabled);

        void DisalbeNotifications();

        void NavigateToDeal(Int32 dealId);
    }
}
