/*
 * Plain property holder pairing GL account, book year and folder ids with audit fields, a language
 * code, a name, a version and a code; it has no behaviour.
 */
using System;

namespace Obdalin.CYTELIO.DAL.Beam
{
    public class Localize_Name
    {
        public System.Guid GLAccountId { get; set; }

        public System.Guid BookYearId { get; set; }

        public System.Guid FolderId { get; set; }

        public System.Guid ModifiedBy { get; set; }

        public System.Guid CreatedBy { get; set; }

        public DateTime Modified { get; set; }

        public DateTime Created { get; set; }

        public string LanguageCode { get; set; }

        public string Name { get; set; }

        public int Version { get; set; }

        public string Code { get; set; }
    }
}
