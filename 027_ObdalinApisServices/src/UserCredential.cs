/*
 * Holds one user's login state against a web API and builds the HTTP clients and URLs used to call
 * it. Authentication trades the exchange token for access and refresh tokens, sending the Base64
 * email in a Basic header. RefreshAccessToken swaps the refresh token for new ones and raises
 * PropertyChanged. CreateHttpClient() authenticates on first use and returns a client with the
 * access token as a Bearer header, and the one-argument request helpers build such a client for
 * each call. The GetUrl overloads join the base URL, the WBSage path and optional query pairs.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Obdalin.Serializer;
using Obdalin.CYTELIO.OM;
using System.ComponentModel;

namespace Obdalin.Apis.Services
{
    public partial class UserCredential : INotifyPropertyChanged
    {
        /// <summary>
        /// Only stores the values. No request is made until Authentication or a client-creating
        /// call runs.
        /// </summary>
        public UserCredential(string url, string email, string exchangeToken)
        {
            _url = url;
            _email = email;
            _exchangeToken = exchangeToken;
        }


        private string _url;
        public string Url => _url;
        private string _exchangeToken;
        public string ExchangeToken => _exchangeToken;
        private string _email;
        public string Email => _email;
        private string _refreshToken;
        public string RefreshToken => _refreshToken;
        private string _accessToken;
        public string AccessToken => _accessToken;
        /// <summary>
        /// Set true only after a successful token response. UpdateInfo and UpdateAccess change the
        /// tokens but leave this flag as it is.
        /// </summary>
        private bool _isAuthentication = false;
        public bool IsAuthentication => _isAuthentication;

        public void UpdateInfo(string accessToken, string refreshToken) 
        {
            _accessToken = accessToken;
            _refreshToken = refreshToken;
        }

        public string FormatEmail()
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(Email));
        }

        public bool Authentication()
        {

            // Uses the Basic-header client, with the Base64 email as the credential value, not the
            // Bearer client.
            var httpClient = CreateHttpClient(FormatEmail());

            // Url is joined with no separator, so it needs a trailing slash. .Result blocks the
            // calling thread until the response arrives.
            var response = httpClient.PostAsync(Url + "Token/Authentication", new FormUrlEncodedContent(new Dictionary<string, string>
                {

                    {"grant_type", "authorization_code"},

                    {"code", ExchangeToken},

                })).Result;


            // Only 200 and 201 count as success. Any other status throws with the code and body,
            // so this method returns true or throws and never returns false.
            if (IsSuccessed(response.StatusCode))
            {

                string jsonResult = response.Content.ReadAsStringAsync().Result;

                var jObject = JObject.Parse(jsonResult);
                _accessToken = (string)jObject["access_token"];
                _refreshToken = (string)jObject["refresh_token"];
                _isAuthentication = true;
                return true;
            }
            else
                throw new Exception("Not Authentication, Error code: "+response.StatusCode + ", Message: "+ response.Content.ReadAsStringAsync().Result );
        }

        public bool RefreshAccessToken()
        {
            var httpClient = CreateHttpClient(FormatEmail());

            // Uses the same endpoint as Authentication, but with grant_type refresh_token and the
            // stored RefreshToken. That value is null if no token was ever obtained.
            var response = httpClient.PostAsync(Url + "Token/Authentication", new FormUrlEncodedContent(new Dictionary<string, string>

                {

                    {"grant_type", "refresh_token"},

                    {"refresh_token", RefreshToken},

                })).Result;
            if (IsSuccessed(response.StatusCode))
            {

                string jsonResult = response.Content.ReadAsStringAsync().Result;

                var jObject = JObject.Parse(jsonResult);
                _accessToken = (string)jObject["access_token"];
                _refreshToken = (string)jObject["refresh_token"];
                _isAuthentication = true;
                // Listeners are told through the name "credential", which is not a property name,
                // so handlers must match on that string.
                NotifyPropertyChanged("credential");
                return true;
            }
            else
                throw new Exception(response.Content.ReadAsStringAsync().Result) ;
        }

        /// <summary>
        /// Builds a new HttpClient on every call; nothing is shared between calls.
        /// </summary>
        public HttpClient CreateHttpClient(string authorization)
        {
            HttpClient httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", authorization);
            return httpClient;
        }

        public HttpClient CreateHttpClient()
        {
            // The first request helper call triggers the token exchange. Later calls reuse the
            // stored access token without checking whether it has expired.
            if (IsAuthentication == false)
            {
                if (Authentication() == false)
                    return null;
            }
            
            HttpClientHandler clientHandler = new HttpClientHandler();
            clientHandler.AllowAutoRedirect = true;
            HttpClient httpClient = new HttpClient(clientHandler);
            // Allows a request to run for up to 30 minutes, well beyond HttpClient's 100-second
            // default.
            httpClient.Timeout = new TimeSpan(0, 30, 0);
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AccessToken);
            return httpClient;
        }

        /// <summary>
        /// Replaces only the Authorization header on an existing client. If the user is not
        /// authenticated, the client comes back unchanged.
        /// </summary>
        public HttpClient RefreshHttpClient(HttpClient oldHttpClient)
        {
            if (IsAuthentication)
            {
                oldHttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AccessToken);
            }
            return oldHttpClient;
        }

        public string GetUrl(string parameters)
        {
            return Url + "WBSage/"+parameters;
        }

        /// <summary>
        /// Pairs are joined by &amp; in the dictionary's enumeration order, with values appended as
        /// given. For example, "Items" with the single pair a=1 gives Url + "WBSage/Items?a=1". A
        /// null or empty dictionary adds no "?".
        /// </summary>
        public string GetUrl(string parameters, IDictionary<string, string> setupConditon)
        {
            if (setupConditon == null || setupConditon.Count == 0)
                return  GetUrl(parameters);
            else
                return Url + "WBSage/" + parameters + "?" + string.Join("&", setupConditon.Select(x => x.Key+"="+x.Value).ToArray());
        }

        /// <summary>
        /// Builds the query the same way as GetUrl, but on a URL the caller has already formed, so
        /// no WBSage prefix is added.
        /// </summary>
        private string GetUrlWithSettingFilter(string plainUrl, IDictionary<string, string> setupConditon)
        {
            if (setupConditon == null || setupConditon.Count == 0)
                return plainUrl;
            else
                return plainUrl + "?" + string.Join("&", setupConditon.Select(x => x.Key + "=" + x.Value).ToArray());
        }

        public string GetUrl(string parameters, BaseEntitySetting setting)
        {
            // With no setting, or with all three query-driving options at their neutral values,
            // the plain URL is returned. SendEntityLevel, IsValidate, IsTranslacteId and
            // IsReUpdateData never reach the URL.
            if (setting == null || (!setting.IsShowId && setting.GetEntityLevel == 0 && setting.StateGettingObj == ResultState.Normal))
            {
                return GetUrl(parameters);
            }
            else
            {
                Dictionary<string, string> setupConditon = new Dictionary<string, string>();

                // Example: IsShowId true, GetEntityLevel 2 and state Normal give the pairs
                // IsGetId=true and GetEntityLevel=2; StateGettingObj is left out.
                if (setting.IsShowId == true)
                {
                    setupConditon.Add("IsGetId", "true");
                }
                if (setting.GetEntityLevel > 0)
                {
                    setupConditon.Add("GetEntityLevel", setting.GetEntityLevel.ToString());
                }
                if (setting.StateGettingObj != ResultState.Normal)
                {
                    setupConditon.Add("StateGettingObj", setting.StateGettingObj.ToString());
                }
                
                return GetUrl(parameters, setupConditon);
            }
        }

        public string GetUrlWithSettingFilter(string plainUrl, BaseEntitySetting setting)
        {
            // Follows GetUrl(string, BaseEntitySetting) step for step but ends in the private
            // plain-URL overload.
            if (setting == null || (!setting.IsShowId && setting.GetEntityLevel == 0 && setting.StateGettingObj == ResultState.Normal))
            {
                return plainUrl;
            }
            else
            {
                Dictionary<string, string> setupConditon = new Dictionary<string, string>();

                if (setting.IsShowId == true)
                {
                    setupConditon.Add("IsGetId", "true");
                }
                if (setting.GetEntityLevel > 0)
                {
                    setupConditon.Add("GetEntityLevel", setting.GetEntityLevel.ToString());
                }
                if (setting.StateGettingObj != ResultState.Normal)
                {
                    setupConditon.Add("StateGettingObj", setting.StateGettingObj.ToString());
                }
                return GetUrlWithSettingFilter(plainUrl, setupConditon);
            }
        }

        /// <summary>
        /// Every other code counts as failure, including 204 No Content, redirects and errors.
        /// </summary>
        public bool IsSuccessed(System.Net.HttpStatusCode responseCode)
        {
            switch (responseCode)
            {
                case System.Net.HttpStatusCode.OK:
                case System.Net.HttpStatusCode.Created:
                    return true;
                default:
                    return false;
            }
        }

        public string GetAsync(string url)
        {
            // Each of these wrappers builds a fresh authenticated client through
            // CreateHttpClient() and hands it to the overload that takes an HttpClient.
            return GetAsync(CreateHttpClient(), url);
        }

        public IDictionary<string, string> GetAsyncWithChunkingData(string url)
        {
            return GetAsyncWithChunkingData(CreateHttpClient(), url);
        }

        public string PostAsync(string url)
        {
            return PostAsync(CreateHttpClient(), url);
        }
        public string PostAsync(HttpClient httpClient, string url)
        {
            return PostAsync(httpClient, url, "");
        }

        public IDictionary<string, string> PostAsync(string url, string condition)
        {
            // Unlike the one-argument PostAsync, this returns a dictionary, taken from
            // PostAsyncWithChunkingData.
            return PostAsyncWithChunkingData(CreateHttpClient(), url, condition);
        }

        public string UpdateAsync(string url, string data)
        {
            return UpdateAsync(CreateHttpClient(), url, data);
        }

        public string InsertAsync(string url, string data)
        {
            return InsertAsync(CreateHttpClient(), url, data);
        }

        public string DeleteAsync(string url)
        {
            return DeleteAsync(CreateHttpClient(), url);
        }

        /// <summary>
        /// Always returns true and leaves IsAuthentication untouched. A client built afterwards
        /// still runs Authentication if it had not succeeded before.
        /// </summary>
        public bool UpdateAccess(string accessToken, string refreshToken , string email)
        {
            _refreshToken = refreshToken;
            _accessToken = accessToken;
            _email = email;
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

    }


}
