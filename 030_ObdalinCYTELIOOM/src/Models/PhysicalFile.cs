/*
 * Plain data holder with no behaviour. It carries Guid keys for a user, folder and licence, folder
 * and licence codes, database, server and machine names, several file path strings, two string
 * lists, a temp directory and a zip password, each a public auto-property set by callers.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Models
{
	public class PhysicalFile
    {
        public Guid User_Id { get; set; }

        public Guid Folder_Id { get; set; }

        public Guid Licence_Id { get; set; }

        public Guid Licence_Id_Signature { get; set; }

        public string FolderCode_Signature { get; set; }

        public string FolderCode { get; set; }

        public string LicenceCode { get; set; }

        public string OutingPath { get; set; }

        public string FileEntry_Path { get; set; }

        public string GlobalDbName { get; set; }

        public string FileEntryLabelFile_Path { get; set; }

        public string EntityImageFile_Path { get; set; }

        public string EntityPictureFile_Path { get; set; }

        public string PhysicalFile_Path { get; set; }

        public string ServerName { get; set; }

        public string MachineName { get; set; }

        public string GlobalDbName_Signature { get; set; }

        /// <summary>
        /// Neither list is initialized here, so both stay null until a caller assigns them.
        /// </summary>
        public List<string> PhysicalAttachments { get; set; }

        public List<string> PhysicalPaths { get; set; }

        public string TempDirectory { get; set; }

        public string ZipPwd { get; set; }
    }
}
