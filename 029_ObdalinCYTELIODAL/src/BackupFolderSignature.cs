/*
 * Carries the data stored with a folder backup: the data file and its hash, root and folder
 * identity, language, currency, licence, versions and host details.
 */
using System;
using Obdalin.CYTELIO.DAL.Models;

namespace Obdalin.CYTELIO.DAL
{
    public class BackupFolderSignature
    {
        /// <summary>
        /// Properties with an internal setter can be filled only inside this assembly; those with a
        /// public setter can be changed by any caller.
        /// </summary>
        public DateTime DateTime { get; internal set; }
        public String DataFileName { get; internal set; }
        public String DataFileHash { get; internal set; }
        public Structs.GuidCodePair Root { get; internal set; }
        public Structs.GuidCodeNameSignatureSignatureOriginal Folder { get; internal set; }
        public String FolderLanguage { get; internal set; }
        public String FolderLanguageAlt { get; set; }
        public String Currency { get; internal set; }
        public String CurrencyAlt { get; internal set; }
        public String FolderLegislationCountry { get; set; }
        public Structs.GuidCodeNameTriple Licence { get; internal set; }
        public String Subject { get; set; }
        public String Note { get; set; }
        public String DatabaseOriginalVersion { get; set; }
        public String DatabaseCurrentVersion { get; set; }
        public Boolean IsNpo { get; set; }
        public Boolean IsArchived { get; set; }
        public String MachineName { get; set; }
        public String GlobalDbName { get; set; }
        public String ServerName { get; set; }
        public String PhysicalDirectory { get; set; }
        public String VatNumber { get; set; }
        /// <summary>
        /// This is a public field, not a property, and is created together with the object, so it
        /// is not null right after construction.
        /// </summary>
        public LogisticSettings LogisticSettings = new LogisticSettings();
    }
}
