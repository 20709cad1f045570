/*
 * Plain holder for the database name, identifiers, root record and data-access version that
 * together locate one folder's data; no property is validated.
 */
namespace Obdalin.CYTELIO.DAL
{
    using Root = Obdalin.CYTELIO.OM.Global.Root;
    using System;
    using Obdalin.CYTELIO.OM;
    using Obdalin.CYTELIO.OM.Global;

    public class ConfigurationContext
    {
        public string GlobalDatabaseName { get; set; }
        public Guid ServerId { get; set; }
        public Guid FolderId { get; set; }
        public Guid LicenceId { get; set; }
        public Guid UserId { get; set; }
        public Root Root { get; set; }
        public DALVersion DALVersion { get; set; }

        /// <summary>
        /// Describes the context by its folder GUID alone; the other properties do not appear.
        /// </summary>
        public override string ToString()
        {
            return $"Folder '{FolderId}'";
        }
    }
}
