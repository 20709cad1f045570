/*
 * Donation record for the JsonL28171 writer. It carries a fixed "$s" type string, the key k, the
 * folder and contact keys in d and c that AddDonation fills, and b. Its one optional amount,
 * "2060", is written with two decimals once Set2060 is called and left out while null.
 */
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace ObdaLin.Functions.JSONL.F281._71;

[ComVisible(true)]
[Guid("7A5C8F80-2664-4DC3-A4DA-EC3E9B05F346")]
public interface IDonationData
{
    void Set2060(decimal value);
    string b { get; set; }
    string c { get; set; }
    string d { get; set; }
    string k { get; set; }
}

public class DonationData : IDonationData
{
    /// <summary>
    /// Dictionary key in JsonL28171, so it must be set before AddDonation and must not be null. A
    /// repeated key is ignored.
    /// </summary>
    [JsonProperty(Order = 2)] public string k { get; set; } // Mandatory Entity id
    [JsonProperty(PropertyName = "$s", Order = 1)] public string s { get; } = "urn:f:d:2024:71:65";
    [JsonProperty(Order = 3)] public string d { get; set; }
    [JsonProperty(Order = 4)] public string c { get; set; }
    [JsonProperty(Order = 5)] public string b { get; set; }
    [JsonProperty(PropertyName = "2060", Order = 6)] [JsonConverter(typeof(JsonTools.DecimalTwoPlacesConverter))] public decimal? f2060 { get; set; } = null;
    public void Set2060(decimal value) { f2060 = value; }
}
