namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Custom (user-defined) property attached to an object
    /// </summary>
    public interface ICustomProperty
    {
    }
}
