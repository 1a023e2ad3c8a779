/*
 * Activates and deactivates the app's license against a remote server, returning a (success,
 * message, title) tuple for display. Both operations first call the inherited GetToken. They then
 * POST an empty body to a server path, sending the credentials, the machine's hard-drive serial
 * from LicenseProvider and a UTC timestamp as request headers. The status string in the JSON reply
 * decides whether local state is updated through LicenseProvider and AppDataManager. Timeouts,
 * network errors and parse errors are turned into an unexpected-error tuple rather than thrown.
 */
using Constants;
using Managers;
using Models;
using Newtonsoft.Json.Linq;
using Services;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Frameworks
{
    public class LicenseService : BaseService
    {
        #region Fields

        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safe mode builds the single instance once, on the
        /// first read of Instance. The private constructor keeps this the only way to get an
        /// instance.
        /// </summary>
        private static readonly Lazy<LicenseService> _instance = new Lazy<LicenseService>(() => new LicenseService());

        #endregion

        #region Properties

        public static LicenseService Instance => _instance.Value;

        #endregion

        #region Constructors

        private LicenseService() { }

        #endregion

        #region Methods

        /// <summary>
        /// Succeeds only when the token call succeeds, the server returns a success status code and
        /// the JSON status equals exactly Activated. Any other status text is handed back as the
        /// message.
        /// </summary>
        public async Task<(bool success, string message, string title)> Activate(string email, string activationCode)
        {
            try
            {
                // A failed token request stops here, before any activation request is sent, and
                // its message is passed through unchanged.
                var token = await GetToken(email, activationCode);
                if (!token.success)
                {
                    return (false, token.message, StringConstants.ActivationErrorTitle);
                }

                var baseUrl = $"{StringConstants.BaseUrl}{StringConstants.ActivationUri}";
                // The serial is both sent to the server and stored below as HardwareId, tying the
                // activation to this machine.
                var hardDriveSerial = LicenseProvider.Instance.HardDriveSerial;

                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("email", email);
                    client.DefaultRequestHeaders.Add("activationCode", activationCode);
                    client.DefaultRequestHeaders.Add("hardDriveSerial", hardDriveSerial);
                    // The timestamp is UTC with millisecond precision in a fixed pattern, so the
                    // server gets the same layout on any locale.
                    client.DefaultRequestHeaders.Add("activationDate", $"{DateTime.UtcNow:yyyy-MM-dd HH:mm:ss.fff}");

                    // When the 30-second timeout expires, HttpClient raises TaskCanceledException,
                    // which the first catch turns into the unexpected-error result.
                    client.Timeout = TimeSpan.FromSeconds(30);
                    var response = await client.PostAsync(baseUrl, null);

                    if (response.IsSuccessStatusCode)
                    {
                        // Read and parse the response content
                        var responseData = await response.Content.ReadAsStringAsync();
                        // A non-JSON body makes Parse throw, and a reply with no status field
                        // makes the next line throw; both end in the general catch.
                        var jsonResponse = JObject.Parse(responseData);

                        // Extract the status
                        var status = jsonResponse["status"].ToString();

                        if (status == "Activated")
                        {
                            // Local state changes only after the server confirms: LicenseProvider
                            // records the activation, then AppDataManager stores the email, code,
                            // serial and timestamps.
                            LicenseProvider.Instance.SaveActivation();

                            AppDataManager.Instance.Activate(new AppData
                            {
                                Email = email,
                                ActivationCode = activationCode,
                                ActivationDate = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                HardwareId = hardDriveSerial,
                                LastInternetAccess = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff")
                            });
                            return (true, StringConstants.ActivationSuccessfulMessage, StringConstants.ActivationSuccessfulTitle);
                        }
                        // The status is returned verbatim, so whatever text the server sends
                        // becomes the message shown.
                        return (false, $"{status}", StringConstants.ActivationFailedTitle);
                    }
                    else
                    {
                        return (false, StringConstants.ActivationFailedMessage, StringConstants.ActivationFailedTitle);
                    }
                }
            }
            catch (TaskCanceledException)
            {
                return (false, StringConstants.UnexpectedErrorMessage, StringConstants.UnexpectedErrorTitle);
            }
            catch (Exception)
            {
                return (false, StringConstants.UnexpectedErrorMessage, StringConstants.UnexpectedErrorTitle);
            }
        }

        /// <summary>
        /// Follows the same steps as Activate, but posts to the deactivation path with a reason
        /// header and expects the status Deactivated. Its messages and titles are inline literals
        /// rather than StringConstants.
        /// </summary>
        public async Task<(bool success, string message, string title)> Deactivate(string email, string activationCode, string reason)
        {
            try
            {
                var token = await GetToken(email, activationCode);
                if (!token.success)
                {
                    return (false, token.message, "Activation Error");
                }

                var baseUrl = $"{StringConstants.BaseUrl}{StringConstants.DeactivationUri}";
                var hardDriveSerial = LicenseProvider.Instance.HardDriveSerial;

                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Add("email", email);
                    client.DefaultRequestHeaders.Add("activationCode", activationCode);
                    client.DefaultRequestHeaders.Add("hardDriveSerial", hardDriveSerial);
                    client.DefaultRequestHeaders.Add("deactivationDate", $"{DateTime.UtcNow:yyyy-MM-dd HH:mm:ss.fff}");
                    // A null reason is sent as an empty header value.
                    client.DefaultRequestHeaders.Add("deactivationReason", reason ?? "");

                    client.Timeout = TimeSpan.FromSeconds(30);
                    var response = await client.PostAsync(baseUrl, null);

                    if (response.IsSuccessStatusCode)
                    {
                        // Read and parse the response content
                        var responseData = await response.Content.ReadAsStringAsync();
                        var jsonResponse = JObject.Parse(responseData);

                        // Extract the status
                        var status = jsonResponse["status"].ToString();

                        if (status == "Deactivated")
                        {
                            // RemoveRegistry runs on every server answer that reaches this point:
                            // deactivated, refused with another status, or a non-success code. It
                            // is skipped only when the token step fails or an exception is thrown.
                            AppDataManager.Instance.RemoveRegistry();
                            // The AppData passed carries only IsDeactivated set to true.
                            AppDataManager.Instance.Deactivate(new AppData
                            {
                                IsDeactivated = true
                            });
                            return (true,
                                "Your software has been deactivated. You no longer have access to all the features. Please contact support for assistance.",
                                "Deactivation Complete");
                        }
                        AppDataManager.Instance.RemoveRegistry();
                        return (false, $"{status}", "Activation Failed");
                    }
                    else
                    {
                        AppDataManager.Instance.RemoveRegistry();
                        return (false,
                            "Activation failed. Please check your activation code and associated email, then try again. If the problem persists, contact support.",
                            "Activation Failed");
                    }
                }
            }
            catch (TaskCanceledException)
            {
                return (false, "An unexpected error has occurred. Please try again later. If the issue persists, contact support.", "Unexpected Error");
            }
            catch (Exception)
            {
                return (false, "An unexpected error has occurred. Please try again later. If the issue persists, contact support.", "Unexpected Error");
            }
        }

        #endregion
    }
}
