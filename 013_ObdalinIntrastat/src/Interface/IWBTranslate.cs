/*
 * Contract for fetching text by key and refreshing the language.
 */
namespace Obdalin.Intrastat.Interface
{
    public interface IWBTranslate
    {
        string GetText(string key);

        void UpdateLanguage();
    }
}
