/*
 * Sends HTTP requests for the entity API synchronously, blocking on each task's Result. Every
 * public method builds its request through a factory and hands it to Send, which may send it again
 * after a token refresh; ReadContent then returns the body or throws. The chunking variants loop
 * in ReadAllChunks, which keeps requesting with a continuation path until the server gives none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Obdalin.Apis.Services.ServicesModel;

namespace Obdalin.Apis.Services
{
    public partial class UserCredential
    {
        public string GetAsync(HttpClient httpClient, string url)
        {
            // The request comes from a factory rather than being passed in, because an
            // HttpRequestMessage cannot be sent twice and Send may need a second one after a
            // refresh.
            return ReadContent(Send(httpClient, () => new HttpRequestMessage(HttpMethod.Get, url)));
        }

        public IDictionary<string, string> GetAsyncWithChunkingData(HttpClient httpClient, string url)
        {
            return ReadAllChunks(httpClient, url, chunkUrl => new HttpRequestMessage(HttpMethod.Get, chunkUrl));
        }

        public string PostAsync(HttpClient httpClient, string url, string data)
        {
            return ReadContent(Send(httpClient, () => CreateRequest(HttpMethod.Post, url, data)));
        }

        public IDictionary<string, string> PostAsyncWithChunkingData(HttpClient httpClient, string url, string condition)
        {
            // The same condition body is sent again with every chunk request.
            return ReadAllChunks(httpClient, url, chunkUrl => CreateRequest(HttpMethod.Post, chunkUrl, condition));
        }

        public string UpdateAsync(HttpClient httpClient, string url, string data)
        {
            return ReadContent(Send(httpClient, () => CreateRequest(HttpMethod.Put, url, data)));
        }

        public string InsertAsync(HttpClient httpClient, string url, string data)
        {
            return ReadContent(Send(httpClient, () => CreateRequest(HttpMethod.Post, url, data)));
        }

        public string DeleteAsync(HttpClient httpClient, string url)
        {
            return ReadContent(Send(httpClient, () => new HttpRequestMessage(HttpMethod.Delete, url)));
        }

        public string DeleteAsync(string url, string condition)
        {
            // This overload builds a new client on each call instead of taking one.
            return ReadContent(Send(CreateHttpClient(), () => CreateRequest(HttpMethod.Delete, url, condition)));
        }

        private HttpRequestMessage CreateRequest(HttpMethod method, string url, string data)
        {
            // A null payload becomes an empty UTF-8 JSON body rather than no content.
            return new HttpRequestMessage(method, url) { Content = new StringContent(data ?? "", Encoding.UTF8, "application/json") };
        }

        /// <summary>
        /// A request refused for an expired access token is sent once more after the token is
        /// refreshed.
        /// </summary>
        private HttpResponseMessage Send(HttpClient httpClient, Func<HttpRequestMessage> createRequest)
        {
            var response = httpClient.SendAsync(createRequest()).Result;
            // Only one retry happens; a second Unauthorized answer is returned as it is to the
            // caller.
            if (response.StatusCode == HttpStatusCode.Unauthorized && !string.IsNullOrEmpty(RefreshToken))
            {
                RefreshAccessToken();
                RefreshHttpClient(httpClient);
                response = httpClient.SendAsync(createRequest()).Result;
            }
            return response;
        }

        private string ReadContent(HttpResponseMessage response)
        {
            string content = response.Content.ReadAsStringAsync().Result;
            if (IsSuccessed(response.StatusCode))
                return content;
            // A failure carries the status code and the body text in the message, for example
            // Error code: BadRequest, Message: followed by the body.
            throw new Exception("Error code: " + response.StatusCode + ", Message: " + content);
        }

        /// <summary>
        /// Reads the answer chunk by chunk (the server names the path to continue from) into
        /// "0", "1", ... An address the server does not know gives no chunk.
        /// </summary>
        private IDictionary<string, string> ReadAllChunks(HttpClient httpClient, string url, Func<string, HttpRequestMessage> createRequest)
        {
            IDictionary<string, string> result = new Dictionary<string, string>();
            ResponseChunk chunk = null;
            do
            {
                // The continuation is always appended to the original address, never to the
                // previous chunk's address; with url a?x=1 and path p/2 the next request goes to
                // a?x=1&PathToContinue=p%2F2.
                string chunkUrl = chunk == null ? url : url + (url.Contains("?") ? "&" : "?") + ResponseChunk.PATH_TO_CONTINUE_KEY + "=" + Uri.EscapeDataString(chunk.PathToContinue);
                var response = Send(httpClient, () => createRequest(chunkUrl));
                // A not-found answer ends the read with whatever was gathered so far, which is an
                // empty dictionary on the first request.
                if (response.StatusCode == HttpStatusCode.NotFound)
                    return result;
                string content = ReadContent(response);
                IEnumerable<string> values;
                // A missing continuation header gives an empty path, which marks the chunk as the
                // last one.
                chunk = new ResponseChunk(content, response.Headers.TryGetValues(ResponseChunk.PATH_TO_CONTINUE_KEY, out values) ? values.FirstOrDefault() : "");
                // Blank chunks take no key, so the keys stay 0, 1, 2 without gaps.
                if (!string.IsNullOrWhiteSpace(chunk.Content))
                    result.Add(result.Count.ToString(), chunk.Content);
            }
            while (!chunk.IsLast);
            return result;
        }
    }
}
