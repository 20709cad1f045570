namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object that is one kind of a family of tables (an abstract base with several concrete entities)
    /// </summary>
    public interface IComponent
    {
    }
}
