/*
 * Sends one HTTP request through a single shared client, with an optional JSON body and bearer
 * token, and wraps whatever happens into an ObjectOperationResult of the expected type instead of
 * letting it escape as an exception.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Models.Models;
using Newtonsoft.Json;

namespace LogicCollection
{
    internal static class RequestHandler
    {
        /// <summary>
        /// Created once and reused by every Send call in the process.
        /// </summary>
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// A request that throws gives the exception's result, an answer that is not a success
        /// gives its body as the error message, a success gives the parsed body.
        /// </summary>
        internal static async Task<ObjectOperationResult<T>> Send<T>(HttpMethod method, string url, object body, string token)
        {
            try
            {
                var request = new HttpRequestMessage(method, url);

                // A null body sends the request with no content at all.
                if (body != null)
                {
                    request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                }

                // A null token leaves out the Authorization header.
                if (token != null)
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                }

                var response = await client.SendAsync(request);
                // The body is read before the status check, so a failed answer can still hand its
                // text back.
                var text = await response.Content.ReadAsStringAsync();

                if (!response.IsSuccessStatusCode)
                {
                    return new ObjectOperationResult<T>(false, true, text);
                }

                return new ObjectOperationResult<T>(JsonConvert.DeserializeObject<T>(text));
            }
            catch (Exception ex)
            {
                // The try covers JSON parsing too, so a body that fails to deserialize into T ends
                // up here.
                return new ObjectOperationResult<T>(ex);
            }
        }
    }
}
