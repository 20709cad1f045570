/*
 * Holds a document's journal type, notes and pages for COM callers; the two Add methods grow the
 * string arrays through one shared helper.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    /// <summary>
    /// Document metadata: journal type, notes and pages (written to the file as JSON).
    /// </summary>
    [Guid("902C8D58-B44C-422B-8AB9-FC3284653B38")]
    [ComVisible(true)]
    public class MetadataDocument : IMetadataDocument
    {
        public MetadataJournalType journal { get; set; }
        public string[] notes { get; set; }
        public string[] pages { get; set; }

        public void AddNotes(string noteToAdd)
        {
            notes = Append(notes, noteToAdd);
        }

        public void AddPage(string pageToAdd)
        {
            pages = Append(pages, pageToAdd);
        }

        /// <summary>
        /// Copies items into a new list, so a null array starts empty and one add on it gives a
        /// one-element array; each add copies the whole array.
        /// </summary>
        private static string[] Append(string[] items, string item)
        {
            List<string> list = items == null ? new List<string>() : new List<string>(items);
            list.Add(item);
            return list.ToArray();
        }
    }
}
