using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using NetOpenX.Rest.Client.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace NetOpenX.Rest.Client.BLL
{
    /// <summary>
    /// The session with the REST service: logs in for a bearer token, sends every manager's request
    /// with it, and logs out.
    /// </summary>
    public class oAuth2
    {
        /// <summary>
        /// Null properties are left out of request bodies. Enums are written and read as their
        /// names, not numbers.
        /// </summary>
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            Converters = { new StringEnumConverter() }
        };

        private readonly HttpClient _client;

        private string _token;

        /// <param name="baseUrl">Address of the service, e.g. http://localhost:7070</param>
        /// <param name="timeout">Seconds to wait for each answer.</param>
        public oAuth2(string baseUrl, int timeout)
        {
            // The trailing slash is forced so that relative paths like api/login are appended to
            // the base instead of replacing its last segment.
            _client = new HttpClient { BaseAddress = new Uri(baseUrl.TrimEnd('/') + "/"), Timeout = TimeSpan.FromSeconds(timeout) };
        }

        public RestResult<string> Login(JLogin login)
        {
            var result = Send<string>(HttpMethod.Post, "api/login", login);
            // A failed login also clears any earlier token, so later calls go without an
            // Authorization header.
            _token = result.IsSuccessful ? result.Data : null;
            return result;
        }

        public RestResult<string> LogOut()
        {
            var result = Send<string>(HttpMethod.Post, "api/logout", null);
            // The token is dropped even when logout fails.
            _token = null;
            return result;
        }

        internal RestResult<T> Send<T>(HttpMethod method, string path, object body)
        {
            try
            {
                var request = new HttpRequestMessage(method, path);
                if (_token != null)
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _token);
                if (body != null)
                    request.Content = new StringContent(JsonConvert.SerializeObject(body, JsonSettings), Encoding.UTF8, "application/json");
                // .Result blocks the caller. Failures arrive wrapped in AggregateException, which
                // is caught below.
                using (var response = _client.SendAsync(request).Result)
                {
                    string text = response.Content.ReadAsStringAsync().Result;
                    try
                    {
                        // An empty body deserializes to null. That case and an unparseable body
                        // both become an error holding the HTTP status, e.g. "500 Internal Server
                        // Error".
                        return JsonConvert.DeserializeObject<RestResult<T>>(text, JsonSettings)
                            ?? new RestResult<T> { ErrorDesc = (int)response.StatusCode + " " + response.ReasonPhrase };
                    }
                    catch (JsonException)
                    {
                        return new RestResult<T> { ErrorDesc = (int)response.StatusCode + " " + response.ReasonPhrase };
                    }
                }
            }
            catch (AggregateException ex)
            {
                // Network errors and timeouts come back in ErrorDesc instead of being thrown.
                // Other exception types still propagate.
                return new RestResult<T> { ErrorDesc = ex.GetBaseException().Message };
            }
        }
    }
}
