/*
 * Internal header for one journal document: journal code, document number, header GUID, book year,
 * country, and short region and transaction codes.
 */
namespace Obdalin.CYTELIO.DAL
{
    using System;

    internal class IntrastatZALRINEXHeader
    {
        internal string JournalCode { get; set; }

        internal int DocNumber { get; set; }

        internal Guid Header_Id { get; set; }

        internal int Bookyear { get; set; }

        internal string Country { get; set; }

        internal short Region { get; set; }

        internal short Transaction { get; set; }
    }
}
