/*
 * Narrower metadata contract carrying only the journal type, without notes or pages.
 */
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    [Guid("58e42f93-31b1-4d0c-80b3-cd0bd8a0f669")]
    [ComVisible(true)]
    public interface IMetadataDocumentWithJnlType
    {
        MetadataJournalType journal { get; set; }
    }
}
