namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object having a code
    /// </summary>
    public interface IHasCode
    {
        /// <summary>
        /// Business code of the object.
        /// </summary>
        string Code { get; set; }
    }
}
