namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// A file node in the folder's entry tree, told apart from other BaseEntry kinds by IType "F".
    /// </summary>
    public class FileEntry : BaseEntry
    {
        public const string EntryType = "F";

        public FileEntry()
        {
            this.IType = EntryType;
        }

        /// <summary>
        /// Used by the loader; binding starts before IType is set.
        /// </summary>
        internal FileEntry(ResultState state = ResultState.None)
        {
            BeginBinding(state);
            this.IType = EntryType;
        }
    }
}
