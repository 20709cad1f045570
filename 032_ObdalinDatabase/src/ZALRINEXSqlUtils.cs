using System;
 using System.Linq;
using System.IO;
using Obdalin.Database.Migration;
using Obdalin.Database.Sql;
using System.Data.Odbc;
using Obdalin;

namespace Obdalin.Database
{
    public class ZALRINEXSqlUtils: IWBCSqlUtils
    {
        /// <summary>
        /// Met a jour un Sql Org
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool MajSqlOrgFile(string path)
        {
            // Accepts either the org.data file itself or its folder; both forms end with path as
            // the folder and file2Maj as the file.
            string file2Maj = path;
            //Le path a mettre a jour doit pointer vers un fichier org.data autrement il va chercher le fichier
            if (file2Maj.EndsWith("org.data", StringComparison.InvariantCultureIgnoreCase))
                path = Path.GetDirectoryName(file2Maj);
            else
                file2Maj = Path.Combine(path, "org.data");
            if (File.Exists(file2Maj))
            {
                OrgXml myOrg = new OrgXml(file2Maj);
                string connectionString = myOrg.GetConnectionString();
                if (String.IsNullOrEmpty(connectionString))
                    return false;
                // An org.data with no connection string returns false before any migration starts.
                ObdalinClassicDB migration = new ObdalinClassicDB(connectionString, path, true, UsersAndRolesTools.TypeOfUser.None);
                return migration.Start();
            }
            // A folder without org.data counts as nothing to update and returns true.
            return true;
        }


        /// <summary>
        /// Add an entry in the folder.data (risk exception)
        /// </summary>
        /// <param name="path"></param>
        /// <param name="bookYearID"></param>
        /// <param name="shortLabel"></param>
        /// <param name="folder"></param>
        public void AddFiscalYearInXml (string path, string bookYearID, string shortLabel, string folder)
        {
            try
            {
                if (File.Exists(Path.Combine(path, "folder.data")))
                {
                    FolderXml myFolder = new FolderXml(Path.Combine(path, "folder.data"));
                    // The file is saved only when an entry was actually added; any exception is
                    // swallowed, so callers cannot see a failure.
                    if (myFolder.AddFiscalYearInXml(bookYearID, shortLabel, folder))
                        myFolder.Save();
                }
            }
            catch (Exception e) { }

        }
        /// <summary>
        /// Cr e un folder.data en xml
        /// </summary>
        /// <param name="socName"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool GenerateFolderXml(string socName, string path, string connectionString)
        {
            int connectionStatus = 0;
            if (String.IsNullOrEmpty(socName))
                return false;
            BrideVio brideVio = new BrideVio();
            brideVio.TypeOfConnection = "SQL";
            brideVio.database.socShortName = socName;
            // Connects with the combined SQL and folder string; the status it sets is passed on to
            // the folder file creation and the disconnect.
            brideVio.Connect26(Connect26CombineParam(connectionString, path), 2, ref connectionStatus);  //Procedure lente
            bool ret = FolderXml.CreateFolderXml(Path.Combine(path, "folder.data"), connectionString, brideVio, connectionStatus, true);  //Procedure lente
            brideVio.Disconnect(connectionStatus);
            return ret;
        }

        /// <summary>
        /// determine si on est en mode sql ou access... verifie la present d'un folder.data
        /// </summary>
        /// <param name="usersPath"></param>
        /// <returns></returns>
        public bool IsSqlFolder(string usersPath)
        {
            // A path marked with the SQL prefix counts as SQL without touching the disk; otherwise
            // a folder.data in that folder decides.
            if (!usersPath.StartsWith("<SQL>"))
                return File.Exists(Path.Combine(usersPath, "folder.data"));
            else
                return usersPath.StartsWith("<SQL>");
        }
        /// <summary>
        /// Reformate le path donne dans le users.....
        /// </summary>
        /// <param name="usersPath"></param>
        /// <returns></returns>
        public string GetPathFromUsersPath(string usersPath)
        {
            if (IsSqlFolder(usersPath))
            {
                string path = usersPath.Replace("<SQL>", "").Trim();
                // Ensures a trailing backslash, e.g. "<SQL> C:\Soc" gives "C:\Soc\". Throws on an
                // empty path after the prefix is removed.
                if (path.Last() != '\\')
                    path += '\\';
                return path;
            }
            else
                return usersPath.Trim();
        }
        /// <summary>
        /// Retourne la connexion string et la directory en fonction du type de connexion
        /// </summary>
        /// <param name="usersPath"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool ParseUsersPath(string usersPath, ref string path, ref string cs)
        {
            cs = "";
            if (IsSqlFolder(usersPath))
            {
                path = GetPathFromUsersPath(usersPath);
                FolderXml folderXml = new FolderXml(Path.Combine(path, "folder.data"));
                if (folderXml.IsXmlValid())
                {
                    cs = folderXml.GetConnectionString();
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Non-SQL paths return true with an empty connection string.
                path = usersPath.Trim();
            }

            return true;
        }

        /// <summary>
        /// Genere une connexion string sql prete pour l'ODBC avec l'ensemble des param tres requis
        /// </summary>
        /// <param name="sqlConnexionString"></param>
        /// <param name="folderPath"></param>
        /// <returns></returns>
        public string Connect26CombineParam(string sqlConnexionString, string folderPath)
        {
            // Format "<SQL>" + connection + "<DIR>" + folder, e.g. "<SQL>Server=a<DIR>C:\Soc".
            return "<SQL>" + sqlConnexionString + "<DIR>" + folderPath.Trim();
        }


    }
}
