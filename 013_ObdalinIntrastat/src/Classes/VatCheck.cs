/*
 * Validates VAT numbers against the VIES REST service and keeps the answers in memory. Each number
 * is first normalised by CleanVat, and the normalised form is the cache key, so differently
 * formatted inputs share one entry. VatIsValid checks the cache and otherwise calls VatCheckVies,
 * which sends a blocking HTTP GET and retries while the service reports too many concurrent
 * requests. The constructor builds the list of country codes from the Intrastat country enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net;
using System.Threading;
using Obdalin.Database;
using Obdalin.Intrastat.Enumerators;
using System.Reflection;
using System.Text.Json.Nodes;

namespace Obdalin.Intrastat.Classes
{
    public class VatCheck
    {
        public string[] vatCountries { get; private set; }

        Dictionary<string, bool> vatValidity = new Dictionary<string, bool>();

        /// <summary>
        /// Base address of the VIES REST service; "{cc}/vat/{number}" is appended to it.
        /// </summary>
        public string ViesUrl { get; set; } = "https://ec.europa.eu/taxation_customs/vies/rest-api/ms/";

        public VatCheck()
        {
            List<string> A = new List<string>();
            foreach (var item in Enum.GetValues(typeof(ComboItemEnum.IntrastatCountryEnum)))
            {
                System.Reflection.FieldInfo fi = typeof(ComboItemEnum.IntrastatCountryEnum).GetField(item.ToString());
                System.ComponentModel.DescriptionAttribute DescriptionAttribute = fi.GetCustomAttribute<System.ComponentModel.DescriptionAttribute>();
                System.Runtime.Serialization.EnumMemberAttribute EnumMemberAttribute = fi.GetCustomAttribute<System.Runtime.Serialization.EnumMemberAttribute>(false);

                // The country code is the EnumMember value when the attribute is present,
                // otherwise the enum member name.
                A.Add(EnumMemberAttribute?.Value ?? item.ToString());
            }

            vatCountries = A.ToArray();
        }
        public string CleanVat(string vat)
        {
            // For example, " be 0123.456-789 " becomes "BE0123456789"; other separators such as
            // '/' are kept.
            return vat.Trim().Replace(".", "").Replace(" ", "").Replace("-", "").ToUpper();
        }
        public bool? CheckVatInMemory(string vat)
        {
            var cleanvat = CleanVat(vat);

            if (vatValidity.TryGetValue(cleanvat, out bool existingvalue))
                return existingvalue;

            // Null means the number has not been checked yet, as opposed to a cached false.
            return null;

        }

        public bool IsCounterPartyUnknownForIntrastat(string vat)
        {
            var cleanvat = CleanVat(vat);

            // Matches 14-character numbers whose last 12 characters are all '9', with a QN, QT or
            // QV prefix or a prefix from vatCountries, for example "QV999999999999".
            return (cleanvat.Length == 14) && (cleanvat.Substring(2) == new string('9', 12)) &&
                ((cleanvat.Substring(0, 2) == "QN") || (cleanvat.Substring(0, 2) == "QT") || (cleanvat.Substring(0, 2) == "QV") || vatCountries.Contains(vat.Substring(0, 2)));
        }

        public bool VatIsValid(string vat)
        {
            bool? alreadychecked = CheckVatInMemory(vat);
            if (alreadychecked != null)
                return (bool)alreadychecked;

            (bool isvalid, JsonNode? httpResponse) = VatCheckVies(vat);

            // Only answers the service actually gave are cached; a failed request or a final
            // concurrency error is not stored, so the next call for that number asks the service
            // again.
            if (httpResponse != null && !httpResponse["userError"].ToString().Equals("MS_MAX_CONCURRENT_REQ"))
            {
                vatValidity.Add(CleanVat(vat), isvalid);
            }

            return isvalid;
        }

        public (bool, JsonNode?) VatCheckVies(string vat)
        {
            return VatCheckVies(vat, 0);
        }

        private (bool, JsonNode?) VatCheckVies(string vat, int recursivecall)
        {
            bool isvalid;
            var cleanvat = CleanVat(vat);

            // Anything shorter than a two-letter country code plus two characters is rejected
            // without a request.
            if (cleanvat.Length < 4)
            {
                return (false, null);
            }
            else
            {
                var countrycode = cleanvat.Substring(0, 2);
                cleanvat = cleanvat.Substring(2);
                string url = ViesUrl + countrycode + "/vat/" + cleanvat;
                var httpClient = new HttpClient();
                httpClient.BaseAddress = new Uri(url);
                var result = httpClient.GetAsync(url);

                // Polls the request task every 10 ms, so the caller's thread is blocked until the
                // request completes, fails or is cancelled.
                while (!result.IsCompleted)
                {
                    Thread.Sleep(10);
                }

                if (!result.IsFaulted && !result.IsCanceled && result.Result.StatusCode == HttpStatusCode.OK)
                {
                    JsonNode? node = JsonNode.Parse(result.Result.Content.ReadAsStringAsync().Result);

                    if (node["userError"].ToString().Equals("MS_MAX_CONCURRENT_REQ"))
                    {
                        // The first call has recursivecall 0 and stops after the try with
                        // recursivecall 6, so a number gets at most seven requests with 100 ms
                        // pauses between them.
                        if (recursivecall > 5)
                            return (false, node);
                        Thread.Sleep(100);
                        return VatCheckVies(countrycode + cleanvat, recursivecall + 1);
                    }
                    else
                    {
                        isvalid = node["isValid"].GetValue<bool>();
                        return (isvalid, node);
                    }
                }
                else
                    return (false, null);
            }
        }
    }
}
