/*
 * Individual donor record, written after the corporate donors. The constructor creates empty
 * identification and address objects, which are left out while all their fields are null. Name
 * parts come from SetFn and SetLn, and db and bp are plain strings written as given.
 */
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace ObdaLin.Functions.JSONL.F281;

[ComVisible(true)]
[Guid("542E0574-CDFE-4ADC-B803-E9D276CE7E84")]
public interface IPhysicalPersonData
{
    string k { get; set; }
    IdentificationData i { get; set; }
    void SetFn(string value);
    void SetLn(string value);
    string db { get; set; }
    string bp { get; set; }
    AddressData a { get; set; }
}

public class PhysicalPersonData : IPhysicalPersonData
{
    public PhysicalPersonData()
    {
        i = new IdentificationData();
        a = new AddressData();
    }

    [JsonProperty(Order = 2)] public string k { get; set; } = string.Empty; // Mandatory Entity id
    [JsonProperty(PropertyName = "$s", Order = 1)] public string s { get; } = "urn:r:d:p:1"; // Person
    [JsonProperty(Order = 3)] public IdentificationData i { get; set; } // Identification
    [JsonProperty(Order = 4)] public string[] fn { get; set; }
    /// <summary>
    /// Keeps at most five space-separated parts, with the last holding the remainder. fn stays
    /// null, and so is not written, until this is called.
    /// </summary>
    public void SetFn(string value) { fn = value.Split(new char[] { ' ' }, 5); }
    [JsonProperty(Order = 5)] public string[] ln { get; set; }
    public void SetLn(string value) { ln = value.Split(new char[] { ' ' }, 5); }
    /// <summary>
    /// This property is not marked nullable, yet it starts null, and the ignore-null setting in
    /// GenerateJSONL then leaves it out of the line.
    /// </summary>
    [JsonProperty(Order = 6)] public string db { get; set; }
    [JsonProperty(Order = 7)] public string? bp { get; set; }
    [JsonProperty(Order = 8)] public AddressData a { get; set; }

    public bool ShouldSerializei() { return (!JsonTools.IsAllPropertiesNull(i)); }
    public bool ShouldSerializea() { return (!JsonTools.IsAllPropertiesNull(a)); }

}
