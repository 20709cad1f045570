namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object identified by a key made of several values
    /// </summary>
    public interface ICompositeKey
    {
        /// <summary>
        /// The key parts and the combined key; IsValidKey reports whether the key can be used.
        /// </summary>
        KeyValue[] KeysValues { get; }

        object CompositeKey { get; }

        bool IsValidKey { get; }
    }
}
