/*
 * Holds the shared request state for Google API callers: the static API key, the bearer token,
 * kind, ID, base URL, HTTP method and the last error. Request builds the URL from a base, a path,
 * the caller's query parameters and the key, and returns the reply body as text. Subclasses set
 * _strMethod before a call and set it back to "GET" afterwards, because Request reads it on each
 * call. The static helpers turn a DateTime into an offset date string and parse one back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace NorlaLio.GoogleClass
{
    public class GoogleRequestClass
    {
        /// <summary>
        /// Static, so one key is shared by all instances.
        /// </summary>
        static internal string ApiKey = "YOUR_GOOGLE_API_KEY";

        public string strKind;
        public string strGoogleID;
        internal bool bModifed;
        /// <summary>
        /// Cleared at the start of each Request and set again only when that call fails.
        /// </summary>
        public bool RequestError;
        public Exception Error;

        internal string _strApiUrl;
        /// <summary>
        /// Read by every Request call; the callers shown set "PUT" or "DELETE" and then restore
        /// "GET".
        /// </summary>
        internal string _strMethod = "GET";

        /// <summary>
        /// Empty by default, in which case the header is sent as "Bearer " with no token.
        /// </summary>
        internal string AuthToken = "";

        internal void RefreshToken()
        {
        }

        public GoogleRequestClass()
        {
            bModifed = false;
            RequestError = false;
        }

        public virtual void init(string pstrUser, string pstrPassword)
        {
        }

        public string GetAuthToken()
        {
            return AuthToken;
        }
        public void SetToken(string pstrToken)
        {
            AuthToken = pstrToken;
        }

        /// <summary>
        /// Changes the static key, so later requests from every instance use it.
        /// </summary>
        public void SetApiKey(string pstrApiKey)
        {
            ApiKey = pstrApiKey;
        }

        /// <summary>
        /// Accepts a server certificate only when there are no SSL policy errors; any error makes
        /// the call throw, which the catch in Request records.
        /// </summary>
        internal bool AcceptAllCertifications(object sender, X509Certificate certification, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Sends a GET (or the method in _strMethod); a non-empty pstrJson goes as the body, with
        /// POST in place of GET. Returns the body, or null on any failure with RequestError and
        /// Error set.
        /// </summary>
        public virtual string Request(string pstrApiUrl, string pstrRequest, List<string> pUrlParam, string pstrHeaderValue, string pstrJson)
        {
            RequestError = false;
            // Each parameter is followed by "&" and the key is appended last. For example, a path
            // of "primary/events" with parameters ["timeMax=a", "timeMin=b"] gives base +
            // "primary/events?timeMax=a&timeMin=b&key=K". Parameters must already be URL-encoded.
            string url = pstrApiUrl + pstrRequest + "?";
            if (pUrlParam != null)
            {
                foreach (string param in pUrlParam)
                {

                    url = url + param + "&";
                }
            }
            url = url + "key=" + ApiKey;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                // Sets a process-wide callback on ServicePointManager, so it applies to every
                // later HTTPS request in the process, not just this one.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(AcceptAllCertifications);

                request.Method = _strMethod;
                request.Headers.Add("Authorization: Bearer " + AuthToken);
                if (!string.IsNullOrEmpty(pstrHeaderValue))
                {
                    // Headers.Add(string) expects the "Name: value" form.
                    request.Headers.Add(pstrHeaderValue);
                }
                if (!string.IsNullOrEmpty(pstrJson))
                {
                    byte[] data = System.Text.Encoding.UTF8.GetBytes(pstrJson);
                    // Only GET is turned into POST, so a body sent with PUT stays PUT.
                    if (_strMethod == "GET")
                        request.Method = "POST";
                    request.ContentType = "application/json; charset=UTF-8";
                    request.UserAgent = "Google APIs Explorer";
                    request.Accept = "application/json";
                    // The length is the UTF-8 byte count, not the character count: "é" counts as
                    // 2.
                    request.ContentLength = data.Length;
                    request.CookieContainer = new CookieContainer();
                    request.KeepAlive = false;
                    request.ProtocolVersion = HttpVersion.Version10;
                    Stream stream = request.GetRequestStream();
                    stream.Write(data, 0, data.Length);
                    stream.Close();
                }
                // The response is read as UTF-8, the encoding of the services' JSON replies.
                var encode = System.Text.Encoding.UTF8;
                // GetResponse throws on an error status, so such replies end in the catch and
                // return null.
                StreamReader readerResults = new StreamReader(request.GetResponse().GetResponseStream(), encode);

                return readerResults.ReadToEnd();
            }
            catch (Exception e)
            {
                RequestError = true;
                Error = e;
            }
            return null;
        }

        /// <summary>
        /// Appends the date's own offset: +00:00 for a UTC DateTime, otherwise the machine's local
        /// offset at that date. For example 2021-3-5 9:07:04 in Brussels gives
        /// "2021-03-05T09:07:04+01:00". The year is not padded.
        /// </summary>
        public static string ConvertToGoogleUrlDateFormat(DateTime pDate)
        {
            TimeSpan offset = pDate.Kind == DateTimeKind.Utc ? TimeSpan.Zero : TimeZoneInfo.Local.GetUtcOffset(pDate);
            // TimeSpan formatting drops the sign, so it is added here: -5 hours gives "-05:00",
            // and zero gives "+00:00".
            string zone = (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString("hh\\:mm");
            string oReturn = pDate.Year + "-";
            // Month, day, hour, minute and second are padded to two digits by hand: 3 gives "03",
            // and 12 stays "12".
            if (pDate.Month < 10)
            {
                oReturn = oReturn + "0" + pDate.Month + "-";
            }
            else
            {
                oReturn = oReturn + pDate.Month + "-";
            }
            if (pDate.Day < 10)
            {
                oReturn = oReturn + "0" + pDate.Day + "T";
            }
            else
            {
                oReturn = oReturn + pDate.Day + "T";
            }
            if (pDate.Hour < 10)
            {
                oReturn = oReturn + "0" + pDate.Hour + ":";
            }
            else
            {
                oReturn = oReturn + pDate.Hour + ":";
            }
            if (pDate.Minute < 10)
            {
                oReturn = oReturn + "0" + pDate.Minute + ":";
            }
            else
            {
                oReturn = oReturn + pDate.Minute + ":";
            }
            if (pDate.Second < 10)
            {
                oReturn = oReturn + "0" + pDate.Second + zone;
            }
            else
            {
                oReturn = oReturn + pDate.Second + zone;
            }
            return oReturn;
        }
        public static DateTime ConvertGoogleDateFormatToDateTime(string pstrGoogleDate)
        {
            // A date-only string such as "2021-03-05" has no 'T', so splitDate[1] throws an
            // IndexOutOfRangeException.
            string[] splitDate = pstrGoogleDate.Split('T');
            string[] strDateSegment = splitDate[0].Split('-');
            // For "09:07:04.5Z", the part before 'Z' is "09:07:04.5", which splits into ["09",
            // "07", "04.5"].
            string[] strHourSegment = splitDate[1].Split('+', '-', 'Z')[0].Split(':');

            int year = int.Parse(strDateSegment[0]);
            int month = int.Parse(strDateSegment[1]);
            int day = int.Parse(strDateSegment[2]);

            int hour = 0;
            int minute = 0;
            int second = 0;
            // Only 1 to 3 time parts are read; any other count leaves the time at midnight.
            switch (strHourSegment.Length)
            {
                case 1:
                    {
                        hour = int.Parse(strHourSegment[0]);
                    } break;
                case 2:
                    {
                        hour = int.Parse(strHourSegment[0]);
                        minute = int.Parse(strHourSegment[1]);
                    } break;
                case 3:
                    {
                        hour = int.Parse(strHourSegment[0]);
                        minute = int.Parse(strHourSegment[1]);
                        // The offset is stripped before the time is split; fractional seconds
                        // are dropped.
                        second = int.Parse(strHourSegment[2].Split('.')[0]);
                    } break;
            }
            // The result has no offset applied and an unspecified Kind: "...T09:07:04Z" stays
            // 09:07:04.
            return new DateTime(year, month, day, hour, minute, second);
        }
    }
}
