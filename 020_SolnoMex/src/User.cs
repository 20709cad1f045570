/*
 * Represents a COM-visible application user and checks that user against the USERS table through
 * an internal database object that must be assigned before use. CheckPassword finds the user's
 * record and compares the stored password with the uppercased Password property.
 * GetAlternateUsernameAndDossier runs a SQL query for PATH values and caches its answer per padded
 * user name. GetLanguageOfCurrentUser reads the LANGUAGE field. Both lookup methods restore
 * whichever alias was active before they ran. Filter strings go through FilterLiteral so that
 * quotes in names stay inside the literal.
 */
using SolnoMex.Tools;
using System;
using System.Runtime.InteropServices;

namespace SolnoMex
{
    [Guid("334b33b3-207c-42f9-b2e8-ec552b580a37")]
    [ComVisible(true)]
    public class User : IUser
    {
        /// <summary>
        /// Assigned from outside this class. CheckPassword and GetAlternateUsernameAndDossier call
        /// it directly, so it must be set before either of them runs.
        /// </summary>
        internal DBClass_ADS m_CurrentDBClass = null;

        private string m_password = string.Empty;
        /// <summary>
        /// Together with the next field, this forms a one-entry cache. It holds the last result for
        /// the last padded user name that was searched.
        /// </summary>
        private string m_CurrentAlternateUserNameAndDossier = "";
        private string m_CurrentUserNameForAlternateSearch ="";        

        #region Constructor
        public User()
        {
            Name = "";
            Level = "";
            Password = "";
            Language = "";
            Rights = "";
            PrefsPath = "";
        }
        #endregion
        #region Properties

        public string Name
        {
            get;
            set;
        }

        public string Level
        {
            get;
            set;
        }

        public string Language
        {
            get;
            set;
        }

        /// <summary>
        /// The setter uppercases the value, so "secret" is stored as "SECRET". CheckPassword
        /// compares against this uppercased form.
        /// </summary>
        public string Password
        {
            get => m_password;
            set => m_password = value.ToUpper();
        }

        public string Rights
        {
            get;
            set;
        }

        public string PrefsPath
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Moves to the USERS alias and leaves it active afterwards. The user name SYSTEM must also
        /// match the company code in soc. Any other name is matched by name alone. Records flagged
        /// as deleted are skipped. When no record is found, the filter is logged as a warning and
        /// the method returns false.
        /// </summary>
        public bool CheckPassword(string username, string soc)
        {
            m_CurrentDBClass.ActivateAlias("USERS");
            if (username.ToUpper().Equals("SYSTEM"))
            {
                string filter = string.Format("NAME={0} .AND. CODESOC={1} .AND. .NOT. DELETED()", FilterLiteral(Tools.Tools.UnTrim(username.ToUpper(), 15)), FilterLiteral(Tools.Tools.UnTrim(soc.ToUpper(), 15)));
                if (m_CurrentDBClass.Locate(filter, true) == false)
                {
                    ObdalinObject64.Log.Warning(string.Format("CheckPassword ->\"{0}\"", filter));
                    return false;
                }
            }
            else
            {
                string filter = string.Format("NAME={0} .AND. .NOT. DELETED()", FilterLiteral(Tools.Tools.UnTrim(username.ToUpper(), 15)));
                if (m_CurrentDBClass.Locate(filter, true) == false)
                {
                    ObdalinObject64.Log.Warning(string.Format("CheckPassword ->\"{0}\"", filter));
                    return false;
                }
            }
            // Pads both sides to 15 characters, so trailing spaces in the stored field do not
            // matter. For example, "ABC" matches a stored "ABC" followed by twelve spaces.
            if (Password.PadRight(15).Equals(Convert.ToString(m_CurrentDBClass.GetFieldValue("USERS->PASSWORD")).PadRight(15))) return true;

            return false;
        }

        /// <summary>
        /// Wraps a value in single quotes for the filter expression. A null value becomes ''. Each
        /// embedded quote closes the literal, concatenates a double-quoted quote, and reopens the
        /// literal. For example, O'BRIEN becomes 'O'+"'"+'BRIEN'.
        /// </summary>
        private static string FilterLiteral(string value)
        {
            return "'" + (value ?? "").Replace("'", "'+\"'\"+'") + "'";
        }

        /// <summary>
        /// Only the first character of Rights counts. "100" gives true, while "0" or an empty
        /// string gives false.
        /// </summary>
        public bool IsAdministrator()
        {
            return !string.IsNullOrEmpty(Rights) && Rights.Substring(0, 1).Equals("1");
        }

        public string GetAlternateUsernameAndDossier(string UserName, bool ForceRecalculation = false)
        {
            string strPathsfound;
            string strPathFilter;
            string strret = "";
            // Normalises the name to an uppercase 15-character key. The system-user check and the
            // cache lookup both compare this key.
            UserName = Tools.Tools.InsertCharInString(UserName, ' ', 15).Substring(0, 15).ToUpper();
            if (UserName == Tools.Tools.InsertCharInString(ConstVariables.USERSYSTEM, ' ', 15).Substring(0, 15)) return UserName;
            // A repeated call for the same name returns the cached result without querying again.
            // ForceRecalculation is not consulted here.
            if (UserName == m_CurrentUserNameForAlternateSearch) return m_CurrentAlternateUserNameAndDossier;
            // The cache is reset and keyed to this name before the query runs. If the query fails
            // and the exception is swallowed below, an empty result stays cached for this name.
            m_CurrentAlternateUserNameAndDossier = "";
            m_CurrentUserNameForAlternateSearch = UserName;
            string strCurrentAlias = m_CurrentDBClass.GetCurrentAlias();
            IntPtr db;
            // Prefers the client/server start-user connection when its handle is non-zero.
            // Otherwise the query runs on the local connection.
            if (m_CurrentDBClass.GetHandleStartUserInClientServerConnection() != IntPtr.Zero)
                db = m_CurrentDBClass.GetHandleStartUserInClientServerConnection();
            else
                db = m_CurrentDBClass.GetHandleLocalConnection();
            strPathFilter = "select codesoc,path from [USERS] where (NAME =\'" + UserName.Replace("'", "''") + "' AND (LEFT(PATH,2)='11' OR LEFT(PATH,2)='02')) ORDER BY CODESOC";
            strPathsfound = m_CurrentDBClass.ExecuteSQL(strPathFilter, false, db);
            try
            {
                // The second item of the ExecuteSQL result list is turned into the data-reader
                // handle. The same item is later passed to CloseAlias as the alias to close.
                IntPtr m_DataReaderPaths = Tools.Tools.ConvertStringToIntPtr(Tools.Tools.GetItemFromList(strPathsfound, 2));
                int recordCount = m_CurrentDBClass.GetRecordCount(m_DataReaderPaths);
                if (recordCount != 0)
                {
                    string strpath = m_CurrentDBClass.GetFieldValue(m_DataReaderPaths, "PATH", true).ToString();
                    // Rows are ordered by CODESOC. A PATH that begins with "11" maps to the system
                    // user name followed by a comma. Any other PATH returns its text after the
                    // two-character prefix, so "02ABC" yields "ABC".
                    if (strpath.Substring(0, 2) == "11")
                    {
                        m_CurrentAlternateUserNameAndDossier = ConstVariables.USERSYSTEM + ",";
                        strret = m_CurrentAlternateUserNameAndDossier;
                        m_CurrentUserNameForAlternateSearch = UserName;
                    }
                    else
                    {
                        m_CurrentAlternateUserNameAndDossier = strpath.Substring(2);
                        strret = m_CurrentAlternateUserNameAndDossier;
                        m_CurrentUserNameForAlternateSearch = UserName;
                    }
                }
                else
                {
                    m_CurrentAlternateUserNameAndDossier = "";
                    m_CurrentUserNameForAlternateSearch = UserName;
                }
            }
            catch (Exception)
            {
            }
            // Runs even when the try block failed, and then re-activates the alias that was
            // current on entry.
            m_CurrentDBClass.CloseAlias(Tools.Tools.GetItemFromList(strPathsfound, 2));
            m_CurrentDBClass.ActivateAlias(strCurrentAlias);
            return strret;
        }

        /// <summary>
        /// Looks up the record by the Name property. The strUser argument is not used. The method
        /// returns "E" when no database object is set. It returns "F" when there is no USERS alias,
        /// no matching record, or a null LANGUAGE field. Otherwise it returns the trimmed field
        /// value.
        /// </summary>
        public string GetLanguageOfCurrentUser(string strUser)
        {
            if (m_CurrentDBClass == null)
            {
                ObdalinObject64.Log.Error = "No db object initialized";
                return "E";
            }
            if (!m_CurrentDBClass.IsAlias("USERS")) return "F";
            string strCurrentAlias = m_CurrentDBClass.GetCurrentAlias();
            m_CurrentDBClass.ActivateAlias("USERS");
            string strret = "F";
            if (m_CurrentDBClass.Locate("NAME=" + FilterLiteral(Name) + " .AND. .NOT. DELETED()", true))
            {
                object o = m_CurrentDBClass.GetFieldValue("USERS->LANGUAGE");
                if (o != null)
                    strret = o.ToString().Trim();
            }
            m_CurrentDBClass.ActivateAlias(strCurrentAlias);
            return strret;
        }
    }
}
