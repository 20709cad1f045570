/*
 * Builds the XML signature document for a backup from a BackupFolderSignature and an application
 * version string. The constructor stores both values and Create turns them into a fixed tree: a
 * Backup element whose attributes describe the data file, with a Root element holding Folder,
 * Licence, Information and Physical children. When Create receives a non-empty file list, it adds
 * a Files element under Physical that holds only the bare file names. The document is returned and
 * not saved, so writing it out is left to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Linq;

namespace Obdalin.CYTELIO.DAL.DatabaseCreation
{
    /// <summary>
    /// Holds one signature object and one version string, so repeated Create calls give the same
    /// tree apart from the Files list passed in.
    /// </summary>
    internal class BackupSignatureTemplate
    {
        /// <summary>
        /// Source of nearly every attribute and element value; Create reads its Root, Folder,
        /// Licence and LogisticSettings members directly, so none of them may be null.
        /// </summary>
        private BackupFolderSignature dtoBFS;
        /// <summary>
        /// Written unchanged as the text of the Information/AppVersion element.
        /// </summary>
        private string _application_version;
        /// <summary>
        /// Only stores the references; nothing is checked until Create reads them.
        /// </summary>
        internal BackupSignatureTemplate(BackupFolderSignature BFS, string appversion)
        {
            dtoBFS = BFS;
            _application_version = appversion;
        }


        /// <summary>
        /// Builds the whole tree in one expression and then adds the optional file list as a second
        /// step, so Physical always exists even when no files are given. Passing the same list
        /// again gives an identical Files element, and duplicate paths are kept as duplicate Name
        /// elements.
        /// </summary>
        internal XDocument Create(List<string> files)
        {
            // TrimEnd is called on DataFileName, Subject, the three Code values, both database
            // versions and Folder.Name, so each must be non-null or a NullReferenceException is
            // thrown; Note and the Information values are used as they are. DateTime is formatted
            // with en-US culture so the text does not depend on the machine's culture. The Code
            // values go through SecurityElement.Escape before being stored, so the attribute holds
            // entity text such as "&amp;" in place of the raw characters.
            XDocument template = new XDocument(
                                     new XElement("Backup",
                                             new XAttribute("DataFile", dtoBFS.DataFileName.TrimEnd()),
                                             new XAttribute("MD5", dtoBFS.DataFileHash),
                                             new XAttribute("DateTime", dtoBFS.DateTime.ToString(new System.Globalization.CultureInfo("en-US"))),
                                             new XAttribute("Subject", dtoBFS.Subject.TrimEnd()),
                                             new XAttribute("Note", dtoBFS.Note),
                                                 new XElement("Root",
                                                     new XAttribute("Id", dtoBFS.Root.Id),
                                                     new XAttribute("Code", System.Security.SecurityElement.Escape(dtoBFS.Root.Code.TrimEnd())),
                                                     new XAttribute("DatabaseOriginalVersion", dtoBFS.DatabaseOriginalVersion.TrimEnd()),
                                                     new XAttribute("DatabaseCurrentVersion", dtoBFS.DatabaseCurrentVersion.TrimEnd()),
                                                     new XElement("Folder",
                                                         new XAttribute("Id", dtoBFS.Folder.Id),
                                                         new XAttribute("Code", System.Security.SecurityElement.Escape(dtoBFS.Folder.Code.TrimEnd())),
                                                         new XAttribute("Name", dtoBFS.Folder.Name.TrimEnd()),
                                                         new XAttribute("Signature", dtoBFS.Folder.Signature),
                                                         new XAttribute("SignatureOriginal", dtoBFS.Folder.SignatureOriginal)
                                                         ),
                                                     new XElement("Licence",
                                                         new XAttribute("Id", dtoBFS.Licence.Id),
                                                         new XAttribute("Code", System.Security.SecurityElement.Escape(dtoBFS.Licence.Code.TrimEnd())),
                                                         new XAttribute("Edition", dtoBFS.Licence.Edition)
                                                         ),
                                                     new XElement("Information",
                                                         new XElement("AppVersion", _application_version),
                                                         new XElement("Language", dtoBFS.FolderLanguage),
                                                         new XElement("LanguageAlt", dtoBFS.FolderLanguageAlt),
                                                         new XElement("Country", dtoBFS.FolderLegislationCountry),
                                                         new XElement("Currency", dtoBFS.Currency),
                                                         new XElement("CurrencyAlt", dtoBFS.CurrencyAlt),
                                                         new XElement("MachineName", dtoBFS.MachineName),
                                                         new XElement("ServerName", dtoBFS.ServerName),
                                                         new XElement("GlobalDbName", dtoBFS.GlobalDbName),
                                                         new XElement("IsArchived", dtoBFS.IsArchived),
                                                         new XElement("IsNpo", dtoBFS.IsNpo),
                                                         new XElement("PhysicalDataImported"),
                                                         new XElement("VatNumber", dtoBFS.VatNumber),
                                                         new XElement("LogisticSettings",
                                                             new XElement("IsInvoicing", dtoBFS.LogisticSettings.IsInvoicing),
                                                             new XElement("IsOrderManagement", dtoBFS.LogisticSettings.IsOrderManagement),
                                                             new XElement("IsStock", dtoBFS.LogisticSettings.IsStock),
                                                             new XElement("IsSubscription", dtoBFS.LogisticSettings.IsSubscription),
                                                             new XElement("IsBatchSerial", dtoBFS.LogisticSettings.IsBatchSerial),
                                                             new XElement("IsCompoundItem", dtoBFS.LogisticSettings.IsCompoundItem)
                                                             )
                                                         ),
                                                     new XElement("Physical",
                                                            new XElement("Directory",
                                                                new XElement("Name", dtoBFS.PhysicalDirectory)))

                                             )
                                         )
                                     );

            // The declaration is written when the document is saved, while XDocument.ToString()
            // leaves it out.
            template.Declaration = new XDeclaration("1.0", "UTF-8", "yes");


            // Files stays null for a null or empty list, so no empty Files element is ever added.
            XElement physical = null;
            if (files != null && files.Count > 0)
            {
                physical = new XElement("Files");
                foreach (var file in files)
                {
                    // Path.GetFileName drops the directory part, so a path such as a backup folder
                    // plus "data.mdf" is recorded as just "data.mdf".
                    physical.Add(new XElement("Name", Path.GetFileName(file)));
                }
            }

            if (physical != null)
                template.Element("Backup").Element("Root").Element("Physical").Add(physical);

            return template;
        }
    }

}
