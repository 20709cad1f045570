using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace SolnoMex.Tools
{
/// <summary>
/// Wraps the package's settings file through the Win32 profile API; reads fall back to
/// AlternativeFileName when the main file yields nothing.
/// </summary>
internal class Ini
{
    
    /// <summary>
    /// Path of the shared settings file; the FileName setter may redirect it to the copy found
    /// under Install/UserPath.
    /// </summary>
    private string _iniFileName;

    /// <summary>
    /// Stays equal to the value given to the FileName setter, so UseLocal always reads that file
    /// even after a redirect.
    /// </summary>
    private string LocalIniFileName;
    /// <summary>
    /// Folder of the value given to the FileName setter, with a trailing backslash; returned by
    /// UserDbfPath while UseLocal is set.
    /// </summary>
    private string LocalUsersFileName;

    [DllImport("kernel32")]
    static extern long WritePrivateProfileString(string section, string cle, string valeur, string chemin_ini);

    [DllImport("kernel32")]
    static extern int GetPrivateProfileString(string section, string cle, string valeur_defaut, StringBuilder valeur, int taille, string chemin_ini);

    internal DBClass_ADS currentdbcls { get; set; }

    public string SetFileName
    {
        set
        {
            _iniFileName = value;
        }
    }
    public string FileName
    {
        get
        {
            if (UseLocal)
                return LocalIniFileName;
            else
                return _iniFileName;

        }
        set
        {
            _iniFileName = value;
            // Both local fields are taken from the raw value before the redirect below replaces
            // _iniFileName.
            LocalIniFileName = _iniFileName;
            LocalUsersFileName = _iniFileName;

            if (!string.IsNullOrEmpty(LocalUsersFileName))
            {
                LocalUsersFileName = Tools.getDirectoryName(LocalUsersFileName);
                if (!LocalUsersFileName.ToUpper().EndsWith("\\")) LocalUsersFileName += "\\";
            }

            //Teste le UserPath
            var strUserPath = ReadValue("Install", "UserPath");
            // The redirect only happens when the file given here names a UserPath; otherwise it is
            // used as given.
            if (!string.IsNullOrEmpty(strUserPath))
            {
                //Dans le cas ou le chemin Users est complet.
                if (strUserPath.ToUpper().EndsWith("USERS.DBF"))
                    strUserPath = strUserPath.ToUpper().Replace("USERS.DBF", "");

                if (!strUserPath.ToUpper().EndsWith("\\"))
                    strUserPath += "\\";
                _iniFileName = strUserPath + "obdalin.ini";
                // If no obdalin.ini sits in UserPath, the file given to the setter stays in use.
                if (!File.Exists(_iniFileName))
                {
                    _iniFileName = value;//Si le fichier n'existe pas alors on met la valeur de base.
                    strUserPath = Tools.getDirectoryName(_iniFileName);
                    if (!strUserPath.ToUpper().EndsWith("\\"))
                        strUserPath += "\\";
                }
            }


            // UserDbfPath is read after the redirect above, so it resolves against the file just
            // chosen.
            if (!string.IsNullOrEmpty(UserDbfPath))
            {
                if (currentdbcls != null)
                {
                    // An alias named USERS takes priority; the folder check in the else branch
                    // only runs without it.
                    if (currentdbcls.IsAlias("USERS"))
                        AlternativeFileName = currentdbcls.BaseName("USERS");
                    else
                    {
                        //On vas recherche les alias car on peut avoir un user path vers d'autre dossier
                        //alors lorsque le UserPath est fixé le ini n'est pas automatiquement défini dans les alias
                        //Verification (Présence des 3 fichiers dans le repertoire)
                        if (new System.IO.FileInfo(UserDbfPath + "obdalin.exe").Exists == false && new System.IO.FileInfo(UserDbfPath + "USERS.DBF").Exists && new System.IO.FileInfo(UserDbfPath + "obdalin.ini").Exists)
                            AlternativeFileName = UserDbfPath + "OBDALIN.INI";
                    }
                }
            }

        }
    }

    /// <summary>
    /// Si un fichier INI alternatif est défini lors de la modification d'un alias alors le finconfig peut ne pas trouver de clé
    /// On doit donc verifier aussi sur le chemin indiqué dans l'alias...
    /// </summary>
    public string AlternativeFileName
    {
        get;
        set;
    }
    /// <summary>
    /// Permet d'enregistrer les valeurs dans le fichier Winbook.Ini
    /// </summary>
    /// <param name="Section">Nom de la section du fichier ini.</param>
    /// <param name="Key">Nom de la clé du fichier ini.</param>
    /// <param name="Value">Valeur à enregistrer.</param>
    public void WriteValue(string Section, string Key, string Value)
    {
        // Writes always go to FileName and never to AlternativeFileName.
        WritePrivateProfileString(Section, Key, Value, FileName);

    }

    /// <summary>
    /// Permet de récupérer les valeurs dans Winbook.Ini
    /// </summary>
    /// <param name="Section">Nom de la section du fichier ini.</param>
    /// <param name="Key">Nom de la clé du fichier ini.</param>
    /// <returns></returns>
    public string ReadValue(string Section, string Key)
    {
        // Values longer than 254 characters come back cut, since the buffer holds 255 including
        // the terminator.
        StringBuilder stbDest = new StringBuilder(255);
        GetPrivateProfileString(Section, Key, "", stbDest, 255, FileName);
        if (!string.IsNullOrEmpty(stbDest.ToString()))
            return stbDest.ToString();
        else
        {
            // An empty value in the main file is treated as missing, so a key left blank there can
            // still be filled from the alternative file.
            if (!string.IsNullOrEmpty(AlternativeFileName)) //Suite a des modification éventuelle des alias.
                GetPrivateProfileString(Section, Key, "", stbDest, 255, AlternativeFileName);
            if (!string.IsNullOrEmpty(stbDest.ToString()))
                return stbDest.ToString();
            else
                return string.Empty;
        }

    }

    /// <summary>
    /// Cette variable indique si il faut utiliser un fichier ini locale à l'office api ou le distant... pour le serveur.
    /// Le fait de changer la valeur indiquera directement le fichier a utiliser pour les Read/Write.
    /// </summary>
    public bool UseLocal
    {
        get
        {
            return m_bUseLocal;
        }
        set
        {
            m_bUseLocal = value;

        }
    }
    bool m_bUseLocal = false;
    /// <summary>
    /// Folder holding the users files, always with a trailing backslash; the last fallback is the
    /// install folder from the registry, which may be empty.
    /// </summary>
    public string UserDbfPath
    {
        get
        {
            if (UseLocal)
            {
                // In local mode the UserPath key is not read at all.
                return LocalUsersFileName;

            }
            else
            {
                //Teste le UserPath
                var strUserPath = ReadValue("Install", "UserPath");
                if (!string.IsNullOrEmpty(strUserPath))
                {
                    //Dans le cas ou le chemin Users est complet.
                    if (strUserPath.ToUpper().EndsWith("USERS.DBF"))
                        strUserPath = strUserPath.ToUpper().Replace("USERS.DBF", "");

                    if (!strUserPath.ToUpper().EndsWith("\\"))
                        strUserPath += "\\";
                    return strUserPath;
                }
                else
                {
                    if (!string.IsNullOrEmpty(_iniFileName))
                    {
                        strUserPath = Tools.getDirectoryName(_iniFileName);
                        if (!strUserPath.ToUpper().EndsWith("\\")) strUserPath += "\\";
                        return strUserPath;
                    }
                    else
                        return Tools.GetObdalinPath();
                }
            }
        }

    }

    /// <summary>
    /// Cette variable indique quel type de base on utilise, cela peut être de plusieurs valeurs dans la InterfaceSettings.ini : Automatic,Local,ClientServer.
    /// En Ini ou en BDD on a pas d'autres possibilité que Local ou ClientServer.
    /// </summary>
    public string DBConnectionMode
    {
        // An empty or missing Mode gives "AUTOMATIC"; any other value is returned as written.
        get
        {
            var strMode = ReadValue("Connection", "Mode");
            if (!string.IsNullOrEmpty(strMode))
            {
                //Contrôle du flag spécifique dans le ini.
                var strSpecialFLAG = ReadValue("Connection", "AskLocal");
                if (!string.IsNullOrEmpty(strSpecialFLAG))
                {
                    // Only ClientServer combined with AskLocal=YES, in any case, becomes
                    // AUTOMATIC.
                    if (strMode.ToUpper() == "CLIENTSERVER" && strSpecialFLAG.ToUpper() == "YES")
                    {
                        strMode = "AUTOMATIC";
                    }
                }

                return strMode;
            }
            else
                return "AUTOMATIC";

        }

    }

    /// <summary>
    /// Retourne la valeur indiquant si le poste utilisé est non TS ou TS.
    /// dans le ini on trouve
    /// [Connection]
    /// TS=OFF
    /// auquel cas il n'est pas un TS...
    /// Si il vaut ON alors il est un TS sinon la propriété vastest estnull 
    /// pour laisser le Tools.IsTerminalServer fournir la responsanbilité de savoir si c'est un TS.
    /// </summary>
    public string TsConnection
    {
        get
        {
            // Any non-empty value is returned as is; IsTerminalServer only acts on ON or OFF in
            // any case.
            var strValue = ReadValue("Connection", "TS");
            if (!string.IsNullOrEmpty(strValue))
            {
                return strValue;
            }
            return null;

        }

    }


    /// <summary>
    ///  Retourne le dossier dans lequel le log des impots et exports doit être écrit...
    /// </summary>
    public string LogPath
    {
        // Falls back to UserDbfPath when Log_Path is empty; the result ends with a backslash
        // unless it is empty.
        get
        {
            string strValue = ReadValue("OfficeApi", "Log_Path");
            if (string.IsNullOrEmpty(strValue))
            {
                strValue = UserDbfPath;
            }
            if (!string.IsNullOrEmpty(strValue))
            {
                if (!strValue.EndsWith(@"\"))
                {
                    strValue += @"\";
                }
            }


            return strValue;

        }

    }
}
}
