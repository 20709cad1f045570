/*
 * Address record with six optional string fields that COM clients reach through the fixed GUID of
 * IAddressData. It is nested as property a of the organisation and person records, whose
 * ShouldSerializea methods leave the whole object out while all six fields are null.
 */
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace ObdaLin.Functions.JSONL.F281;

[ComVisible(true)]
[Guid("94C16154-12B5-4DDC-A2D0-5B49639C149C")]
public interface IAddressData
{
    string b { get; set; }
    string n { get; set; }
    string s { get; set; }
    string c { get; set; }
    string p { get; set; }
    string l { get; set; }
}

/// <summary>
/// Null fields are left out, so an address is written with only the parts that were set.
/// </summary>
[JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
public class AddressData : IAddressData
{
    // The Street
    public string? b { get; set; }
    // The Number
    public string? n { get; set; }
    // The Subscript
    public string? s { get; set; }
    // The City
    public string? c { get; set; }
    // The Zip Code
    public string? p { get; set; }
    // The Country Code
    public string? l { get; set; }
}
