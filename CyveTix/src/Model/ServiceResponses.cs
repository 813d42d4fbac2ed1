/*
 * The shop API's short answers (keys are the property names): a plain success, the error body that
 * comes with 401, 412 and 500, the signed-in user, the app-version answer and the resend answer.
 */
namespace CyveTix.Model
{
    public class RSSuccess
    {
        public string status { get; set; }

        public string message { get; set; }

        /// <summary>
        /// Set when a share earned a badge.
        /// </summary>
        public int? badgeId { get; set; }
    }

    public class RSErrorRootObject
    {
        public RSError error { get; set; }
    }

    public class RSError
    {
        public string[] errormessage { get; set; }
    }

    public class RootUserObject
    {
        public User user { get; set; }

        public string message { get; set; }
    }

    /// <summary>
    /// Answer of student/app/version: the app version the server has.
    /// </summary>
    public class RootDeviceObject
    {
        public string app_version { get; set; }
    }

    public class ResendVerificationEmailResponseModel
    {
        public string message { get; set; }
    }
}
