/*
 * Holds compile-time string constants so callers can reference these literals by name instead of
 * repeating them.
 */
namespace CyveTix.Helpers
{
    public static class ServiceUrlConstants
    {
        public const string NotificationsOpened = "notificationopen";
        public const string ResendVerificationEmail = "resend-verification-email";
    }
}
