namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object stored in the global database rather than in a folder database
    /// </summary>
    public interface IObdalinGlobal
    {
    }
}
