namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Localized object read in the reporting language of the session
    /// </summary>
    public interface ILocReporting
    {
    }
}
