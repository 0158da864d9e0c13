/*
 * Wraps the transcoder REST service. Each public call builds a path from a token and an action,
 * relative to BASE_URL. It sends that path as a GET or a form POST through a preset WebClientEx
 * that carries the API key header. The JSON text then goes to TryParseResponse, which deserializes
 * it through Helper.DeserializeJson. Callers first trade a short token for an access token with
 * GetAccessToken, then pass that access token to the transcoder and state calls. WebClient errors
 * pass through unchanged, while parse failures become HttpParseException.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Web;
using SplitMediaLabs.Xsplit.AddinFramework.Classes;

namespace Brivavan
{
    internal class Api
    {
        #region Fields

        /// <summary>
        /// Taken from StaticClass.CheckConfig, which is given two key names and a default. Being
        /// static readonly, the value is fixed once the class initializes.
        /// </summary>
        public readonly static string BASE_URL = StaticClass.CheckConfig<string>("BRIVAVANAPIURL", "brivavanapiurl", "https://api.transcoding.example/api/v1/token/transcoders/");
        public readonly static string API_KEY = "YOUR_API_KEY";

        #endregion

        public static AccessTokenResponse GetAccessToken(string shortToken)
        {
            // The short token is URL-encoded because it becomes a path segment; e.g. token "a b"
            // yields "a+b/validate", resolved against BASE_URL.
            return SendPostRequest<AccessTokenResponse>(string.Format("{0}/validate", HttpUtility.UrlEncode(shortToken)));
        }

        public static TranscoderResponse GetTranscoder(string accessToken)
        {
            // No action suffix: the bare access-token path returns the transcoder record.
            return SendGetRequest<TranscoderResponse>(accessToken);
        }

        public static StateResponse GetState(string accessToken)
        {
            return SendGetRequest<StateResponse>(string.Format("{0}/state", accessToken));
        }

        public static StateResponse StartTranscoder(string accessToken)
        {
            return SendPostRequest<StateResponse>(string.Format("{0}/start", accessToken));
        }

        public static StateResponse StopTranscoder(string accessToken)
        {
            return SendPostRequest<StateResponse>(string.Format("{0}/stop", accessToken));
        }

        public static StateResponse ResetTranscoder(string accessToken)
        {
            return SendPostRequest<StateResponse>(string.Format("{0}/reset", accessToken));
        }

        #region Private Methods

        private static T SendGetRequest<T>(string request)
        {
            return SendGetRequest<T>(request, null);
        }

        private static T SendGetRequest<T>(string request, Dictionary<string, string> queries)
        {
            string jsonResponse;

            using (var webClient = GetPresetWebClient())
            {
                if (queries != null)
                {
                    foreach (var kv in queries)
                    {
                        webClient.QueryString.Add(kv.Key, kv.Value);
                    }
                }
                // WebClient combines the relative request with BaseAddress; an HTTP error status
                // throws WebException before any parsing.
                jsonResponse = webClient.DownloadString(request);
            }

            return TryParseResponse<T>(jsonResponse);
        }

        private static T SendPostRequest<T>(string request)
        {
            return SendPostRequest<T>(request, null);
        }

        private static T SendPostRequest<T>(string request, NameValueCollection queries)
        {
            string jsonResponse = null;

            WebClient webClient = null;

            if (queries == null)
            {
                // An empty collection still lets UploadValues send a POST form body; none of these
                // actions sends fields.
                queries = new NameValueCollection();
            }

            try
            {
                webClient = GetPresetWebClient();

                byte[] responseBytes = webClient.UploadValues(request, "POST", queries);

                // An empty or missing body leaves jsonResponse null, and that null is what
                // TryParseResponse receives.
                if (responseBytes != null && responseBytes.Length > 0)
                {
                    jsonResponse = Encoding.UTF8.GetString(responseBytes);
                }
            }
            finally
            {
                if (webClient != null)
                {
                    webClient.Dispose();
                }
            }

            return TryParseResponse<T>(jsonResponse);
        }

        /// <summary>
        /// Has two failure paths. A deserializer exception is wrapped with the cause kept as the
        /// inner exception. A null result throws with the raw response text as the message.
        /// </summary>
        private static T TryParseResponse<T>(string s)
        {
            T result = default(T);

            try
            {
                result = Brivavan.Helper.DeserializeJson<T>(s);
            }
            catch (Exception ex)
            {
                throw new HttpParseException("Error in deserialization of response.", ex);
            }

            // Reached for a JSON literal null, or for null input on the data-contract path, which
            // returns default instead of throwing.
            if (result == null)
            {
                throw new HttpParseException(s);
            }

            return result;
        }

        #endregion

        public static WebClient GetPresetWebClient()
        {
            // Creates a new client per call, and the sending method disposes it. The header sends
            // API_KEY under the name wsc-api-key.
            return new WebClientEx
            {
                BaseAddress = Api.BASE_URL,
                Headers = 
                {
                    { "wsc-api-key", Api.API_KEY },
                }
            };
        }
    }
}
