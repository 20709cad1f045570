namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object having a memo
    /// </summary>
    public interface IMemo
    {
        /// <summary>
        /// Memo text and its type.
        /// </summary>
        MemoType MemoType { get; set; }

        string Memo { get; set; }
    }
}
