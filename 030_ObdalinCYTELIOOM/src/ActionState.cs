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
        // the DAL's names for the same states
        None = Auto,
        NewOrUpdate = Auto,
        Unknown = Auto,
        /// <summary>
        /// When save
        /// </summary>
        Insert = 1,
        INSERT = Insert,
        /// <summary>
        /// When Update
        /// </summary>
        Update = 2,
        /// <summary>
        /// When Delete
        /// </summary>
        Delete = 3,
        DELETED = Delete,

        /// <summary>
        /// Update with all properties
        /// </summary>
        UpdateFull = 4,

        /// <summary>
        /// Insert or update chosen by the data layer when it writes
        /// </summary>
        InsertOrUpdate = 5,

        /// <summary>
        /// Insert, or update of the existing row, in one statement
        /// </summary>
        Upsert = 6,

        /// <summary>
        /// Insert of the rows an inherited entity adds to its base rows
        /// </summary>
        InheritedInsert = 7,

        /// <summary>
        /// Refresh of the copy held in the client cache
        /// </summary>
        UpdateOnClientCache = 8,

        /// <summary>
        /// Removal of the copy held in the client cache
        /// </summary>
        DropOnClientCache = 9
    }
}
