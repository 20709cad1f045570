/*
 * Organisation record, used for the folder line and for corporate donors. The constructor creates
 * empty identification, name and address objects, so callers can fill their fields directly. The
 * ShouldSerialize methods leave out any of these objects whose properties are all still null, so
 * an organisation can serialise to just "$s", k and whatever was set.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace ObdaLin.Functions.JSONL.F281;

[ComVisible(true)]
[Guid("072FD42C-5FD2-42A1-81C5-9E5C4D33C0DD")]
public interface IOrganisationData
{
    string k { get; set; }
    IdentificationData i { get; set; }
    LanguageData n { get; set; }
    string f { get; set; }
    AddressData a { get; set; }
}

public class OrganisationData : IOrganisationData
{
    public OrganisationData() 
    {
        i = new IdentificationData();
        n = new LanguageData();
        a = new AddressData();
    }

    [JsonProperty(Order = 2)] public string k { get; set; } = string.Empty; // Mandatory Entity id
    [JsonProperty(PropertyName = "$s", Order = 1)] public string s { get; } = "urn:r:d:o:1"; // Mandatory Type id
    [JsonProperty(Order = 3)] public IdentificationData? i { get; set; } // Identification
    [JsonProperty(Order = 4)] public LanguageData? n { get; set; } // Name
    [JsonProperty(Order = 5)] public string? f { get; set; } // Fiscal code
    [JsonProperty(Order = 6)] public AddressData? a { get; set; } // Address

    /// <summary>
    /// Each check also returns false when the property was assigned null, because
    /// IsAllPropertiesNull treats a null object as empty.
    /// </summary>
    public bool ShouldSerializei() { return (!JsonTools.IsAllPropertiesNull(i)); }
    public bool ShouldSerializen() { return (!JsonTools.IsAllPropertiesNull(n)); }
    public bool ShouldSerializea() { return (!JsonTools.IsAllPropertiesNull(a)); }
}
