namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object whose localized values are kept for each language
    /// </summary>
    public interface ILocalizable
    {
    }
}
