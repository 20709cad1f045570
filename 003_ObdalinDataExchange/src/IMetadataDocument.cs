/*
 * Document metadata contract: a journal type and a notes array, with methods taking one note or
 * one page string each.
 */
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    [Guid("6f459dfb-7bc3-4d67-98f2-5723534e6236")]
    [ComVisible(true)]
    public interface IMetadataDocument
    {
        MetadataJournalType journal { get; set; }
        string[] notes { get;set; }

        void AddNotes(string noteToAdd);
        void AddPage(string pageToAdd);
    }
}
