using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    /// <summary>
    /// Journal part of a document's metadata (written to the file as JSON).
    /// </summary>
    [Guid("B8C7241D-7DB4-421F-B4B3-8256E9C4B9AD")]
    [ComVisible(true)]
    public class MetadataJournalType : IMetadataJournalType
    {
        public int type { get; set; }
    }
}
