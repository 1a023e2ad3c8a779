/*
 * Talks to the license server after activation: it reports check-ins, syncs practice session
 * counts, and asks whether a license is deactivated or is a developer license. Each method takes
 * the stored AppData, gets a token through the inherited GetToken, uses a fresh HttpClient with a
 * 30-second timeout and returns a (success, message, title) tuple. CheckIn and SyncSessions POST
 * an empty body with the data in headers and compare the JSON status text. CheckDeactivation and
 * CheckIsDeveloper send the token as a bearer header and pass the identifiers in an escaped query
 * string. Only CheckDeactivation catches exceptions; the other methods let them reach the caller.
 */
using Constants;
using Managers;
using Models;
using Newtonsoft.Json.Linq;
using Services;
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace Frameworks
{
    public class TrackerService : BaseService
    {
        #region Fields

        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safe mode creates the single instance on the first
        /// read of Instance; the private constructor blocks any other instance.
        /// </summary>
        private static readonly Lazy<TrackerService> _instance = new Lazy<TrackerService>(() => new TrackerService());

        #endregion

        #region Properties

        public static TrackerService Instance => _instance.Value;

        #endregion

        #region Constructors

        private TrackerService() { }

        #endregion

        #region Methods

        /// <summary>
        /// Reports that the app is running on this machine. Success requires the exact status
        /// CheckIn Successful. Nothing here catches exceptions, so a timeout, network failure or
        /// malformed reply reaches the caller.
        /// </summary>
        public async Task<(bool success, string message, string title)> CheckIn(AppData appData)
        {
            // Get JWT token
            var token = await GetToken(appData.Email, appData.ActivationCode);
            if (!token.success)
            {
                return (false, token.message, StringConstants.ActivationErrorTitle);
            }

            using (var client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(30);

                client.DefaultRequestHeaders.Add("email", appData.Email);
                client.DefaultRequestHeaders.Add("activationCode", appData.ActivationCode);
                client.DefaultRequestHeaders.Add("hardDriveSerial", appData.HardwareId);
                // lastLogin is the UTC time of this call, in the same millisecond pattern used at
                // activation.
                client.DefaultRequestHeaders.Add("lastLogin", $"{DateTime.UtcNow:yyyy-MM-dd HH:mm:ss.fff}");

                var baseUrl = $"{StringConstants.BaseUrl}{StringConstants.CheckInUri}";
                var response = await client.PostAsync(baseUrl, null);

                if (response.IsSuccessStatusCode)
                {
                    // Read and parse the response content
                    var responseData = await response.Content.ReadAsStringAsync();
                    var jsonResponse = JObject.Parse(responseData);

                    // Extract the status
                    var status = jsonResponse["status"].ToString();
                    if (status == "CheckIn Successful")
                    {
                        // The AppData passed carries only LastInternetAccess, set to the current
                        // UTC time.
                        AppDataManager.Instance.CheckIn(new AppData
                        {
                            LastInternetAccess = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff")
                        });
                        return (true, string.Empty, string.Empty);
                    }
                    else
                    {
                        return (false, status, "Error");
                    }
                }
                else
                {
                    // Non-success HTTP codes are not told apart; each one gives the same retry
                    // message.
                    return (false, "Please try again", "Error");
                }
            }
        }

        /// <summary>
        /// Uploads the stored vowel and affirmation session counts as header values. On the status
        /// Sessions Successfully Synced it calls AppDataManager.SyncSessions with IsCheckIn set to
        /// false. Like CheckIn, it lets exceptions reach the caller.
        /// </summary>
        public async Task<(bool success, string message, string title)> SyncSessions(AppData appData)
        {
            // Get JWT token
            var token = await GetToken(appData.Email, appData.ActivationCode);
            if (!token.success)
            {
                return (false, token.message, StringConstants.ActivationErrorTitle);
            }

            using (var client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(30);

                client.DefaultRequestHeaders.Add("email", appData.Email);
                client.DefaultRequestHeaders.Add("activationCode", appData.ActivationCode);
                client.DefaultRequestHeaders.Add("hardDriveSerial", appData.HardwareId);
                // The counts are sent as their ToString text; for example, a count of 12 becomes
                // the header value 12.
                client.DefaultRequestHeaders.Add("vowelSessions", appData.VowelCounts.ToString());
                client.DefaultRequestHeaders.Add("affirmationSessions", appData.AffirmationCounts.ToString());

                var baseUrl = $"{StringConstants.BaseUrl}{StringConstants.SyncSessionsUri}";
                var response = await client.PostAsync(baseUrl, null);

                if (response.IsSuccessStatusCode)
                {
                    // Read and parse the response content
                    var responseData = await response.Content.ReadAsStringAsync();
                    var jsonResponse = JObject.Parse(responseData);

                    // Extract the status
                    var status = jsonResponse["status"].ToString();

                    if (status == "Sessions Successfully Synced")
                    {
                        AppDataManager.Instance.SyncSessions(new AppData
                        {
                            IsCheckIn = false
                        });
                        return (true, string.Empty, string.Empty);
                    }
                    else
                    {
                        return (false, status, "Error");
                    }
                }
                else
                {
                    return (false, "Please try again", "Error");
                }
            }
        }

        /// <summary>
        /// Checks whether the specified license (identified by email, activation code, and hard drive serial)
        /// has been deactivated on the server. Returns (success flag, detail message, UI title).
        /// The success flag is true only when the call succeeded and the license is deactivated.
        /// </summary>
        public async Task<(bool success, string message, string title)> CheckDeactivation(AppData appData)
        {
            // Everything, including the token call, runs inside this try block, and the final
            // catch takes any Exception, so this method returns a tuple instead of throwing.
            try
            {
                // Validate input parameters
                if (appData == null ||
                    string.IsNullOrWhiteSpace(appData.Email) ||
                    string.IsNullOrWhiteSpace(appData.ActivationCode) ||
                    string.IsNullOrWhiteSpace(appData.HardwareId))
                {
                    // Incomplete data is rejected before any network traffic, so no request is
                    // built with an empty identifier.
                    return (false, "License information is incomplete.", "Activation Error");
                }

                // 1. Get a valid JWT token for the given credentials
                var token = await GetToken(appData.Email, appData.ActivationCode);
                if (!token.success)
                    return (false, token.message, "Activation Error");

                // 2. Build and send the request
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(30);
                    // The bearer value is taken from the message field of the token tuple.
                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token.message);

                    // EscapeDataString percent-encodes reserved characters so they cannot split
                    // the query. For example, an activation code A+B&C becomes A%2BB%26C;
                    // unescaped, the plus could be read as a space and the ampersand would start a
                    // new parameter.
                    var uri = $"{StringConstants.BaseUrl}{StringConstants.CheckDeactivationUri}" +
                              $"?email={Uri.EscapeDataString(appData.Email)}" +
                              $"&activationCode={Uri.EscapeDataString(appData.ActivationCode)}" +
                              $"&hardwareId={Uri.EscapeDataString(appData.HardwareId)}";

                    var response = await client.GetAsync(uri);

                    // 3. Handle the HTTP response
                    if (response.IsSuccessStatusCode)
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        using (var jsonDoc = JsonDocument.Parse(content))
                        {
                            var root = jsonDoc.RootElement;
                            
                            // Check if the isDeactivated property exists and has a valid value
                            if (!root.TryGetProperty("isDeactivated", out var isDeactivatedProp) || 
                                (isDeactivatedProp.ValueKind != JsonValueKind.True && 
                                 isDeactivatedProp.ValueKind != JsonValueKind.False))
                            {
                                return (false, "Invalid license status response from server.", "Server Error");
                            }
                            
                            var isDeactivated = isDeactivatedProp.GetBoolean();

                            // Get status field - use safely with null check
                            string statusString;
                            // The field is looked up as Status with a capital S, and
                            // TryGetProperty is case-sensitive, so a lower-case status field falls
                            // back to Unknown status.
                            if (root.TryGetProperty("Status", out var statusProp) && 
                                statusProp.ValueKind == JsonValueKind.String)
                            {
                                statusString = statusProp.GetString() ?? "Unknown status";
                            }
                            else
                            {
                                statusString = "Unknown status"; // Default value if status property is missing
                            }
                            
                            // These two server texts map to fixed messages and return before
                            // SetDeactivationStatus, so a missing user or license does not touch
                            // the stored flag.
                            if (statusString == "User not available")
                                return (false, "User does not exist.", "User Not Found");
                            
                            if (statusString == "License not found")
                                return (false, "No license found for this user.", "License Not Found");

                            // The server's answer is stored whether it is true or false.
                            AppDataManager.Instance.SetDeactivationStatus(isDeactivated);
                            
                            string title = isDeactivated ? "License Deactivated" : "License Active";
                            // success carries isDeactivated, not whether the call worked. An
                            // active license returns false with the title License Active, so
                            // callers need the title to tell it apart from an error.
                            return (isDeactivated, statusString, title);
                        }
                    }

                    // A 500 gets its own message; every other non-success code falls through to
                    // the generic one.
                    if (response.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                        return (false, "Internal Server Error. Please try again later.", "Server Error");

                    return (false, "Unexpected response from server.", "Error");
                }
            }
            catch (TaskCanceledException)
            {
                return (false, "Unable to verify the license status at this time.", "Connection Error");
            }
            catch (HttpRequestException)
            {
                return (false, "Unable to verify the license status at this time.", "Connection Error");
            }
            catch (Exception)
            {
                return (false, "Unable to verify the license status at this time.", "Error");
            }
        }

        /// <summary>
        /// Asks whether the license is a developer license, using the same bearer header and query
        /// layout as CheckDeactivation. success is true only for a developer. There is no try
        /// block, so a null appData, a timeout or a bad reply throws to the caller.
        /// </summary>
        public async Task<(bool success, string message, string title)> CheckIsDeveloper(AppData appData)
        {
            // Get JWT token
            var token = await GetToken(appData.Email, appData.ActivationCode);
            if (!token.success)
                return (false, token.message, "Activation Error");

            using (var client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(30);

                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token.message);

                var uri = $"{StringConstants.BaseUrl}{StringConstants.CheckIsDeveloperUri}" +
                          $"?email={Uri.EscapeDataString(appData.Email)}" +
                          $"&activationCode={Uri.EscapeDataString(appData.ActivationCode)}" +
                          $"&hardwareId={Uri.EscapeDataString(appData.HardwareId)}";

                var response = await client.GetAsync(uri);
                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    using (var jsonDoc = JsonDocument.Parse(content))
                    {
                        var root = jsonDoc.RootElement;

                        // A missing isDeveloper counts as false, but a present value that is not a
                        // boolean makes GetBoolean throw InvalidOperationException.
                        bool isDeveloper = root.TryGetProperty("isDeveloper", out var devProp) && devProp.GetBoolean();
                        // A Status that is present but not a string makes GetString throw, while a
                        // JSON null falls back to Unknown status.
                        string statusString = root.TryGetProperty("Status", out var statusProp) ? statusProp.GetString() ?? "Unknown status" : "Unknown status";
                        // The title is chosen before the two not-found checks, which return their
                        // own titles when they match.
                        string title = isDeveloper ? "Developer License" : "Regular License";

                        if (statusString == "User not available")
                            return (false, "User does not exist.", "User Not Found");

                        if (statusString == "License not found")
                            return (false, "No license found for this user.", "License Not Found");

                        return (isDeveloper, statusString, title);
                    }
                }

                if (response.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                    return (false, "Internal Server Error. Please try again later.", "Server Error");

                return (false, "Unexpected response from server.", "Error");
            }
        }

        #endregion
    }
}
