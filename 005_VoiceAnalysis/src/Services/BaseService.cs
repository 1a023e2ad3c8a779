using System;
using System.Net.Http;
using System.Threading.Tasks;
using Constants;
using Newtonsoft.Json.Linq;

namespace Services
{
    /// <summary>
    /// The common part of the licence server's services: the token that every request needs.
    /// </summary>
    public class BaseService
    {
        /// <summary>
        /// Asks the server for a token for these credentials. On success the message is the token;
        /// otherwise it says why there is none.
        /// </summary>
        protected async Task<(bool success, string message)> GetToken(string email, string activationCode)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(30);
                    client.DefaultRequestHeaders.Add("email", email ?? "");
                    client.DefaultRequestHeaders.Add("activationCode", activationCode ?? "");
                    var response = await client.PostAsync($"{StringConstants.BaseUrl}{StringConstants.TokenUri}", null);
                    string content = await response.Content.ReadAsStringAsync();
                    JObject json = string.IsNullOrWhiteSpace(content) ? new JObject() : JObject.Parse(content);

                    if (response.IsSuccessStatusCode && json["token"] != null)
                        return (true, json["token"].ToString());
                    return (false, json["message"]?.ToString() ?? StringConstants.ActivationFailedMessage);
                }
            }
            catch (Exception)
            {
                return (false, StringConstants.ServerUnreachableMessage);
            }
        }
    }
}
