namespace Obdalin.CYTELIO.OM
{
    ///<summary>
    /// The list of possible parameter in the filter context
    ///</summary>
    public enum FilterContextParam : int
    {
        /// <summary>
        /// The current book year is the only context parameter supported right now
        /// </summary>
        CURRENT_BOOKYEAR = 0
    }

}
