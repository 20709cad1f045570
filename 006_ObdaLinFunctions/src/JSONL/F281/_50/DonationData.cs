/*
 * Donation record for the JsonL28150 writer, with its numeric fields named by four-digit codes.
 * Each numeric field starts null and is left out of the output until its Set method or setter
 * assigns it. The decimal fields are written as numbers with exactly two decimals through
 * DecimalTwoPlacesConverter. The Set methods take plain int or decimal values, and the interface
 * exposes the amounts through them. AddDonation overwrites fields d and c with the folder and
 * contact keys, which links each donation line to those two lines.
 */
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace ObdaLin.Functions.JSONL.F281._50;

[ComVisible(true)]
[Guid("CFA4BEC5-C935-4896-8EF0-D4EE557E509D")]
public interface IDonationData
{
    void Set2031(int value);
    void Set2060(decimal value);
    void Set2061(decimal value);
    void Set2062(decimal value);
    void Set2063(decimal value);
    void Set2064(decimal value);
    void Set2065(decimal value);
    void Set2066(decimal value);
    void Set2067(decimal value);
    string f2099 { get; set; }
    string f2103 { get; set; }
    void Set5100(decimal value);
    void Set5200(decimal value);
    void Set5300(decimal value);
    string b { get; set; }
    string c { get; set; }
    string d { get; set; }
    string k { get; set; }
}

public class DonationData : IDonationData
{
    /// <summary>
    /// This is the key under which JsonL28150 stores the donation. It has no default and must be
    /// set before AddDonation, because a null key makes the dictionary lookup throw. A later
    /// donation with the same key is ignored.
    /// </summary>
    [JsonProperty(Order = 2)] public string k { get; set; } // Mandatory Entity id
    /// <summary>
    /// Written first because of Order = 1. The JSON name "$s" comes from PropertyName, and the C#
    /// property is read-only.
    /// </summary>
    [JsonProperty(PropertyName = "$s", Order = 1)] public string s { get; } = "urn:f:d:2024:50:65";
    /// <summary>
    /// AddDonation fills this with the folder's k, replacing any value set earlier.
    /// </summary>
    [JsonProperty(Order = 3)] public string d { get; set; }
    /// <summary>
    /// AddDonation fills this with the contact's k.
    /// </summary>
    [JsonProperty(Order = 4)] public string c { get; set; }
    [JsonProperty(Order = 5)] public string b { get; set; }
    /// <summary>
    /// PropertyName gives the JSON field the bare number, because a C# identifier cannot start with
    /// a digit. The Order values put the numbered fields after b in ascending code order.
    /// </summary>
    [JsonProperty(PropertyName = "2031", Order = 6)] public int? f2031 { get; set; } = null;
    public void Set2031(int value) { f2031 = value; }
    /// <summary>
    /// Written raw as a two-decimal number: Set2060(1234.5m) produces "2060":1234.50, and 7m
    /// produces 7.00.
    /// </summary>
    [JsonProperty(PropertyName = "2060", Order = 7)] [JsonConverter(typeof(JsonTools.DecimalTwoPlacesConverter))] public decimal? f2060 { get; set; } = null;
    public void Set2060(decimal value) { f2060 = value; }
    [JsonProperty(PropertyName = "2061", Order = 8)] [JsonConverter(typeof(JsonTools.DecimalTwoPlacesConverter))] public decimal? f2061 { get; set; } = null;
    public void Set2061(decimal value) { f2061 = value; }
    [JsonProperty(PropertyName = "2062", Order = 9)] [JsonConverter(typeof(JsonTools.DecimalTwoPlacesConverter))] public decimal? f2062 { get; set; } = null;
    public void Set2062(decimal value) { f2062 = value; }
    [JsonProperty(PropertyName = "2063", Order = 10)] [JsonConverter(typeof(JsonTools.DecimalTwoPlacesConverter))] public decimal? f2063 { get; set; } = null;
    public void Set2063(decimal value) { f2063 = value; }
    [JsonProperty(PropertyName = "2064", Order = 11)] [JsonConverter(typeof(JsonTools.DecimalTwoPlacesConverter))] public decimal? f2064 { get; set; } = null;
    public void Set2064(decimal value) { f2064 = value; }
    [JsonProperty(PropertyName = "2065", Order = 12)] [JsonConverter(typeof(JsonTools.DecimalTwoPlacesConverter))] public decimal? f2065 { get; set; } = null;
    public void Set2065(decimal value) { f2065 = value; }
    [JsonProperty(PropertyName = "2066", Order = 13)] [JsonConverter(typeof(JsonTools.DecimalTwoPlacesConverter))] public decimal? f2066 { get; set; } = null;
    public void Set2066(decimal value) { f2066 = value; }
    [JsonProperty(PropertyName = "2067", Order = 14)] [JsonConverter(typeof(JsonTools.DecimalTwoPlacesConverter))] public decimal? f2067 { get; set; } = null;
    public void Set2067(decimal value) { f2067 = value; }
    [JsonProperty(PropertyName = "2068", Order = 15)] [JsonConverter(typeof(JsonTools.DecimalTwoPlacesConverter))] public decimal? f2068 { get; set; } = null;
    public void Set2068(decimal value) { f2068 = value; }
    /// <summary>
    /// These free-text fields have no converter and are written as JSON strings when they are not
    /// null.
    /// </summary>
    [JsonProperty(PropertyName = "2099", Order = 16)] public string? f2099 { get; set; } = null;
    [JsonProperty(PropertyName = "2103", Order = 17)] public string? f2103 { get; set; } = null;
    [JsonProperty(PropertyName = "5100", Order = 18)] [JsonConverter(typeof(JsonTools.DecimalTwoPlacesConverter))] public decimal? f5100 { get; set; } = null;
    public void Set5100(decimal value) { f5100 = value; }
    [JsonProperty(PropertyName = "5200", Order = 19)] [JsonConverter(typeof(JsonTools.DecimalTwoPlacesConverter))] public decimal? f5200 { get; set; } = null;
    public void Set5200(decimal value) { f5200 = value; }
    [JsonProperty(PropertyName = "5300", Order = 20)] [JsonConverter(typeof(JsonTools.DecimalTwoPlacesConverter))] public decimal? f5300 { get; set; } = null;
    public void Set5300(decimal value) { f5300 = value; }

}
