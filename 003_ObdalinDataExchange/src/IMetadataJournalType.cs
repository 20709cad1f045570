/*
 * COM-visible holder of a single integer journal type code.
 */
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    [Guid("f6695a5d-b86c-49f8-99d6-7ef52e1e8803")]
    [ComVisible(true)]
    public interface IMetadataJournalType
    {
        int type { get; set; }
    }
}
