namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object of the model (BaseOM); the DAL and the serializer test for it by interface name
    /// </summary>
    public interface IObdalinOM
    {
    }
}
