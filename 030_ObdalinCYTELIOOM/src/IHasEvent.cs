namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object whose saving raises the DAL's save events
    /// </summary>
    public interface IHasEvent
    {
    }
}
