/*
 * Provides utility entry points for folders whose data lives in SQL Server. A folder counts as SQL
 * when its users path starts with the <SQL> marker or it holds a folder.data file.
 * GetPathFromUsersPath and ParseUsersPath strip that marker and read the folder's connection
 * string through FolderXml. Connect26CombineParam packs a connection string and folder into the
 * form that GenerateFolderXml hands to BrideVio.Connect26. MajSqlOrgFile starts ObdalinClassicDB
 * from the connection string stored in org.data.
 */
using System;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using Obdalin.Database;
using Obdalin.Database.Migration;
using Obdalin.Database.Class.SQL;

namespace Obdalin.Database
{
    [ComVisible(true)]
    [Guid("F1B45020-70C9-4FE3-8C75-16C5CD4A687E")]
    public class ZALRINEXSqlUtils : IWBCSqlUtils
    {
        public ZALRINEXSqlUtils()
        {
        }

        /// <summary>
        /// path may name org.data itself or its folder: C:\x\ORG.DATA gives folder C:\x, while C:\x
        /// gives file C:\x\org.data. A missing file counts as success, an empty stored connection
        /// string as failure.
        /// </summary>
        public bool MajSqlOrgFile(string path)
        {
            string ofile = path;

            if (ofile.EndsWith("org.data", StringComparison.InvariantCultureIgnoreCase))
                path = Path.GetDirectoryName(ofile);
            else
                ofile = Path.Combine(path, "org.data");


            if (File.Exists(ofile))
            {
                OrgXml xmlOrg;
                xmlOrg = new OrgXml(ofile);
                string connectionString = xmlOrg.GetConnectionString();
                if (string.IsNullOrEmpty(connectionString))
                    return false;

                ObdalinClassicDB wbcdb = new ObdalinClassicDB(connectionString, path, true, UsersAndRolesTools.TypeOfUser.None);

                return wbcdb.Start();
            }
            return true;
        }


        public void AddFiscalYearInXml(string path, string bookYearID, string shortLabel, string folder)
        {
            // Does nothing without folder.data, saves only when FolderXml.AddFiscalYearInXml
            // returns true, and swallows every exception, so the caller gets no failure signal.
            try
            {
                if (File.Exists(Path.Combine(path, "folder.data")))
                {
                    FolderXml myXml = new FolderXml(Path.Combine(path, "folder.data"));
                    if (myXml.AddFiscalYearInXml( bookYearID, shortLabel, folder))
                        myXml.Save();
                }
            }
            catch (Exception )
            { }

        }
        public bool GenerateFolderXml(string socName, string path, string connectionString)
        {
            int iHandle = 0;

            if (string.IsNullOrEmpty(socName))
            {
                return false;
            }

            BrideVio database = new BrideVio();
            database.TypeOfConnection = "SQL";
            database.database.socShortName = socName;
            // Connect26 stores its handle in iHandle; that same handle goes to CreateFolderXml and
            // then to Disconnect, which runs whether or not the file was written but not if
            // CreateFolderXml throws.
            database.Connect26(Connect26CombineParam(connectionString, path), 2, ref iHandle);

            bool success = FolderXml.CreateFolderXml(Path.Combine(path, "folder.data"), connectionString, database, iHandle, true);
            database.Disconnect(iHandle);
            return success;

        }

        public bool IsSqlFolder(string usersPath)
        {
            if (usersPath.StartsWith("<SQL>"))
            {
                return true;
            }
            return File.Exists(Path.Combine(usersPath, "folder.data"));
        }

        public string GetPathFromUsersPath(string usersPath)
        {
            if (IsSqlFolder(usersPath))
            {
                // Every "<SQL>" is removed, the rest trimmed and a backslash appended: "<SQL>
                // D:\Data" gives "D:\Data\". A plain folder holding folder.data also gets the
                // backslash, and "<SQL>" alone leaves an empty string on which Last throws.
                string path = usersPath.Replace("<SQL>", "").Trim();
                if (path.Last<char>() != '\\')
                    path += '\\';

                return path;
            }
            else
            {
                return usersPath.Trim();
            }
        }
        public bool ParseUsersPath(string usersPath, ref string path, ref string cs)
        {
            // cs is cleared first so non-SQL paths return it empty; when folder.data is invalid,
            // path has already been set before false is returned.
            cs = "";
            if (IsSqlFolder(usersPath))
            {
                path = GetPathFromUsersPath(usersPath);
                FolderXml folder = new FolderXml(Path.Combine(path, "folder.data"));
                if (folder.IsXmlValid())
                {
                    cs = folder.GetConnectionString();
                }
                else
                    return false;
            }
            else
            {
                path = usersPath.Trim();
            }
            return true;
        }


        public string Connect26CombineParam(string sqlConnexionString, string folderPath)
        {
            // Only the folder is trimmed: ("Server=a", " D:\f ") gives "<SQL>Server=a<DIR>D:\f".
            return "<SQL>" + sqlConnexionString + "<DIR>" + folderPath.Trim();
        }

    }
}
