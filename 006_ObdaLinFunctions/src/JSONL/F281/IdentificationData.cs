/*
 * Holds six optional identifier strings for an organisation or person, each left null when
 * unknown. Null ones are not written, and the owning record drops the whole object while all six
 * are null.
 */
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace ObdaLin.Functions.JSONL.F281;

[ComVisible(true)]
[Guid("40482441-0F94-47B4-A7FB-ACBBB2B180E3")]
public interface IIdentificationData
{
    string ssin { get; set; }
    string cbein { get; set; }
    string tin { get; set; }
    string vat { get; set; }
    string fain { get; set; }
    string vcode { get; set; }
}

[JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
public class IdentificationData : IIdentificationData
{
    public string? ssin { get; set; }
    public string? cbein { get; set; }
    public string? tin { get; set; }
    public string? vat { get; set; }
    public string? fain { get; set; }
    public string? vcode { get; set; }
}
