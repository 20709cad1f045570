/*
 * Holds a name in up to three language slots, filled one at a time through SetLanguage from a
 * language code. Slots that are never set stay null and are not written.
 */
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace ObdaLin.Functions.JSONL.F281;

[ComVisible(true)]
[Guid("90FF9F99-F1C4-491A-BAB7-5D48289D2CFE")]
public interface ILanguageData
{
    string nl { get; set; }
    string fr { get; set; }
    string de { get; set; }
    void SetLanguage(string language, string value);
}

[JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
public class LanguageData : ILanguageData
{
    public string? nl { get; set; }
    public string? fr { get; set; }
    public string? de { get; set; }

    public void SetLanguage(string language, string value)
    {
        // The code is lower-cased first, so "NL" and "nl" match the same slot. "n" or "1" selects
        // nl and "d" or "3" selects de. Every other code, "en" for example, falls through to fr.
        // Each call overwrites only one slot, and language must not be null.
        switch (language.ToLower())
        {
            case "nl":
            case "n":
            case "1":
                nl = value;
                break;
            case "de":
            case "d":
            case "3":
                de = value;
                break;
            case "fr":
            case "f":
            case "2":
            default:
                fr = value;
                break;
        }
    }
}
