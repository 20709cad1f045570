/*
 * Holds settings read and written as JSON by Newtonsoft.Json: Coda wraps one CodaSettings, and
 * every member is marked JsonProperty so the serializer includes it even though it is internal.
 */
using Newtonsoft.Json;
using System;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.FolderSettings
{
    internal class Coda
    {
        [JsonProperty]
        internal CodaSettings CodaSettings { get; set; }
    }

    internal class CodaSettings
    {
        [JsonProperty]
        internal Guid WaitAccount { get; set; }
        [JsonProperty]
        internal bool ManageCreditCard;
        [JsonProperty]
        internal bool ManageKeys;
        [JsonProperty]
        internal bool ManageTerminal;
        [JsonProperty]
        internal bool ManageVCS;
        [JsonProperty]
        internal bool SplitTransfert;
        [JsonProperty]
        internal bool SplitDirectDebit;
        [JsonProperty]
        internal bool SplitOther;
        [JsonProperty]
        internal bool FindByAmount;
        [JsonProperty]
        internal bool MultiNumber;
        /// <summary>
        /// Set when the object is constructed, so if the JSON leaves out this key the value is the
        /// current year from the local clock; FormatPosition likewise falls back to 3.
        /// </summary>
        [JsonProperty]
        internal int StartNumber = DateTime.Now.Year;
        [JsonProperty]
        internal int Order1;
        [JsonProperty]
        internal int Order2;
        [JsonProperty]
        internal int Order3;
        [JsonProperty]
        internal int FormatPosition = 3;
        [JsonProperty]
        internal string CodaBoxToken;
        [JsonProperty]
        internal string CodaBoxLogin;
        [JsonProperty]
        internal string CodaBoxPassword;
    }
}
