using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    /// <summary>
    /// Document metadata holding only the journal type (written to the file as JSON).
    /// </summary>
    [Guid("05C6BF2A-CA9C-43CA-A308-9DE5CC9A2EB8")]
    [ComVisible(true)]
    public class MetadataDocumentWithJnlType : IMetadataDocumentWithJnlType
    {
        public MetadataJournalType journal { get; set; }
    }
}
