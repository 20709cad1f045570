/*
 * A COM-visible object takes a caller through a fixed sequence of steps. Init loads ObdaLin.ini
 * and connects the users database. Login opens the users table for a new User. OpenDossier finds
 * the dossier folder for that user, connects the dossier database and wires one shared SocParam,
 * database and Excel handle into every collection. OpenBookYear then opens one year's files and
 * rebuilds the SQL variables. Progress lives in m_nLoginSucceeded and m_bInitEarlyDone. The nested
 * static Log keeps one XML document per process, and failures are reported through Log.Error.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Obdalin;
using SolnoMex.Tools;
using SolnoMex.Classes.SQL;

namespace SolnoMex
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("41034e36-90d2-400f-b631-640b3b7842ca")]
    [ComVisible(true)]
    [ProgId("SolnoMex.ObdalinObject64")]
    public partial class ObdalinObject64 : IObdalinObject64
    {
        #region CydaLin

        /// <summary>
        /// Static XML logger shared by every instance in the process. Each write rebuilds nothing
        /// but saves the whole document again to solnomexlog.xml in FilePath.
        /// </summary>
        public static class Log
        {
            /// <summary>
            /// Initilisation du fichier de log
            /// </summary>
            public static void InitLog()
            {
                // Called by the constructor and again by Init. It re-enables saving and replaces
                // the pending DBLog, but leaves m_xmlLogFile in place, so lines written by earlier
                // instances stay in the same document.
                m_bCanSaveToFile = true;
                m_DBlog = new DBLog();
            }

            #region Public Properties

            /// <summary>
            /// Like the four flags below, this flag can only be set from outside because its getter
            /// is private. Every flag starts false until InitLogMode or a direct assignment changes
            /// it.
            /// </summary>
            public static bool IsFatalEnabled { private get => m_bIsFatalEnabled; set => m_bIsFatalEnabled = value; }
            /// <summary>
            /// Indique si les messages d'information doivent être loggés ou non
            /// </summary>
            public static bool IsInfoEnabled { private get => m_bIsInfoEnabled; set => m_bIsInfoEnabled = value; }
            /// <summary>
            /// Indique si les messages d'avertissement doivent être loggés ou non
            /// </summary>
            public static bool IsWarningEnabled { private get => m_bIsWarningEnabled; set => m_bIsWarningEnabled = value; }
            /// <summary>
            /// Indique si les messages de debugging doivent être loggés ou non
            /// </summary>
            public static bool IsDebugEnabled { private get => m_bIsDebugEnabled; set => m_bIsDebugEnabled = value; }
            /// <summary>
            /// Indique si les messages d'erreur doivent être loggés ou non
            /// </summary>
            public static bool IsErrorEnabled { private get => m_bIsErrorEnabled; set => m_bIsErrorEnabled = value; }
            /// <summary>
            /// Retourne le dernier message d'erreur
            /// </summary>
            public static string Error
            {
                // Returns whatever was last assigned, whether or not error logging is on.
                get
                {
                    return m_LastErrorMessage;
                }
                // The message is stored before any check, so LastErrorMessage sees it even with
                // error logging off. A null or empty value clears the stored message and writes
                // nothing.
                set
                {
                    m_LastErrorMessage = value;
                    if (String.IsNullOrEmpty(value))
                        return;
                    if (IsErrorEnabled)
                    {
                        // StackTrace(1, true) skips this setter's own frame, so frame 0 is the
                        // code that assigned Error. GetFileLineNumber gives 0 when no debug
                        // symbols are available.
                        StackTrace st = new StackTrace(1, true);
                        if (st != null)
                        {
                            StackFrame sf = st.GetFrame(0);
                            var methodBase = sf.GetMethod();
                            // The declaring type name and the method name become the Class and
                            // Function attributes, and the line number is written as text, for
                            // example "0" without symbols.
                            Logtofile(value, methodBase.ReflectedType.Name, methodBase.Name, sf.GetFileLineNumber().ToString(), "Error");
                        }
                        else
                        {
                            Logtofile(value,"", "", "", "Error");
                        }
                    }
                }
            }

            #endregion

            #region Public Methods
            /// <summary>
            /// Log d'un message de Debugging (si IsDebugEnabled = true)
            /// </summary>
            /// <param name="strMessage">Message à logger</param>
            public static void Debug(string strMessage)
            {
                // Same caller capture as the Error setter, but nothing at all is stored when debug
                // logging is off.
                if (IsDebugEnabled)
                {
                    StackTrace st = new StackTrace(1, true);
                    if (st != null)
                    {
                        StackFrame sf = st.GetFrame(0);
                        var methodBase = sf.GetMethod();
                        Logtofile(strMessage, methodBase.ReflectedType.Name, methodBase.Name, sf.GetFileLineNumber().ToString(), "Debug");
                    }
                    else
                    {
                        Logtofile(strMessage, "", "", "", "Debug");
                    }
                }
            }
            /// <summary>
            /// Log d'un message d'avertissement (si IsWarningEnabled = true)
            /// </summary>
            /// <param name="strMessage">Message à logger</param>
            public static void Warning(string strMessage)
            {
                // Init turns warnings on through InitLogMode, so warnings written after a
                // successful Init are saved.
                if (IsWarningEnabled)
                {
                    StackTrace st = new StackTrace(1, true);
                    if (st != null)
                    {
                        StackFrame sf = st.GetFrame(0);
                        var methodBase = sf.GetMethod();
                        Logtofile(strMessage, methodBase.ReflectedType.Name, methodBase.Name, sf.GetFileLineNumber().ToString(), "Warning");
                    }
                    else
                    {
                        Logtofile(strMessage, "", "", "", "Warning");
                    }
                }
            }

            /// <summary>
            /// Log d'un message d'information (si IsInfoEnabled = true)
            /// </summary>
            /// <param name="strMessage">Message à logger</param>
            public static void Info(string strMessage)
            {
                // Init passes false for info, so the Info calls made inside Init and OpenDossier
                // are dropped unless a caller turns info logging on afterwards.
                if (IsInfoEnabled)
                {
                    StackTrace st = new StackTrace(1, true);
                    if (st != null)
                    {
                        StackFrame sf = st.GetFrame(0);
                        
                        var methodBase = sf.GetMethod();
                        Logtofile(strMessage, methodBase.ReflectedType.Name, methodBase.Name, sf.GetFileLineNumber().ToString(), "Info");
                    }
                    else
                    {
                        Logtofile(strMessage, "", "", "", "Info");
                    }
                }
            }

            /// <summary>
            /// Init enables fatal logging only after ObdaLin.ini is found. The Fatal calls made
            /// before that point are written only if some earlier call already enabled the flag.
            /// </summary>
            public static void Fatal(string strMessage)
            {
                if (IsFatalEnabled)
                {
                    StackTrace st = new StackTrace(1, true);
                    if (st != null)
                    {
                        StackFrame sf = st.GetFrame(0);

                        var methodBase = sf.GetMethod();
                        Logtofile(strMessage, methodBase.ReflectedType.Name, methodBase.Name, sf.GetFileLineNumber().ToString(), "Fatal");
                    }
                    else
                    {
                        Logtofile(strMessage, "", "", "", "Fatal");
                    }
                }
            }

            /// <summary>
            /// All nine fields are overwritten together, so any argument left out resets that field
            /// to empty. The values wait in m_DBlog until the next written line, which carries them
            /// and then clears them. InitLog must have run first, since m_DBlog starts null.
            /// </summary>
            public static void SetDBInformation(string ServerPath = "", string SQL = "", string QueryBegin = "", string QueryEnd = "", string QueryFilter = "", string DataBasePath = "", string AliasName = "", string ConnectionMode = "", string FieldName = "")
            {
                m_DBlog.ServerPath = ServerPath;
                m_DBlog.SQL = SQL;
                m_DBlog.QueryBegin = QueryBegin;
                m_DBlog.QueryEnd = QueryEnd;
                m_DBlog.QueryFilter = QueryFilter;
                m_DBlog.DataBasePath = DataBasePath;
                m_DBlog.AliasName = AliasName;
                m_DBlog.ConnexionMode = ConnectionMode;
                m_DBlog.FieldName = FieldName;
            }

            #endregion

            #region Private Methods

            /// <summary>
            /// Log d'un message
            /// </summary>
            /// <param name="strMessage">Message à logger</param>
            /// <param name="strClassName">Nom de la classe</param>
            /// <param name="strfunctionName">Nom de la méthode</param>
            /// <param name="strLineNumber">N° de ligne</param>
            /// <param name="strSeverity">Sévérité</param>
            private static void Logtofile(string strMessage, string strClassName, string strfunctionName, string strLineNumber, string strSeverity)
            {
                // Double quotes are removed from every message before anything else happens.
                strMessage = strMessage.Replace("\"", "");
                // The document is built once per process, on the first message that arrives while
                // saving is allowed. If saving has been switched off before any document exists,
                // the message is dropped entirely.
                if (null == m_xmlLogFile && m_bCanSaveToFile == true)
                {
                    try
                    {
                        m_xmlLogFile = new XmlDocument();
                    }
                    catch (IOException ioEx)
                    {
                        Console.WriteLine(ioEx.Message);
                        m_bCanSaveToFile = false;
                        return;

                    }
                    if (null != m_xmlLogFile)
                    {
                        // Layout: a Log root holding ComputerInformation, with Company, Version
                        // and executable Path from the WinForms Application class. A LogLines
                        // element then receives one LogLine per message.
                        XmlNode xmlHeader = m_xmlLogFile.CreateElement("Log");
                        m_xmlLogFile.AppendChild(xmlHeader);
                        // Create the header
                        XmlNode xmlComputerInfoNode = m_xmlLogFile.CreateElement("ComputerInformation");
                        xmlHeader.AppendChild(xmlComputerInfoNode);
                        XmlAttribute strApplicationNode = m_xmlLogFile.CreateAttribute("Company");
                        xmlComputerInfoNode.Attributes.Append(strApplicationNode);
                        strApplicationNode.Value = Application.CompanyName;
                        //Version
                        strApplicationNode = m_xmlLogFile.CreateAttribute("Version");
                        xmlComputerInfoNode.Attributes.Append(strApplicationNode);
                        strApplicationNode.Value = Application.ProductVersion;
                        //Path
                        strApplicationNode = m_xmlLogFile.CreateAttribute("Path");
                        xmlComputerInfoNode.Attributes.Append(strApplicationNode);
                        strApplicationNode.Value = Application.ExecutablePath;
                        // Create the traces
                        m_logLines = m_xmlLogFile.CreateElement("LogLines");
                        xmlHeader.AppendChild(m_logLines);
                    }
                }
                // m_bCanSaveToFile is not consulted here. Once the document exists, each call
                // still appends its line and tries to save it.
                if (null != m_xmlLogFile)
                {
                    XmlNode xmlLine = m_xmlLogFile.CreateElement("LogLine");
                    m_logLines.AppendChild(xmlLine);

                    XmlAttribute strTimeAttrib = m_xmlLogFile.CreateAttribute("Date");
                    xmlLine.Attributes.Append(strTimeAttrib);
                    // Time comes first, then the date, both in the current culture's long formats.
                    strTimeAttrib.Value = (DateTime.Now.ToLongTimeString() + " " + DateTime.Now.ToLongDateString());

                    XmlAttribute strClassNameTimeAttrib = m_xmlLogFile.CreateAttribute("Class");
                    xmlLine.Attributes.Append(strClassNameTimeAttrib);
                    strClassNameTimeAttrib.Value = strClassName;

                    XmlAttribute strFunctionNameAttrib = m_xmlLogFile.CreateAttribute("Function");
                    xmlLine.Attributes.Append(strFunctionNameAttrib);
                    strFunctionNameAttrib.Value = strfunctionName;

                    XmlAttribute strLineAttrib = m_xmlLogFile.CreateAttribute("Line");
                    xmlLine.Attributes.Append(strLineAttrib);
                    strLineAttrib.Value = strLineNumber;

                    XmlAttribute strSeverityAttrib = m_xmlLogFile.CreateAttribute("Severity");
                    xmlLine.Attributes.Append(strSeverityAttrib);
                    strSeverityAttrib.Value = strSeverity;

                    XmlAttribute strMessageAttrib = m_xmlLogFile.CreateAttribute("Message");
                    xmlLine.Attributes.Append(strMessageAttrib);
                    // Text from the first NUL character onwards is dropped, for example "abc\0def"
                    // is stored as "abc". XML text cannot hold a NUL character.
                    if(strMessage.IndexOf("\0") != -1)
                    {
                        strMessage = strMessage.Substring(0, strMessage.IndexOf("\0"));
                    }
                    strMessageAttrib.Value = strMessage;
                    // If any staged database field is non-empty, the details are attached under
                    // the LogLine just appended and then cleared, so they appear with one line
                    // only.
                    if (m_DBlog.AddInformationToLog())
                    {
                        m_DBlog.Serialize(m_xmlLogFile);
                        m_DBlog.Initialize();
                    }
                    try
                    {
                        // The whole document is written again after every line, so save time grows
                        // with the number of lines. A missing folder or a failed save clears
                        // m_bCanSaveToFile, which only stops a new document from being created.
                        if (Directory.Exists(FilePath))
                            m_xmlLogFile.Save(FilePath + "solnomexlog.xml");
                        else
                            m_bCanSaveToFile = false;
                    }
                    catch (Exception)
                    {
                        m_bCanSaveToFile = false;
                    }
                }

            }

            #endregion

            #region Private Members

            /// <summary>
            /// Shared by all instances in the process and null until the first message is written.
            /// </summary>
            private static XmlDocument m_xmlLogFile = null;
            /// <summary>
            /// Cleared when the log folder is missing or a save fails, and set again by InitLog.
            /// </summary>
            private static bool m_bCanSaveToFile = true;
            /// <summary>
            /// The LogLines element under which every LogLine and every DBLog block is placed.
            /// </summary>
            private static XmlNode m_logLines = null;

            /// <summary>
            /// All five severities start disabled.
            /// </summary>
            private static bool m_bIsErrorEnabled = false;
            private static bool m_bIsDebugEnabled = false;
            private static bool m_bIsWarningEnabled = false;
            private static bool m_bIsInfoEnabled = false;
            private static bool m_bIsFatalEnabled = false;
            /// <summary>
            /// Holds the last value assigned to Error, even when error logging is off.
            /// </summary>
            private static string m_LastErrorMessage = "";
            /// <summary>
            /// The folder exactly as it was assigned. The FilePath getter normalises it.
            /// </summary>
            private static string m_FilePath = "";

            /// <summary>
            /// Null until InitLog runs. SetDBInformation and every written log line dereference it,
            /// so InitLog must come first.
            /// </summary>
            private static DBLog m_DBlog = null;


            #endregion

            #region Properties

            /// <summary>
            /// An explicit path gets a trailing backslash added. Without one, the Obdalin
            /// installation path is used.
            /// </summary>
            public static string FilePath
            {
                // A set folder gets a trailing backslash that is stored back, for example
                // "D:\logs" becomes "D:\logs\". An empty value falls back to GetObdalinPath, whose
                // result is returned as it is.
                get
                {
                    if (!String.IsNullOrEmpty(m_FilePath))
                    {
                        if (!m_FilePath.EndsWith("\\"))
                        {
                            m_FilePath = m_FilePath + "\\";
                        }
                        return m_FilePath;
                    }
                    return Tools.Tools.GetObdalinPath();
                }
                // Init assigns the ini's LogPath here. Assigning an empty value brings back the
                // fallback path.
                set
                {
                    m_FilePath = value;
                }
            }

            #endregion

            public static void CloseLogFile()
            {
                if (m_xmlLogFile != null)
                {
                }
            }

            /// <summary>
            /// Holds the database context for the next log line in nine strings, all empty when
            /// nothing is pending. Logtofile tests AddInformationToLog, writes the context with
            /// Serialize and resets it with Initialize.
            /// </summary>
            public class DBLog
            {
                #region Properties


                public string ServerPath { get => m_ServerPath; set => m_ServerPath = value; }
                public string SQL { get => m_SQL; set => m_SQL = value; }
                public string QueryBegin { get => m_QueryBegin; set => m_QueryBegin = value; }
                public string QueryEnd { get => m_QueryEnd; set => m_QueryEnd = value; }
                public string QueryFilter { get => m_QueryFilter; set => m_QueryFilter = value; }
                public string DataBasePath { get => m_DataBasePath; set => m_DataBasePath = value; }
                public string AliasName { get => m_AliasName; set => m_AliasName = value; }
                public string ConnexionMode { get => m_ConnexionMode; set => m_ConnexionMode = value; }
                public string FieldName { get => m_FieldName; set => m_FieldName = value; }

                #endregion

                #region Public Methods

                /// <summary>
                /// Resets every field to empty, so AddInformationToLog returns false until new
                /// values are set.
                /// </summary>
                public void Initialize()
                {
                    m_ServerPath = "";
                    m_SQL = "";
                    m_QueryBegin = "";
                    m_QueryEnd = "";
                    m_QueryFilter = "";
                    m_DataBasePath = "";
                    m_AliasName = "";
                    m_ConnexionMode = "";
                    m_FieldName = "";
                }

                /// <summary>
                /// True as soon as one of the nine fields differs from "". A null field also
                /// counts, because null != "" is true.
                /// </summary>
                public bool AddInformationToLog()
                {
                    if (m_ServerPath != "" || m_SQL != "" || m_QueryBegin != "" || m_QueryEnd != "" || m_QueryFilter != "" || m_DataBasePath != "" || m_AliasName != "" || m_ConnexionMode != "" || m_FieldName != "")
                        return true;
                    return false;
                }

                /// <summary>
                /// Only non-empty fields become attributes of a DBFInformations element; for
                /// example, only SQL and AliasName set gives two attributes. The element goes under
                /// the last LogLine of the static log, so the call must follow the line it belongs
                /// to. xmlFile is used only to create the nodes.
                /// </summary>
                public void Serialize(XmlDocument xmlFile)
                {
                    XmlNode xmlHeader = xmlFile.CreateElement("DBFInformations");
                    if (m_ServerPath != "")
                    {
                        XmlAttribute serverpath = xmlFile.CreateAttribute("ServerPath");
                        xmlHeader.Attributes.Append(serverpath);
                        serverpath.Value = m_ServerPath;
                    }
                    if (m_SQL != "")
                    {
                        XmlAttribute sql = xmlFile.CreateAttribute("SQL");
                        xmlHeader.Attributes.Append(sql);
                        sql.Value = m_SQL;
                    }
                    if (m_QueryBegin != "")
                    {
                        XmlAttribute querybegin = xmlFile.CreateAttribute("QueryBegin");
                        xmlHeader.Attributes.Append(querybegin);
                        querybegin.Value = m_QueryBegin;
                    }
                    if (m_QueryEnd != "")
                    {
                        XmlAttribute queryend = xmlFile.CreateAttribute("QueryEnd");
                        xmlHeader.Attributes.Append(queryend);
                        queryend.Value = m_QueryEnd;
                    }
                    if (m_QueryFilter != "")
                    {
                        XmlAttribute queryfilter = xmlFile.CreateAttribute("QueryFilter");
                        xmlHeader.Attributes.Append(queryfilter);
                        queryfilter.Value = m_QueryFilter;
                    }
                    if (m_DataBasePath != "")
                    {
                        XmlAttribute database = xmlFile.CreateAttribute("DataBasePath");
                        xmlHeader.Attributes.Append(database);
                        database.Value = m_DataBasePath;
                    }
                    if (m_AliasName != "")
                    {
                        XmlAttribute aliasname = xmlFile.CreateAttribute("AliasName");
                        xmlHeader.Attributes.Append(aliasname);
                        aliasname.Value = m_AliasName;
                    }
                    if (m_ConnexionMode != "")
                    {
                        XmlAttribute connexionmode = xmlFile.CreateAttribute("ConnexionMode");
                        xmlHeader.Attributes.Append(connexionmode);
                        connexionmode.Value = m_ConnexionMode;
                    }
                    if (m_FieldName != "")
                    {
                        XmlAttribute fieldname = xmlFile.CreateAttribute("FieldName");
                        xmlHeader.Attributes.Append(fieldname);
                        fieldname.Value = m_FieldName;
                    }
                    m_logLines.LastChild.AppendChild(xmlHeader);
                }

                #endregion

                #region Private Members

                private string m_ServerPath = "";
                private string m_SQL = "";
                private string m_QueryBegin = "";
                private string m_QueryEnd = "";
                private string m_QueryFilter = "";
                private string m_DataBasePath = "";
                private string m_AliasName = "";
                private string m_ConnexionMode = "";
                private string m_FieldName = "";

                #endregion
            }
        }
        #endregion
        /// <summary>
        /// Replaced by a new SocParam on each OpenDossier call and null before the first one.
        /// </summary>
        public SocParam Socparam { get { return m_Socparam; } }

        /// <summary>
        /// Created by Init if it is missing. OpenDossier gives it the dossier, user and database,
        /// and OpenBookYear gives it the SQL variables.
        /// </summary>
        public SqlClass Sql
        {
            get
            {
                return m_SQL;
            }
        }

        /// <summary>
        /// Init sets 1 when ObdaLin.ini is missing, which makes Login grant access to all accounts.
        /// Init or InitLocal set 2 on success, and 0 means not usable. Login refuses to run while
        /// the value is 0.
        /// </summary>
        public long LoginSucceeded
        {
            get
            {
                return m_nLoginSucceeded;
            }
            set
            {
                m_nLoginSucceeded = value;
            }
        }

        /// <summary>
        /// The WBSQL_Path value from the OfficeApi section of ObdaLin.ini takes precedence, with a
        /// trailing backslash added. setpath is used only when that value is empty. This requires
        /// Init to have loaded the ini first.
        /// </summary>
        public string getpath
        {
            get
            {
                string sPath = m_ObdalinIni.ReadValue("OfficeApi", "WBSQL_Path");
                if (!String.IsNullOrEmpty(sPath))
                {
                    if (!sPath.EndsWith("\\"))
                    {
                        sPath += "\\";
                    }

                    return sPath;
                }
                else
                    return m_FilePathforSql;
            }

        }

        /// <summary>
        /// Write-only. A trailing backslash is added, for example "C:\Sql" becomes "C:\Sql\".
        /// getpath returns this value only when WBSQL_Path is empty, and a non-null string is
        /// expected.
        /// </summary>
        public string setpath
        {
            set
            {
                m_FilePathforSql = value;
                if(!m_FilePathforSql.EndsWith("\\"))
                {
                    m_FilePathforSql += "\\";
                }
            }
        }

        /// <summary>
        /// These accessors return the fields below. A setter replaces the object, but the
        /// replacement does not get the links Init and OpenDossier gave the object it replaces.
        /// </summary>
        public User User { get => m_User; set => m_User = value; }
        internal DBClass_ADS Db { get => m_DB; set => m_DB = value; }
        /// <summary>
        /// Backed by a static field, so every instance in the process sees the dossier list built
        /// by the latest Login.
        /// </summary>
        public Dossiers Companies { get { return m_Companies; } }
        public WbApiUtilities Utilities { get => m_WBApiUtilities; set => m_WBApiUtilities = value; }
        public Comptes Accounts { get { return m_Account; } }
        public Comptes Customers { get => m_Customers; set => m_Customers = value; }
        public Comptes Suppliers { get => m_Suppliers; set => m_Suppliers = value; }

        public AccountTransactions CustomerTrans { get => m_CustomerTrans; set => m_CustomerTrans = value; }

        public AccountTransactions SupplierTrans { get => m_SupplierTrans; set => m_SupplierTrans = value; }

        public AccountTransactions AccountTrans { get => m_AccountTrans; set => m_AccountTrans = value; }
        public Tables Tables { get => m_Tables; set => m_Tables = value; }
        public Analyticals AnalyticalTrans { get => m_AnalyticalTrans; set => m_AnalyticalTrans = value; }
        /// <summary>
        /// Rebuilt by VariablesForSQLQueries each time OpenBookYear finds the ACF table open.
        /// </summary>
        internal VariablesSQL VariablesSQL
        {
            get => m_VariablesSQL;
            set => m_VariablesSQL = value;
        }
        public Param Param { get { return m_Param; } }
        public Options Options { get { return m_Options; } }
        /// <summary>
        /// The only collection created along with the object. OpenDossier points it at each new
        /// SocParam.
        /// </summary>
        public BookYears Bookyear { get { return m_Bookyear; } }
        public SocParamAnalytical Analytical { get { return m_Analytical; } }


        #region Private memebers

        /// <summary>
        /// True when the open book year has ACT records for the journal found with DBKTYPE2 equal
        /// to 6. CloseDossier resets it.
        /// </summary>
        bool m_bIsTmpTransactionsInAct = false;
        public SqlClass m_SQL = null;
        /// <summary>
        /// Set once Init has found ObdaLin.ini and created the account lists. InitLocal refuses to
        /// run without it.
        /// </summary>
        protected bool m_bInitEarlyDone = false;
        /// <summary>
        /// Cleared by Login. Login sets it when LoginSucceeded is 1, and OpenDossier sets it from
        /// the user's rights and copies it to every collection.
        /// </summary>
        bool m_bIsAccessToAllAccounts = false;
        long m_nLoginSucceeded = 0;
        /// <summary>
        /// Null until Init finds ObdaLin.ini. Login tests it to detect that Init has not been done.
        /// </summary>
        Ini m_ObdalinIni = null;
        /// <summary>
        /// Filled in OpenDossier from the source chosen by the serial. It keeps its previous value
        /// when that source is missing or is not an integer.
        /// </summary>
        internal long m_ModuleNumber = 0;
        /// <summary>
        /// Together with m_bNEWVOUCHER, this is set when the module text cannot be read as an
        /// integer, and the raw text is kept here.
        /// </summary>
        internal string m_NEWMODULE_NUMBER = "";
        internal bool m_bNEWVOUCHER = false;
        private string m_FilePathforSql = "";
        public User m_User = null;
        /// <summary>
        /// The open dossier's database. Each OpenDossier replaces it with an SQL class when
        /// folder.data exists in the dossier folder, and with an ADS class otherwise.
        /// </summary>
        internal DBClass_ADS m_DB = null;
        /// <summary>
        /// The users database chosen by Init: an SQL class when users.data sits in the users
        /// folder, otherwise ADS. OpenSqlFile also opens the WbSql table through it.
        /// </summary>
        internal DBClass_ADS m_DBUsers = null;
        WbApiUtilities m_WBApiUtilities = null;
        Comptes m_Account = null;
        Comptes m_Customers = null;
        AccountTransactions m_CustomerTrans = null;
        AccountTransactions m_SupplierTrans = null;
        AccountTransactions m_AccountTrans = null;
        Tables m_Tables = null;
        Analyticals m_AnalyticalTrans = null;
        private VariablesSQL m_VariablesSQL = null;

        SocParam m_Socparam = null;
        Param m_Param = null;
        Options m_Options = null;
        BookYears m_Bookyear = new BookYears();
        SocParamAnalytical m_Analytical = null;

        /// <summary>
        /// A running Excel instance attached by OpenDossier, or null. ReleaseExcel or the finalizer
        /// releases it.
        /// </summary>
        Microsoft.Office.Interop.Excel.Application m_ExcelApp = null;
        private static Dossiers m_Companies = null;
        private Comptes m_Suppliers = null;

        #endregion

        #region Constructor-Destructor

        /// <summary>
        /// The last error is cleared before anything is logged. Options and the utilities are
        /// created here so that ActiveLanguage and Init can use them, and InitLog resets the log
        /// state shared with every other instance.
        /// </summary>
        public ObdalinObject64()
        {
            ObdalinObject64.Log.Error = "";
            m_Options = new Options();
            m_WBApiUtilities = new WbApiUtilities();
            ObdalinObject64.Log.InitLog();
        }

        /// <summary>
        /// Releases the Excel reference if ReleaseExcel was never called. As a finalizer it runs on
        /// the finalizer thread at a time the garbage collector picks.
        /// </summary>
        ~ObdalinObject64()
        {
            if (m_ExcelApp != null)
            {
                if (Marshal.IsComObject(m_ExcelApp)) Marshal.ReleaseComObject(m_ExcelApp);
                m_ExcelApp = null;
            }
            ObdalinObject64.Log.CloseLogFile();
        }

        #endregion

        #region Public Methodes
        /// <summary>
        /// The field is set to null, so a second call does nothing. The collections that were given
        /// this handle in OpenDossier keep their own fields pointing at it.
        /// </summary>
        public void ReleaseExcel()
        {
            if (m_ExcelApp != null)
            {
                if (Marshal.IsComObject(m_ExcelApp)) Marshal.ReleaseComObject(m_ExcelApp);
                m_ExcelApp = null;
            }
        }
        #endregion

        #region Private Methodes

        /// <summary>
        /// Releases one COM reference and forces a full garbage collection in the finally block,
        /// whatever happens. An exception only becomes the last error message.
        /// </summary>
        private void releaseObject(object obj)
        {
            try
            {
                if (Marshal.IsComObject(obj)) Marshal.ReleaseComObject(obj);
                obj = null;
            }
            catch (Exception ex)
            {
                obj = null;
                ObdalinObject64.Log.Error = ex.Message;
            }
            finally
            {
                GC.Collect();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// All five flags are set in one call, so any flag not passed is switched off. Init calls
        /// it with error, warning and fatal on, and debug and info off.
        /// </summary>
        public void InitLogMode(bool bSetDebug = false, bool bSetError = false, bool bSetWarning = false, bool bSetInfo = false, bool bSetFatal = false)
        {
            ObdalinObject64.Log.IsDebugEnabled = bSetDebug;
            ObdalinObject64.Log.IsErrorEnabled = bSetError;
            ObdalinObject64.Log.IsFatalEnabled = bSetFatal;
            ObdalinObject64.Log.IsInfoEnabled = bSetInfo;
            ObdalinObject64.Log.IsWarningEnabled = bSetWarning;
        }

        /// <summary>
        /// Reflects the last Login or OpenDossier decision about account access.
        /// </summary>
        public bool IsFullAccess()
        {
            if (m_bIsAccessToAllAccounts == true)
                return true;
            return false;
        }

        /// <summary>
        /// Retourne le dernier message d'erreur
        /// </summary>
        /// <returns>Dernier message d'erreur</returns>
        public string LastErrorMessage()
        {
            // Login, OpenBookYear and CheckPreviousOperation clear or overwrite this value, so
            // read it right after the call that failed.
            return ObdalinObject64.Log.Error;
        }



        /// <summary>
        /// Initialise l'environnement d'utilisation de l'api avant d'effectuer la
        /// moindre opération: init des fichiers ini, connexion aux bases de données
        /// </summary>
        /// <returns>Indique si la fonction s'est exécutée avec succès</returns>
        public InitializationReturnValue Init()
        {
            /// recup path obdalin
            string sPath = Tools.Tools.GetObdalinPath();
            // InitLog runs before the path check so the Fatal call below has a fresh DBLog; it
            // does not discard the existing log document.
            ObdalinObject64.Log.InitLog();
            // An empty Obdalin path returns IniNotFound without touching LoginSucceeded.
            if (String.IsNullOrEmpty(sPath))
            {
                ObdalinObject64.Log.Fatal((InitializationReturnValue.IniNotFound).ToString() + "Path: " + sPath);

                return InitializationReturnValue.IniNotFound;
            }

            // The trailing backslash is removed because the code below appends "\\ObdaLin.ini"
            // and MainPath is stored without it.
            if (sPath.EndsWith("\\"))
            {
                sPath = sPath.Substring(0, sPath.Length - 1);
            }

            // Param survives repeated Init calls and only MainPath is refreshed, for example
            // "C:\Obdalin\" is stored as "C:\Obdalin".
            if (m_Param == null)
            {
                m_Param = new Param();
            }
            m_Param.MainPath = sPath;


            //Check Obdalin.ini in path, else don't make anything
            if (!System.IO.File.Exists(sPath + "\\ObdaLin.ini"))
            {
                // A missing ObdaLin.ini sets LoginSucceeded to 1, which Login treats as access to
                // all accounts, but Login also returns early because m_ObdalinIni stays null.
                m_nLoginSucceeded = 1;
                ObdalinObject64.Log.Fatal((InitializationReturnValue.IniNotFound).ToString() + "Path: " + sPath);

                return InitializationReturnValue.IniNotFound;
            }


            // The ini object is reused by a second Init, and assigning FileName points it at the
            // file found.
            if (m_ObdalinIni == null)
                m_ObdalinIni = new Ini();
            sPath += "\\ObdaLin.ini";
            m_ObdalinIni.FileName = sPath;
            // The log folder comes from the ini's LogPath. When that is empty, the log falls back
            // to the Obdalin path.
            ObdalinObject64.Log.FilePath = m_ObdalinIni.LogPath;
            InitLogMode(false, true, true,false,true);
            ObdalinObject64.Log.Info("ObdalinObject.Init()");

            // AccountType is 1 for customers, 2 for suppliers and 0 for general accounts, the same
            // numbers OpenDossier later uses as Type for the matching transaction collections. All
            // three lists get Genre 1.
            if (m_Customers == null)
                m_Customers = new Comptes();
            m_Customers.AccountType = 1;
            Customers.Genre = 1;

            if (m_Suppliers == null)
                m_Suppliers = new Comptes();
            m_Suppliers.AccountType = 2;
            Suppliers.Genre = 1;

            if (m_Account == null)
                m_Account = new Comptes();
            m_Account.AccountType = 0;
            m_Account.Genre = 1;

            // Set before the users database connects, so InitLocal can still run after Init
            // returns Failed below.
            m_bInitEarlyDone = true;

            if (m_SQL == null) m_SQL = new SqlClass();

            string strConnect;
            string Drive;
            //Initialisation du fichier obdalin
            strConnect = Tools.Tools.getDirectoryName(m_ObdalinIni.UserDbfPath);

            if (!strConnect.EndsWith("\\"))
            {
                strConnect += "\\";
            }
            // Drive is the first three characters of the Windows folder, for example "C:\" from
            // "C:\Windows". It becomes the ADS connection path when no users.data exists.
            Drive = Environment.GetEnvironmentVariable("windir") ?? @"C:\Windows"; // windir is not set off Windows
            Drive = Drive.Substring(0, 3);
            // A users.data file selects the SQL users class. If the XML is valid, strConnect
            // becomes "<SQL>" + connection string + "<DIR>" + folder; an invalid file leaves the
            // plain folder.
            if (System.IO.File.Exists(System.IO.Path.Combine(strConnect, "users.data")))
            {
                if (m_DBUsers == null)
                    m_DBUsers = new Tools.DBClass_SQL();

                Obdalin.Database.UsersXml usersxml = new Obdalin.Database.UsersXml(System.IO.Path.Combine(strConnect, "users.data"));
                if (usersxml.IsXmlValid())
                {
                    strConnect = "<SQL>" + usersxml.GetConnectionString() + "<DIR>" + strConnect;
                }
                
                // The SQL users class is given the system temp folder.
                m_DBUsers.TempPath(Path.GetTempPath());
                
            }
            else
            {
                // m_DBUsers is created only when it is null, so a second Init keeps the class
                // chosen by the first, even if users.data has appeared or gone since.
                if (m_DBUsers == null)
                    m_DBUsers = new DBClass_ADS();
                strConnect = Drive;
            }
            // On a first Init m_DB is still null here. OpenDossier later sets both values on
            // Utilities again.
            m_WBApiUtilities.CurrentDB = m_DB;
            m_WBApiUtilities.CurrentDBWBSQL = m_DBUsers;
            // If the built connection string fails, the raw users path from ObdaLin.ini is tried
            // before Init gives up.
            if (!m_DBUsers.Initialize(strConnect, "AUTOMATIC"))
            {
                
                if (!m_DBUsers.Initialize(m_ObdalinIni.UserDbfPath, "AUTOMATIC"))
                {
                    return InitializationReturnValue.Failed;
                }

            }
            m_ObdalinIni.currentdbcls = m_DBUsers;
            // sPath now holds the full ObdaLin.ini path, which is set again after the database
            // class is attached to the ini object.
            m_ObdalinIni.FileName = sPath;
            m_DBUsers.CurrentIniFile = m_ObdalinIni;

            // Analytical transactions get Type 3 and Genre 2. SocParam is still null on a first
            // Init; Login and OpenDossier reassign it.
            if (m_AnalyticalTrans == null)
                m_AnalyticalTrans = new Analyticals();
            m_AnalyticalTrans.Type = 3;
            m_AnalyticalTrans.Genre = 2;
            m_AnalyticalTrans.SocParam = m_Socparam;
            m_AnalyticalTrans.Options = m_Options;
            m_AnalyticalTrans.ParamAna = this.Analytical;
            m_AnalyticalTrans.Param = m_Param;

            m_SQL._Options = m_Options;

            // Success is recognised by users.data or users.dbf under the users path. Otherwise,
            // when that path differs from the ini folder, a Users.dbf beside ObdaLin.ini makes
            // Init return UsersFileLocalFounded, and the caller is expected to call InitLocal
            // next.
            if (System.IO.File.Exists(System.IO.Path.Combine(m_ObdalinIni.UserDbfPath, "users.data")))
            {
                // users.data is found with Path.Combine, but users.dbf is found by plain
                // concatenation, which only works when UserDbfPath ends with a separator.
                m_nLoginSucceeded = 2;
                ObdalinObject64.Log.Info(InitializationReturnValue.Succeeded.ToString());
                // Options.LoadDefault runs only on the two success paths.
                m_Options.LoadDefault();
                return InitializationReturnValue.Succeeded;
            }
            else if (System.IO.File.Exists(m_ObdalinIni.UserDbfPath + "users.dbf"))
            {
                m_nLoginSucceeded = 2;
                ObdalinObject64.Log.Info(InitializationReturnValue.Succeeded.ToString());
                m_Options.LoadDefault();
                return InitializationReturnValue.Succeeded;
            }
            else
            {
                // Compares the folder of ObdaLin.ini with the folder of UserDbfPath. When the two
                // are equal and no users file exists, Init returns Failed.
                if (!Tools.Tools.getDirectoryName(sPath).Equals(Tools.Tools.getDirectoryName(m_ObdalinIni.UserDbfPath)))
                {
                    // dans le cas d'un init , si le chemin de user est différent de obdalin.ini on se place sur le user obdalin.ini
                    if (System.IO.File.Exists(Tools.Tools.getDirectoryName(sPath) + "\\Users.dbf"))
                    {
                        m_nLoginSucceeded = 0;
                        // LoginSucceeded stays 0, so Login refuses to run until InitLocal sets it
                        // to 2.
                        m_ObdalinIni.UseLocal = true;
                        return InitializationReturnValue.UsersFileLocalFounded;
                    }
                    else
                    {
                        m_nLoginSucceeded = 0;
                        ObdalinObject64.Log.Error = "Users file is not found";
                        ObdalinObject64.Log.Fatal(InitializationReturnValue.UsersFileNotFound.ToString());
                        return InitializationReturnValue.UsersFileNotFound;
                    }

                }
                else
                {
                    ObdalinObject64.Log.Fatal("Error when initialized obdalinobject");
                    m_nLoginSucceeded = 0;
                    return InitializationReturnValue.Failed;
                }
            }
        }

        /// <summary>
        /// The follow-up to UsersFileLocalFounded. It needs Init's early setup, sets UseLocal on
        /// the ini, and succeeds only when users.dbf exists under UserDbfPath, setting
        /// LoginSucceeded to 2. On failure LoginSucceeded is 0.
        /// </summary>
        public InitializationReturnValue InitLocal()
        {
            // dans le cas d'un init , si le chemin de user est différent de obdalin.ini on se place sur le user obdalin.ini
            if (m_bInitEarlyDone == false)
            {
                m_nLoginSucceeded = 0;
                ObdalinObject64.Log.Error = "Please try the init before this";
                return InitializationReturnValue.Failed;
            }
            m_ObdalinIni.UseLocal = true;

            if (System.IO.File.Exists(m_ObdalinIni.UserDbfPath + "users.dbf"))
            {
                m_nLoginSucceeded = 2;
                ObdalinObject64.Log.Info(InitializationReturnValue.Succeeded.ToString());
                if (m_Options != null)
                {
                    m_Options.LoadDefault();
                }
                return InitializationReturnValue.Succeeded;
            }
            else
            {
                m_nLoginSucceeded = 0;
                ObdalinObject64.Log.Fatal("Error when initialized obdalinobject");
                return InitializationReturnValue.Failed;

            }
        }
        /// <summary>
        /// Write-only. English, French, Dutch and German map to "E", "F", "N" and "G", and any
        /// other value maps to "E". The letter goes to analytical transactions if they exist and to
        /// the static WbApiUtilities language. Login later replaces it with the user's stored
        /// language.
        /// </summary>
        public LanguageDll ActiveLanguage
        {
            set
            {
                switch (value)
                {
                    case LanguageDll.ENGLISH:
                        m_WbLanguage = "E";
                        break;

                    case LanguageDll.FRANCAIS:
                        m_WbLanguage = "F";
                        break;

                    case LanguageDll.NEEDERLANS:
                        m_WbLanguage = "N";
                        break;

                    case LanguageDll.GERMAN:
                        m_WbLanguage = "G";
                        break;

                    default:
                        m_WbLanguage = "E";
                        break;

                }
                if (m_AnalyticalTrans != null)
                {
                    m_AnalyticalTrans.Language = m_WbLanguage;
                }
                WbApiUtilities.ZALRINEXLanguage = m_WbLanguage;
            }
        }
        /// <summary>
        /// Null until ActiveLanguage or Login sets it. OpenDossier copies it into the dossier
        /// database.
        /// </summary>
        string m_WbLanguage;

        /// <summary>
        /// Retourne la version du serveur de la base de données
        /// </summary>
        public string Version { get { if (m_DB != null) return m_DB.Version(); return ""; } }



        /// <summary>
        /// The dossier part runs only when SocParam has a non-blank name. With a blank path it
        /// returns at once, leaving the users database open. Otherwise it closes all files,
        /// disconnects and clears the name and path. The USERS table is closed and disconnected on
        /// every other path, even with no dossier open.
        /// </summary>
        public void CloseDossier()
        {
            if (m_DB != null)
            {
                if (m_Socparam != null && m_Socparam.Name != null && m_Socparam.Name.Trim() != "")
                {
                    if (m_Socparam.PathName.Trim() == "")
                        return;

                    if (m_DB != null)
                    {
                        m_DB.FileCloseAll();
                        m_bIsTmpTransactionsInAct = false;
                        m_DB.Disconnect();
                    }

                    m_Socparam.PathName = "";
                    m_Socparam.Name = "";
                }
            }
            if (m_DBUsers != null)
            {
                m_DBUsers.FileClose("USERS");
                m_DBUsers.Disconnect();
            }
        }

        /// <summary>
        /// Requires Init: the ini must be loaded, a serial must be present and LoginSucceeded must
        /// not be 0. Login opens the users table, puts the name and password on a new User,
        /// rebuilds the dossier list and relinks the analytical objects. No password is compared
        /// here; OpenDossier checks it for each dossier.
        /// </summary>
        public LoginReturnValue Login(string UserName, string Password, string Language = "")
        {
            // utilisateurs d'un obdalin dans un path
            long iCurrentLog = 1;
            // The dossier list is static, so clearing it affects every instance until it is
            // rebuilt below.
            m_Companies = null;
            m_bIsAccessToAllAccounts = false;
            ObdalinObject64.Log.Debug("Login()");
            ObdalinObject64.Log.Debug(String.Format("Username={0}", UserName));
            //check Init done

            if (m_ObdalinIni == null)
            {
                ObdalinObject64.Log.Error = "obdalin ini not initialized";
                return LoginReturnValue.NotInitialized;
            }
            // The serial is read from the Install section. An empty value ends Login with
            // CannotFoundSerial.
            string sserial = m_ObdalinIni.ReadValue("Install", "Serial");
            string sSerials = string.Empty;
            if (!String.IsNullOrEmpty(sserial))
            {
                sSerials = sserial.Substring(1, 7);
            }
            else
            {
                ObdalinObject64.Log.Error = "Can not found serial";
                return LoginReturnValue.CannotFoundSerial;
            }
            // The helper clears the last error, then makes Login stop with NotInitialized when
            // LoginSucceeded is 0.
            if (CheckPreviousOperation(iCurrentLog) > 0)
            {
                ObdalinObject64.Log.Error = "not initialized";
                return LoginReturnValue.NotInitialized;
            }

            // NUL characters are removed from both strings, for example "ADMIN\0\0" becomes
            // "ADMIN".
            UserName = UserName.Replace("\0", "");
            Password = Password.Replace("\0", "");

            // Name and password get their real values only after the users file opens below, so an
            // early return leaves them empty.
            m_User = new User();
            m_User.m_CurrentDBClass = m_DBUsers;
            m_User.Name = "";
            m_User.Password = "";

            //check if user file exist
            if (m_DBUsers.typeOfConnection == "ADS")
            {
                // For ADS, users.dbf must sit directly under UserDbfPath. For other connection
                // types, users.data must be in the folder of that path.
                if (!System.IO.File.Exists(m_ObdalinIni.UserDbfPath + "users.dbf"))
                {
                    ObdalinObject64.Log.Error = "Users files doesn't exist";
                    return LoginReturnValue.CannotOpenUsersFile;
                }
            }
            else
            {
                if (!File.Exists(System.IO.Path.Combine(Tools.Tools.getDirectoryName(m_ObdalinIni.UserDbfPath), "users.data")))
                {
                    ObdalinObject64.Log.Error = "Users files doesn't exist";
                    return LoginReturnValue.CannotOpenUsersFile;
                }
            }

            // Called with false here. OpenDossier calls it without an argument when the USERS
            // alias has gone.
            if (!m_DBUsers.OpenUserFile(false))
            {
                ObdalinObject64.Log.Error = "Cannot open users file";
                return LoginReturnValue.CannotOpenUsersFile;
            }
            m_User.Name = UserName;
            m_User.Password = Password;
            // Always true here, since the list was set to null at the start of Login.
            if (m_Companies == null)
                m_Companies = new Dossiers();
            if (m_DBUsers != null)
            {
                m_DBUsers.USER = m_User;
            }
            /// Assign objects to Folders
            if (m_Companies != null)
            {
                m_Companies.m_currentDB = m_DBUsers;
                m_Companies.m_User = m_User;
                // The dossier list gets the Obdalin path from Tools, not the ini folder, and the
                // current LoginSucceeded before its Init runs.
                m_Companies.MainPath = Tools.Tools.GetObdalinPath();
                m_Companies.LoginSucceeded = LoginSucceeded;
                m_Companies.Init();
            }

            // Created once per object. It points at the SocParam of the last OpenDossier, which is
            // null before the first one.
            if (m_Analytical == null)
                m_Analytical = new SocParamAnalytical();
            m_Analytical.Param = m_Socparam;
            m_Analytical.ModuleNumber = m_ModuleNumber;
            m_Analytical.LoginSucceeded = m_nLoginSucceeded;
            m_AnalyticalTrans.SocParam = m_Socparam;
            if (m_AnalyticalTrans != null)
            {
                m_AnalyticalTrans.ParamAna = this.Analytical;
            }
            if (Utilities != null)
            {
                Utilities.CurrentSocParam = m_Socparam;
            }

            // A LoginSucceeded value of 1 grants access to all accounts. Init sets 1 only when
            // ObdaLin.ini is missing, and 2 on success.
            switch (LoginSucceeded)
            {
                case 1:
                    m_bIsAccessToAllAccounts = true;
                    break;

                default:
                    break;
            }
            // The user's stored language replaces any value from ActiveLanguage and is copied to
            // the static utilities language and to the User.
            m_WbLanguage = m_User.GetLanguageOfCurrentUser(m_User.Name);
            WbApiUtilities.ZALRINEXLanguage = m_WbLanguage;
            m_User.Language = m_WbLanguage;
            return LoginReturnValue.Succeeded;
        }


        /// <summary>
        /// Requires an open dossier whose SocParam has a name and at least one book year. It maps
        /// the short name to a year number, opens that year's files, checks for simulated
        /// transactions, makes sure the WbSql table exists and opens it, then rebuilds the SQL
        /// variables.
        /// </summary>
        public BookYearReturnValue OpenBookYear(string bookyearshortname)
        {
            int ifileBook = 0;
            // Without a dossier the result is NoShortName, the same as for a blank dossier name.
            if (m_Socparam == null)
                return BookYearReturnValue.NoShortName;

            // ProtectBy and the last error are cleared on every call.
            m_Socparam.ProtectBy = "";
            ObdalinObject64.Log.Error = "";
            if (m_Socparam.Name.Trim() == "")
            {
                ObdalinObject64.Log.Error = "You must first open a folder !";
                return BookYearReturnValue.NoShortName;
            }
            if (m_Socparam.BookyearCount == 0)
            {
                ObdalinObject64.Log.Error = "Can not find the accounting period for the dossier " + m_Socparam.Name + " !";
                return BookYearReturnValue.NoBookYearInParam;
            }

            // The short name is trimmed before lookup. No match gives 0, which is stored as
            // CurrentBookYearNum before NoBookYear is returned.
            ifileBook = m_Socparam.GetBookyearNumFromName(bookyearshortname.Trim());
            m_Socparam.CurrentBookYearNum = ifileBook;
            if (ifileBook == 0)
            {
                ObdalinObject64.Log.Error = "Can not find the accounting period for the dossier " + m_Socparam.Name + " !";
                return BookYearReturnValue.NoBookYear;
            }

            // The year number is passed as text, for example 3 becomes "3".
            m_DB.FilesOpenAll(ifileBook.ToString());


            // Must come after FilesOpenAll, because the check queries the DBK and ACT tables of
            // the year just opened.
            m_bIsTmpTransactionsInAct = IsSimulatedTransactionsPresent();

            // Init Analytical
            if (m_Socparam.IsAnalytical == true)
            {
                m_Socparam.InitializeAnalDescription();
            }


            //SQL : check if file exist, if not create
            
            SqlClass sqlc = new SqlClass();
            
            sqlc.CurrentDBClass = m_DBUsers;
            // With an ADS users database the WbSql table is looked for in getpath; with SQL an
            // empty folder is passed. When the table is missing, CreateFileSql gets getpath in
            // both cases.
            if (sqlc.IsFileWbSqlExist(m_DBUsers.GetType() == typeof(DBClass_ADS) ? getpath : ""))
            {
                OpenSqlFile();
            }
            else
            {
                sqlc.CreateFileSql(getpath);
                OpenSqlFile();
            }

            // The variables are rebuilt for the new year and given to the shared SqlClass. If ACF
            // is not open, the previous variables stay.
            VariablesForSQLQueries();
            if (m_SQL != null)
            {
                m_SQL.VariablesSQL = m_VariablesSQL;
            }
            // Options is attached again to the three account lists each time a book year opens.
            m_Suppliers.Options = this.Options;
            m_Customers.Options = this.Options;
            m_Account.Options = this.Options;
            return BookYearReturnValue.Succeeded;

        }


        /// <summary>
        /// Needs a logged-in user. It creates a fresh SocParam and gives it to the collections, and
        /// finds the user's USERS row for the dossier and checks the password. It reads the folder
        /// from the dossier's SYSTEM row or builds a local one, then connects an SQL or ADS
        /// database and opens the parameter file. Last come the module number, the rebuilt
        /// collections and an Excel add-in licence check.
        /// </summary>
        public DossierReturnValue OpenDossier(string ShortName)
        {
            bool bIsLocal = false;
            ObdalinObject64.Log.Info("OpenDossier()");
            ObdalinObject64.Log.Debug(String.Format("ShortName={0}", ShortName));

            // A null user, a null name and an empty name all give LoginMustBeDone.
            if (m_User == null)
            {
                return DossierReturnValue.LoginMustBeDone;
            }
            if (m_User.Name == null)
            {
                return DossierReturnValue.LoginMustBeDone;
            }
            if (m_User.Name == "")
            {
                return DossierReturnValue.LoginMustBeDone;
            }
            if (String.IsNullOrEmpty(ShortName))
            {
                return DossierReturnValue.DossierNameIsMissing;
            }
            if (m_DBUsers == null || m_User == null)
            {
                return DossierReturnValue.InitializationMissing;
            }

            string sPath = "";
            // SocParam is replaced before any lookup, so a failed call does not keep the previous
            // dossier's SocParam.
            m_Socparam = new SocParam();

            // The users table is opened again only when its USERS alias has gone.
            if (!m_DBUsers.IsAlias("USERS") || String.IsNullOrEmpty(m_User.Name))
            {
                if (!m_DBUsers.OpenUserFile())
                {
                    ObdalinObject64.Log.Error = "Cannot open users file";
                    return DossierReturnValue.DossierNotAccessible;
                }
            }


            // The account lists and utilities switch to the new SocParam before the dossier is
            // even found.
            m_Suppliers.SocParam = m_Socparam;
            m_Customers.SocParam = m_Socparam;
            m_Account.SocParam = m_Socparam;
            this.Bookyear.CurSocParam = m_Socparam;
            if (m_AnalyticalTrans != null)
            {
                m_AnalyticalTrans.SocParam = m_Socparam;
            }
            if (Utilities != null)
            {
                Utilities.CurrentSocParam = m_Socparam;
            }

            string key = Tools.Tools.UnTrim(m_User.Name, 15);

            // A short name containing LOCAL_DOSSIER_CAPTION marks a local dossier. The caption and
            // any trailing spaces are removed before any key is built.
            if (ShortName.Contains(ConstVariables.LOCAL_DOSSIER_CAPTION))
            {
                bIsLocal = true;
            }
            ShortName = ShortName.Replace(ConstVariables.LOCAL_DOSSIER_CAPTION, "").TrimEnd();

            // sAlternateusername is a second user name under which the dossier row may be stored.
            // An empty result disables the key3 match below.
            string sAlternateusername = Tools.Tools.InsertCharInString(Tools.Tools.GetItemFromList(m_User.GetAlternateUsernameAndDossier(Tools.Tools.InsertCharInString(m_User.Name, ' ', 15), false), 1), ' ', 15);

            m_DBUsers.ActivateAlias("USERS");
            m_DBUsers.MoveTop();

            // key2 and key3 are compared with NAME followed by CODESOC of each USERS row. Each
            // part is the upper-case user name or the dossier name passed through UnTrim with 15,
            // so both must match the field widths.
            string key2 = Tools.Tools.UnTrim(m_User.Name.ToUpper(), 15) + Tools.Tools.UnTrim(ShortName, 15);
            string key3 = "";
            if (!String.IsNullOrEmpty(sAlternateusername.Trim()))
            {
                key3 = Tools.Tools.UnTrim(sAlternateusername.ToUpper(), 15) + Tools.Tools.UnTrim(ShortName, 15);
            }

            // A sequential scan from the top. The first row matching the user name or the
            // alternate name ends it.
            while (m_DBUsers.SelectionEof() == false)
            {
                string key4 = String.Concat(m_DBUsers.GetFieldValue("USERS->NAME"), m_DBUsers.GetFieldValue("USERS->CODESOC"));

                if (key4.Equals(key2) || (!String.IsNullOrEmpty(key3) && key4.Equals(key3)))
                {
                    sPath = sPath.Trim();

                    if (sPath.EndsWith("\\") || sPath.EndsWith("/"))
                        sPath = sPath.Substring(0, sPath.Length - 1);

                    m_Socparam.Name = ShortName.Trim();
                    m_Socparam.PathName = sPath.Trim();
                    // A wrong password stops here with UserPasswordFailed, before any rights are
                    // read.
                    if (m_User.CheckPassword(m_User.Name, ShortName) == false)
                    {

                        ObdalinObject64.Log.Error = "Bad password";
                        return DossierReturnValue.UserPasswordFailed;
                    }
                    // The PATH field of the user's own row holds the rights string. Administrators
                    // always get all accounts. Otherwise the character at index 36, the 37th,
                    // equal to "1" restricts access, and any other value grants all.
                    m_User.Rights = (string)m_DBUsers.GetFieldValue("USERS->PATH");
                    m_User.Language = (string)m_DBUsers.GetFieldValue("USERS->LANGUAGE");
                    if (m_User.IsAdministrator())
                    {
                        m_bIsAccessToAllAccounts = true;
                    }
                    else
                    {
                        m_bIsAccessToAllAccounts = (this.User.Rights.Substring(36, 1) != "1");
                    }

                    // A second scan looks for the SYSTEM row of this dossier, whose PATH field
                    // holds the dossier folder. A local dossier ignores the rows and uses
                    // MainPath\data\name\, for example "C:\Obdalin" and "ABC" give
                    // "C:\Obdalin\data\ABC\".
                    m_DBUsers.MoveTop();
                    while (m_DBUsers.SelectionEof() == false)
                    {
                        key4 = String.Concat(m_DBUsers.GetFieldValue("USERS->NAME"), m_DBUsers.GetFieldValue("USERS->CODESOC"));
                        key2 = Tools.Tools.UnTrim("SYSTEM", 15) + Tools.Tools.UnTrim(m_Socparam.Name, 15);
                        if (bIsLocal == false)
                        {
                            if (key4.Equals(key2))
                            {
                                sPath = (string)m_DBUsers.GetFieldValue("USERS->PATH");
                                break;
                            }
                        }
                        else
                        {
                            sPath = m_Param.MainPath;
                            if (!sPath.EndsWith("\\"))
                            {
                                sPath = sPath + "\\";
                            }
                            sPath = sPath + "data" + "\\" + ShortName + "\\";
                        }
                        m_DBUsers.MoveNext();
                    }
                    // Leaves the outer scan after the matching user row, whether or not a SYSTEM
                    // row was found.
                    break;
                }
                m_DBUsers.MoveNext();
            }
            // Any "<SQL>" marker is removed from the stored path. No matching user row, or no
            // SYSTEM row, leaves the path empty and gives PathNotAvailable.
            sPath = sPath.Replace("<SQL>", "");
            if (String.IsNullOrEmpty(sPath))
            {
                ObdalinObject64.Log.Error = "Cannot find path";
                return DossierReturnValue.PathNotAvailable;
            }


            try
            {
                // Attaches to an Excel instance that is already running. Any failure leaves
                // m_ExcelApp null, and the dossier opens without Excel.
                m_ExcelApp = (Microsoft.Office.Interop.Excel.Application)InternalMarshal.GetActiveObject("Excel.Application");
            }
            catch (COMException)
            {
                m_ExcelApp = null;
            }
            catch
            {
                m_ExcelApp = null;
            }

            // m_AnalyticalTrans is used directly here, so Init must have created it.
            m_Suppliers.ExcelApp = m_ExcelApp;
            m_Customers.ExcelApp = m_ExcelApp;
            m_Account.ExcelApp = m_ExcelApp;
            m_AnalyticalTrans.ExcelApp = m_ExcelApp;
            if (m_SQL != null)
            {
                m_SQL.ExcelApp = m_ExcelApp;
            }

            // A trailing slash or backslash is removed, for example "D:\Data\ABC\" becomes
            // "D:\Data\ABC".
            sPath = sPath.Trim();

            if (sPath.EndsWith("\\") || sPath.EndsWith("/"))
                sPath = sPath.Substring(0, sPath.Length - 1);

            m_Socparam.Name = ShortName.Trim();
            m_Socparam.PathName = sPath.Trim();
            // The folder must hold folder.data or NAME_PARAM.DBF, for example ABC_PARAM.DBF for
            // dossier ABC. If neither exists, the result is CannotAccessToFolder.
            if (!System.IO.File.Exists(System.IO.Path.Combine(m_Socparam.PathName,"folder.data")) && !System.IO.File.Exists(m_Socparam.PathName + "\\" + m_Socparam.Name + "_PARAM.DBF"))
            {
                ObdalinObject64.Log.Error = "Cannot find param params";
                return DossierReturnValue.CannotAccessToFolder;
            }


            // sPath now becomes the connection string: the Windows drive root for ADS, or "<SQL>"
            // + connection string + "<DIR>" + folder when folder.data holds valid XML.
            sPath = Environment.GetEnvironmentVariable("windir") ?? @"C:\Windows"; // windir is not set off Windows
            sPath = sPath.Substring(0, 3);
            if(System.IO.File.Exists(System.IO.Path.Combine(m_Socparam.PathName, "folder.data")))
            {
                m_Socparam.IsSQL = true;
                m_DB = new DBClass_SQL();
                Obdalin.Database.FolderXml foldercls = new Obdalin.Database.FolderXml(System.IO.Path.Combine(m_Socparam.PathName, "folder.data"));

                if (foldercls.IsXmlValid())
                {
                    sPath = "<SQL>" + foldercls.GetConnectionString() + "<DIR>" + m_Socparam.PathName;
                }
                m_DB.TempPath(Path.GetTempPath());
            }
            else
            {
                m_Socparam.IsSQL = false;
                m_DB = new DBClass_ADS();
            }
            // A caller that handed in its folder engine (initFolderDataBase) shares it with the dossier.
            if (m_FolderBrideVio != null) m_DB.UseBrideVio(m_FolderBrideVio);
            // If the first connection string is refused, a second attempt is made with the users
            // path from ObdaLin.ini. The dossier is reported as inaccessible only when both
            // attempts fail.
            if (!m_DB.Initialize(sPath, "AUTOMATIC"))
            {
                if (!m_DB.Initialize(m_ObdalinIni.UserDbfPath, "AUTOMATIC"))
                {
                    return DossierReturnValue.CannotAccessToFolder;
                }
            }
            // From here the new database is linked to the SocParam, ini, user, utilities, every
            // collection and SqlClass, all before the parameter file opens.
            m_DB.WbLanguage = m_WbLanguage;
            m_Socparam.CurrentDBClass = m_DB;
            m_DB.CurrentIniFile = m_ObdalinIni;
            Utilities.CurrentDB = m_DB;
            Utilities.CurrentDBWBSQL = m_DBUsers;
            m_DB.USER = m_User;
            m_Suppliers.CurrentDB = m_DB;
            m_Customers.CurrentDB = m_DB;
            m_Account.CurrentDB = m_DB;
            m_Param.CurrentDB = m_DB;
            m_AnalyticalTrans.CurrentDB = m_DB;
            m_DB.CurrentSocParam = m_Socparam;
            m_DBUsers.CurrentSocParam = m_Socparam;
            m_DB.CurrentSocParamAnalytical = m_Analytical;
            if (m_SQL != null)
            {
                m_SQL.SocParam = m_Socparam;
                m_SQL._user = m_User;
                m_SQL.CurrentDBClass = m_DB;
            }
            // The parameter file must open, and the module lookup for serials starting with "9"
            // then activates the PARAM alias.
            if (!m_DB.OpenFileParam(m_Socparam.PathName, m_Socparam.Name))
            {
                ObdalinObject64.Log.Error = "Cannot open parameters file";
                return DossierReturnValue.DossierNotAccessible;
            }

            // The serial is read again from the Install section; Login has already refused an
            // empty one.
            var m_sSerial = m_ObdalinIni.ReadValue("Install", "Serial");
            string sModules = "";
            // The first character of the installation serial selects how the module number is
            // obtained. A space means a demo installation and opening stops there. "1" reads the
            // number from the Fiduc section of ObdaLin.ini. "9" reads the SOC_MODULES record in
            // the dossier's PARAM table. Any other value leaves the module number unchanged.
            string key22 = m_sSerial.Substring(0, 1);
            switch (key22)
            {
                // demo
                case " ":
                    return DossierReturnValue.DemoVersion;

                // For example, Fiduc_Modules "255" gives module number 255. Text that is not an
                // integer is kept in m_NEWMODULE_NUMBER with m_bNEWVOUCHER set, and those two
                // fields are what reach SocParam below.
                case "1":
                    //for more then 64 modules
                    sModules = m_ObdalinIni.ReadValue("Fiduc", "Fiduc_Modules");

                    try
                    {
                        m_ModuleNumber = Convert.ToInt32(sModules);
                        m_Socparam.NEWVOUCHER = false;
                        m_Socparam.NEWMODULE_NUMBER = "";
                    }
                    catch (FormatException)
                    {
                        m_NEWMODULE_NUMBER = sModules;
                        m_bNEWVOUCHER = true;
                    }
                    break;

                // Looks for the first non-deleted PARAM row whose upper-cased ID is SOC_MODULES
                // and parses its trimmed VALUE the same way. No row, or a null value, leaves the
                // module number unchanged.
                case "9":
                    m_DB.ActivateAlias("PARAM");
                    if (m_DB.Locate("UPPER(ID)='SOC_MODULES' .AND. .NOT. DELETED()", true) == true)
                    {
                        object obj = m_DB.GetFieldValue("VALUE"); if (obj != null)
                        {
                            sModules = (string)obj;
                            try
                            {
                                m_ModuleNumber = Convert.ToInt32(sModules.Trim());
                            }
                            catch (FormatException)
                            {
                                m_NEWMODULE_NUMBER = sModules;
                                m_bNEWVOUCHER = true;
                            }
                        }
                    }

                    break;

                default:
                    //invalid
                    break;
            }

            // SocParam receives the module data, ini and login state, which the collections read
            // through it.
            m_Socparam.NEWVOUCHER = m_bNEWVOUCHER;
            m_Socparam.NEWMODULE_NUMBER = m_NEWMODULE_NUMBER;
            m_Socparam.ObdalinIni = m_ObdalinIni;
            m_Socparam.LoginSucceeded = m_nLoginSucceeded;
            m_Socparam.ModuleNumber = m_ModuleNumber;
            // ShowArchivedBookyears is switched off and copied to the dossier list before the book
            // years are filled.
            m_Param.ShowArchivedBookyears = false;
            if (m_Param == null) m_Param = new Param();
            m_Param.CurrentSocParam = m_Socparam;
            m_Param.ModuleNumber = m_ModuleNumber;
            m_Param.LoginSucceeded = m_nLoginSucceeded;
            // When the dossier database reports a non-empty MainPath, it replaces the path that
            // Init put on Param.
            if(m_DB.MainPath != null && m_DB.MainPath != "")
            {
                m_Param.MainPath = m_DB.MainPath;
            }

            if (m_Companies != null)
            {
                m_Companies.ShowArchivedBookyears = m_Param.ShowArchivedBookyears;
            }
            m_Param.FillCollectionOfBookyears();

            if (m_Companies != null)
            {
                m_Companies.LoginSucceeded = m_nLoginSucceeded;
            }
            if (m_SQL != null)
            {
                m_SQL.IsAccessToAllAccounts = m_bIsAccessToAllAccounts;
            }
            // The transaction collections are recreated for each dossier: Type 0 general, 1
            // customers, 2 suppliers, all with Genre 2. Each gets the same SocParam, database,
            // Param, Excel handle, options and access flag.
            m_AccountTrans = new AccountTransactions();
            m_AccountTrans.SocParam = m_Socparam;
            m_AccountTrans.CurrentDB = m_DB;
            m_AccountTrans.Param = this.Param;
            m_AccountTrans.Type = 0;
            m_AccountTrans.Genre = 2;
            m_AccountTrans.ExcelApp = m_ExcelApp;
            m_AccountTrans.Options = m_Options;
            m_AccountTrans.IsAccessToAllAccounts = m_bIsAccessToAllAccounts;

            m_CustomerTrans = new AccountTransactions();
            m_CustomerTrans.SocParam = m_Socparam;
            m_CustomerTrans.CurrentDB = m_DB;
            m_CustomerTrans.Param = this.Param;
            m_CustomerTrans.Type = 1;
            m_CustomerTrans.Genre = 2;
            m_CustomerTrans.ExcelApp = m_ExcelApp;
            m_CustomerTrans.Options = m_Options;
            m_CustomerTrans.IsAccessToAllAccounts = m_bIsAccessToAllAccounts;

            m_SupplierTrans = new AccountTransactions();
            m_SupplierTrans.SocParam = m_Socparam;
            m_SupplierTrans.CurrentDB = m_DB;
            m_SupplierTrans.Param = this.Param;
            m_SupplierTrans.Type = 2;
            m_SupplierTrans.Genre = 2;
            m_SupplierTrans.ExcelApp = m_ExcelApp;
            m_SupplierTrans.Options = m_Options;
            m_SupplierTrans.IsAccessToAllAccounts = m_bIsAccessToAllAccounts;

            // The account lists already exist from Init, so only their access flag is refreshed.
            if (m_Account != null)
            {
                m_Account.IsAccessToAllAccounts = m_bIsAccessToAllAccounts;
            }
            if (m_Suppliers != null)
            {
                m_Suppliers.IsAccessToAllAccounts = m_bIsAccessToAllAccounts;
            }
            if (m_Customers != null)
            {
                m_Customers.IsAccessToAllAccounts = m_bIsAccessToAllAccounts;
            }

            // Tables is recreated for each dossier with the same SocParam, database, Excel handle
            // and options.
            m_Tables = new Tables();
            m_Tables.SocParam = m_Socparam;
            m_Tables.CurrentDB = m_DB;
            m_Tables.ExcelApp = m_ExcelApp;
            m_Tables.Options = this.Options;


            // Analytical
            if (m_Analytical == null)
                m_Analytical = new SocParamAnalytical();
            m_Analytical.Param = m_Socparam;

            // Only with a running Excel. An open add-in named Obdalin.xla or Obdalin64.xla
            // requires module 2 to be registered, and LicensingIsNotCorrect is returned otherwise.
            // AddIns2 is searched first, then AddIns, and an entry that raises an error is
            // skipped.
            if (m_ExcelApp != null && m_ExcelApp.Workbooks != null)
            {
                // verif addin obdalin is open
                for (int iAddIn = 1; iAddIn <= m_ExcelApp.AddIns2.Count; ++iAddIn)
                {
                    try
                    {
                        // Each add-in reference is released, matching or not, so the loop keeps no
                        // COM reference.
                        var oAddIn2 = m_ExcelApp.AddIns2[iAddIn];
                        if (oAddIn2.IsOpen == true && (oAddIn2.Name == "Obdalin.xla" || oAddIn2.Name == "Obdalin64.xla"))
                        {
                            if (Marshal.IsComObject(oAddIn2)) Marshal.ReleaseComObject(oAddIn2);
                            oAddIn2 = null;
                            if (m_Socparam.IsModuleRegistered(m_ModuleNumber, 2) == true)
                            {
                                return DossierReturnValue.Succeeded;
                            }
                            else
                            {
                                ObdalinObject64.Log.Error = "You do not have the license to use the module 'Obdalin for Excel'";
                                return DossierReturnValue.LicensingIsNotCorrect;
                            }
                        }
                        if (Marshal.IsComObject(oAddIn2)) Marshal.ReleaseComObject(oAddIn2);
                        oAddIn2 = null;
                    }
                    catch
                    {
                        // ignore errors
                    }
                }
                // verif addin obdalin is open
                for (int iAddIn = 1; iAddIn <= m_ExcelApp.AddIns.Count; ++iAddIn)
                {
                    try
                    {
                        var oAddIn = m_ExcelApp.AddIns[iAddIn];
                        if (oAddIn.IsOpen == true && (oAddIn.Name == "Obdalin.xla" || oAddIn.Name == "Obdalin64.xla"))
                        {
                            if (Marshal.IsComObject(oAddIn)) Marshal.ReleaseComObject(oAddIn);
                            oAddIn = null;
                            if (m_Socparam.IsModuleRegistered(m_ModuleNumber, 2) == true)
                            {
                                return DossierReturnValue.Succeeded;
                            }
                            else
                            {
                                ObdalinObject64.Log.Error = "You do not have the license to use the module 'Obdalin for Excel'";
                                return DossierReturnValue.LicensingIsNotCorrect;
                            }
                        }
                        if (Marshal.IsComObject(oAddIn)) Marshal.ReleaseComObject(oAddIn);
                        oAddIn = null;
                    }
                    catch
                    {
                        // ignore errors
                    }
                }
            }
            // Without Excel, or without the add-in open, the dossier opens with no check of module
            // 2.
            return DossierReturnValue.Succeeded;
        }

        /// <summary>
        /// Clears the last error first. For operation 1, used by Login, it returns 1 when
        /// LoginSucceeded is 0; every other case returns 0.
        /// </summary>
        private long CheckPreviousOperation(long currentoperation)
        {
            ObdalinObject64.Log.Error = "";

            switch (currentoperation)
            {
                case 1:
                    if (m_nLoginSucceeded == 0)
                    {
                        ObdalinObject64.Log.Error = "Please init before";
                        return 1;
                    }
                    break;

                default:
                    break;
            }
            return 0;
        }


        /// <summary>
        /// Loads field definitions on each collection that exists. Before OpenDossier only the
        /// three account lists and the analytical transactions exist, all created by Init.
        /// </summary>
        public void LoadFieldDefs()
        {
            // Accounts
            if (m_Suppliers != null)
            {
                m_Suppliers.LoadFieldDefs();
            }
            if (m_Customers != null)
            {
                m_Customers.LoadFieldDefs();
            }
            if (m_Account != null)
            {
                m_Account.LoadFieldDefs();
            }

            // Transactions
            if (m_SupplierTrans != null)
            {
                m_SupplierTrans.LoadFieldDefs();
            }
            if (m_CustomerTrans != null)
            {
                m_CustomerTrans.LoadFieldDefs();
            }
            if (m_AccountTrans != null)
            {
                m_AccountTrans.LoadFieldDefs();
            }
            if (m_Tables != null)
            {
                m_Tables.LoadFieldDefs();
            }
            if (m_AnalyticalTrans != null)
            {
                m_AnalyticalTrans.LoadFieldDefs();
            }
        }

        /// <summary>
        /// Builds the named values used by SQL queries for the open book year. It needs m_DB and
        /// SocParam, and returns without change when ACF is not open. The alias active on entry is
        /// restored at the end.
        /// </summary>
        private void VariablesForSQLQueries()
        {
            if (m_DB == null)
            {
                ObdalinObject64.Log.Error = "No db object initialized";
                return;
            }


            if (m_Socparam == null)
            {
                ObdalinObject64.Log.Error = "No Socparam object initialized";
                return;
            }
            string sAlias = "";
            string curBookyear = "";
            string curBookyearindice = "";
            string curbookyearcurrency = "";
            string fullbookyear = "";
            string centralRepAccount = "";

            if (!(m_DB.IsAlias("ACF")))
            {
                return;
            }

            m_VariablesSQL = null;
            sAlias = m_DB.GetCurrentAlias();

            // Gathers the current year number, its index from SigIndiceOfYear(0), its currency,
            // and "1" or "0" for a full-year report.
            curBookyear = m_Socparam.CurrentBookYearNum.ToString();
            curBookyearindice = m_Socparam.SigIndiceOfYear(0).ToString();
            curbookyearcurrency = m_Socparam.SocCurrency(m_Socparam.CurrentBookYearNum.ToString()).ToString();
            fullbookyear = (m_Socparam.IsFullBookYearReport) ? "1" : "0";

            // Find Central Report Account
            m_DB.AddQuery("ACF", "BROWSEACF", ("GLCENTRAL" + curBookyearindice), "", 0, "", "", "NO_COMMENT");
            m_DB.ActivateQuery("BROWSEACF");
            m_DB.MoveTop();
            if (Db.SeekKey("REP67"))
            {
                centralRepAccount = m_DB.sx_GetString("ACF->NUMBER").Trim();
            }

            m_VariablesSQL = new VariablesSQL();
            m_VariablesSQL.ADD("CentralReportAccount", centralRepAccount);
            m_VariablesSQL.ADD("CurrentBookYearNumber", curBookyear);
            m_VariablesSQL.ADD("CurrentBookyearIndice", curBookyearindice);
            m_VariablesSQL.ADD("IsFullBookyearReport", fullbookyear);
            // The previous year is CurrentBookYearNum - 1, for example 5 gives "4". Its rate text
            // is "40.3399" when that year's currency is BEF and "1" otherwise.
            m_VariablesSQL.ADD("PreviousBookyearCurrencyRate", (m_Socparam.SocCurrency((m_Socparam.CurrentBookYearNum - 1).ToString()) == "BEF"?"40.3399":"1"));
            m_VariablesSQL.ADD("PreviousBookyearCurrency", m_Socparam.SocCurrency((m_Socparam.CurrentBookYearNum - 1).ToString()));
            m_VariablesSQL.ADD("CurrentBookyearCurrency", curbookyearcurrency);
            
            // The alias that was current on entry is made active again.
            m_DB.ActivateAlias(sAlias);
        }



        /// <summary>
        /// Scans DBK rows in the ID range "5" to "5" and keeps the DBKID of the last row whose
        /// DBKTYPE2 is 6. It then checks whether ACT has any record in the JNL range for that
        /// journal and year. False also covers a missing DBK or missing objects.
        /// </summary>
        bool IsSimulatedTransactionsPresent()
        {
            if (m_DB == null)
            {
                ObdalinObject64.Log.Error = "No DB object";
                return false;
            }


            if (m_Socparam == null)
            {
                ObdalinObject64.Log.Error = "No Socparam object";
                return false;
            }
            string strSimJnls = "";
            string strCurAlias = "";

            strCurAlias = m_DB.GetCurrentAlias();

            bool results = false;
            if (m_DB.IsAlias("DBK"))
            {
                // Each temporary query is removed after its scan, so the same names can be added
                // again on the next call.
                m_DB.AddQuery("DBK", "DBKSIMUL", "ID", "", 0, "5", "5", "NO COMMENT");
                m_DB.ActivateQuery("DBKSIMUL");
                while (!m_DB.SelectionEof())
                {
                    if (m_DB.GetFieldValue("DBKTYPE2").ToString() == "6")
                    {
                        strSimJnls = m_DB.GetFieldValue("DBKID").ToString();
                    }
                    m_DB.MoveNext();
                }
                m_DB.RemoveQuery("DBKSIMUL");

                if (strSimJnls != "")
                {
                    // The key is the journal id followed by ValYear of the current year number,
                    // used as both the start and the end of the range.
                    m_DB.AddQuery("ACT", "ACTSIMUL", "JNL", "", 0, (strSimJnls + Tools.Tools.ValYear(m_Socparam.CurrentBookYearNum)), (strSimJnls + Tools.Tools.ValYear(m_Socparam.CurrentBookYearNum)), "NO COMMENT");
                    m_DB.ActivateQuery("ACTSIMUL");
                    if (m_DB.SelectionRecCount != 0)
                    {
                        results = true;
                    }
                    m_DB.RemoveQuery("ACTSIMUL");
                }
                // The previous alias is restored only when one was active on entry.
                if (strCurAlias != "")
                {
                    m_DB.ActivateAlias(strCurAlias);
                }
            }

            return results;
        }

        private void OpenSqlFile()
        {
            string tmpFile = "";
            bool newfile = false;
            string IdxSql = "";

            // For ADS the table and index are WbSql.DBF and WbSql.cdx in the getpath folder,
            // opened exclusively and without asking for the index (a new table has none yet) so
            // that the indexes can be built. Otherwise the names are passed without a folder and
            // the table is opened shared.
            tmpFile = ((m_DBUsers.GetType() == typeof(DBClass_ADS) ? getpath : "")) + "WbSql.DBF";

            if (!newfile)
            {
                IdxSql = ((m_DBUsers.GetType() == typeof(DBClass_ADS) ? getpath : "")) + "WbSql.cdx";
            }
            if (m_DBUsers.GetType() == typeof(DBClass_ADS))
            {
                m_DBUsers.OpenFileExternal("SQL", tmpFile, "EXCLUSIVE", false, false, false);

                // Two indexes, ID and IDUNIQUE, share one index file and one expression:
                // upper-case IDSTR for live rows and 100 spaces for deleted ones. Only IDUNIQUE is
                // created as unique.
                DBClass_ADS.IndexStructure idx2 = new DBClass_ADS.IndexStructure("SQL", "ID", IdxSql, "iif(.not. deleted(),upper(IDSTR),space(100))", DBClass_ADS.IndexStructure.IndexType.idxNone, DBClass_ADS.IndexStructure.IndexDirection.idxAscend);
                m_DBUsers.CreateNewIndexes(idx2);

                idx2 = new DBClass_ADS.IndexStructure("SQL", "IDUNIQUE", IdxSql, "iif(.not. deleted(),upper(IDSTR),space(100))", DBClass_ADS.IndexStructure.IndexType.idxUnique, DBClass_ADS.IndexStructure.IndexDirection.idxAscend);
                m_DBUsers.CreateNewIndexes(idx2);
            }
            else
            {
                // For SQL the table name is passed without a folder and opened shared, with no
                // indexes built here.
                m_DBUsers.OpenFileExternal("SQL", tmpFile, "SHARED");
            }
        }

        /// <summary>
        /// Write-only. It always clears the clipboard, then puts the text only when it is
        /// non-empty, so null or "" just empties it. WinForms clipboard calls need an STA thread.
        /// </summary>
        public string PutInClipBoard { set { System.Windows.Forms.Clipboard.Clear(); if (value != null && value != "") { System.Windows.Forms.Clipboard.SetText(value); } } } 


        #endregion
    }
}
