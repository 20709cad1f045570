namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Localized object read in the third-party language of the session
    /// </summary>
    public interface ILocThird
    {
    }
}
