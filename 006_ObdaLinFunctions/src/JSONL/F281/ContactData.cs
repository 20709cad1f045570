/*
 * Contact record, written as the second line of each JSON Lines file. The fixed "$s" type string
 * comes first and the key k second. Name parts are stored as arrays filled through SetFn and
 * SetLn. The phone sub-object is always created empty and is left out of the output while both of
 * its numbers are null.
 */
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace ObdaLin.Functions.JSONL.F281;

[ComVisible(true)]
[Guid("BA344F17-99FC-48FB-A4DA-65BFE3A98D53")]
public interface IContactData
{
    string k { get; set; }
    void SetFn(string value);
    void SetLn(string value);
    string e { get; set; }
    string l { get; set; }
    PhoneData p { get; set; }
}

public class ContactData : IContactData
{

    public ContactData()
    {
        p = new PhoneData();
    }

    [JsonProperty(Order = 2)] public string k { get; set; } = string.Empty; // Mandatory Entity id
    [JsonProperty(PropertyName = "$s", Order = 1)] public string s { get; } = "urn:r:contact"; // Generic person data type
    [JsonProperty(Order = 3)] public string[] fn { get; set; } // First name
    /// <summary>
    /// Splits on single spaces into at most five parts, and the fifth part keeps the rest, so "a b
    /// c d e f" gives ["a","b","c","d","e f"]. A double space yields an empty entry. value must not
    /// be null.
    /// </summary>
    public void SetFn(string value) { fn = value.Split(new char[] { ' ' }, 5); }
    [JsonProperty(Order = 4)] public string[] ln { get; set; } // Last name
    public void SetLn(string value) { ln = value.Split(new char[] { ' ' }, 5); }
    [JsonProperty(Order = 5)] public string e { get; set; } = string.Empty; // The email address
    [JsonProperty(Order = 6)] public PhoneData p { get; set; } // Phone
    [JsonProperty(Order = 7)] public string? l { get; set; } // Language (ISO 639-1)

    /// <summary>
    /// Newtonsoft finds this method by the ShouldSerialize plus property-name pattern. p counts as
    /// empty when m and l are both null.
    /// </summary>
    public bool ShouldSerializep() { return !JsonTools.IsAllPropertiesNull(p); }
}

[ComVisible(true)]
[Guid("52F43BC8-B1C8-4ED3-8D84-8B0941F046DB")]
public interface IPhoneData
{
    string m { get; set; }
    string l { get; set; }
}

public class PhoneData : IPhoneData
{
    // Mobile
    public string? m { get; set; }
    // Landline
    public string? l { get; set; }
}
