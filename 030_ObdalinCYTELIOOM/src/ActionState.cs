namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// State of an action we need to follow
    /// </summary>
    public enum ActionState : short
    {
        /// <summary>
        /// Insert or Update depending on the Id value
        /// </summary>
        Auto = 0,
        /// <summary>
        /// When save
        /// </summary>
        Insert = 1,
        /// <summary>
        /// When Update
        /// </summary>
        Update = 2,
        /// <summary>
        /// When Delete
        /// </summary>
        Delete = 3,

        /// <summary>
        /// Update with all properties
        /// </summary>
        UpdateFull = 4
    }
}
