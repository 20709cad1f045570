namespace NorlaLio
{
    /// <summary>
    /// Build number reported to callers.
    /// </summary>
    public class InformClass
    {
        /// <summary>
        /// Version Number for this Norlalio build
        /// </summary>
        public int Version = 104;

    }
}
