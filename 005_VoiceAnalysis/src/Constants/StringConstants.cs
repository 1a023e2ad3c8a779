/*
 * Holds, in one place, the request paths sent to the licence server and the titles and messages
 * shown for its answers.
 */
using Voice_Analysis;

namespace Constants
{
    /// <summary>
    /// The licence server's address, its request paths, and the texts shown for its answers.
    /// </summary>
    public static class StringConstants
    {
        /// <summary>
        /// This is read from the settings on every access, so a changed setting applies to the next
        /// request. BaseService appends the paths below directly, with no separator, so this value
        /// must end with a slash.
        /// </summary>
        public static string BaseUrl => Settings1.Default.GFBaseUrl;

        public const string TokenUri = "api/auth/token";
        public const string ActivationUri = "api/license/activate";
        public const string DeactivationUri = "api/license/deactivate";
        public const string CheckInUri = "api/tracker/check-in";
        public const string SyncSessionsUri = "api/tracker/sync-sessions";
        public const string CheckDeactivationUri = "api/tracker/check-deactivation";
        public const string CheckIsDeveloperUri = "api/tracker/check-developer";

        public const string ActivationErrorTitle = "Activation Error";
        public const string ActivationFailedTitle = "Activation Failed";
        /// <summary>
        /// GetToken falls back to this text when the server fails or gives no token and its reply
        /// carries no message of its own.
        /// </summary>
        public const string ActivationFailedMessage = "Activation failed. Please check your activation code and associated email, then try again. If the problem persists, contact support.";
        public const string ActivationSuccessfulTitle = "Activation Successful";
        public const string ActivationSuccessfulMessage = "Your software has been activated. Thank you.";
        public const string UnexpectedErrorTitle = "Unexpected Error";
        public const string UnexpectedErrorMessage = "An unexpected error has occurred. Please try again later. If the issue persists, contact support.";
        /// <summary>
        /// GetToken returns this for any exception during the request, a 30-second timeout
        /// included.
        /// </summary>
        public const string ServerUnreachableMessage = "The licence server cannot be reached. Please check your internet connection and try again.";
    }
}
