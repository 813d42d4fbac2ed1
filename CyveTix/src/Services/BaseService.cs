/*
 * Shared base for the service classes, giving them one way to report a failed web request to the
 * user.
 */
using System.Net;
using MvvmCross;
using MvvmCross.Logging;

namespace CyveTix.Services
{
    public class BaseService
    {
        public void HandleWebException(WebException webException)
        {
            MvxLogExtensions.Trace(Mvx.IoCProvider.Resolve<IMvxLog>(), webException.Message);
            // A connection failure shows the exception's own message as the alert body; any other
            // status gets the generic localized service error instead.
            if (webException.Status == WebExceptionStatus.ConnectFailure)
            {
                RSCommonUtility.DisplayAlert(webException.Message, RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
                return;
            }
            RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("CommonService_Error_Message"), RSCommonUtility.GetLocalizedString("Common_Error_Title"), RSCommonUtility.GetLocalizedString("Common_Error_OkBtn"));
        }

     
    }
}
