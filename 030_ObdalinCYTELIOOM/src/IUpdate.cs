namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object exposing its updated properties and values
    /// </summary>
    public interface IUpdate
    {
        /// <summary>
        /// Names of the changed properties, paired by index with their values.
        /// </summary>
        string[] UpdatedProperties { get; }

        object[] UpdatedValues { get; }
    }
}
