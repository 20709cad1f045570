using System;
using System.IO;
using System.Reflection;
using SolnoMex;
using WindowsFormsApplication1;

namespace FAIA.Tests
{
    /// <summary>
    /// The export's accounting-data access on the engine (020), begun behind its serial checks: no serial
    /// is made, so the engine's Login and OpenDossier stop at their serial reads; each then sets the state
    /// the lines after the check would set (Login: user, USERS table, company list; OpenDossier: module
    /// state, book years, transaction collections), so that every open of the export begins behind it.
    /// </summary>
    class BehindTheCheck : CObdalinAPI
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        static object Get(object o, string n)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(n, All); if (f != null) return f.GetValue(f.IsStatic ? null : o);
                var p = t.GetProperty(n, All); if (p != null) return p.GetValue(o);
            }
            throw new MissingMemberException(o.GetType().Name, n);
        }

        static void Set(object o, string n, object v)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(n, All); if (f != null) { f.SetValue(f.IsStatic ? null : o, v); return; }
                var p = t.GetProperty(n, All); if (p != null && p.CanWrite) { p.SetValue(o, v); return; }
            }
            throw new MissingMemberException(o.GetType().Name, n);
        }

        ObdalinObject64 Engine => (ObdalinObject64)Get(this, "m_Wb");

        /// <summary>USERS opened as OpenUserFile does after its serial read (the table has no key here).</summary>
        bool OpenUsers()
        {
            var users = (SolnoMex.Tools.DBClass_ADS)Get(Engine, "m_DBUsers");
            string path = Path.Combine((string)Get(Get(Engine, "m_ObdalinIni"), "UserDbfPath"), "USERS.dbf");
            if (!users.OpenFileExternal("USERS", path, "SHARED", false, false, true))
                return false;
            users.ActivateAlias("USERS");
            return true;
        }

        public override bool Login(string strName, string strPWD)
        {
            // The serial check refuses (a login it lets through is not begun behind it).
            if (base.Login(strName, strPWD) || !OpenUsers())
                return false;
            var o = Engine;
            var users = Get(o, "m_DBUsers");
            var user = new User();
            Set(user, "m_CurrentDBClass", users); user.Name = strName; user.Password = strPWD;
            Set(o, "m_User", user);
            Set(users, "USER", user);
            var companies = new Dossiers();
            Set(companies, "m_currentDB", users); Set(companies, "m_User", user);
            companies.MainPath = (string)typeof(ObdalinObject64).Assembly.GetType("SolnoMex.Tools.Tools").GetMethod("GetObdalinPath").Invoke(null, null);
            companies.LoginSucceeded = o.LoginSucceeded;
            companies.Init();
            Set(o, "m_Companies", companies);
            var analytical = new SocParamAnalytical();
            Set(analytical, "Param", Get(o, "m_Socparam")); analytical.ModuleNumber = (long)Get(o, "m_ModuleNumber"); analytical.LoginSucceeded = o.LoginSucceeded;
            Set(o, "m_Analytical", analytical);
            Set(Get(o, "m_AnalyticalTrans"), "ParamAna", analytical);
            string lang = user.GetLanguageOfCurrentUser(user.Name); user.Language = lang; Set(o, "m_WbLanguage", lang);
            return true;
        }

        public override short openFolder(string strFolderName)
        {
            var o = Engine;
            // CloseDossier closes USERS, which OpenDossier would open again through its serial read.
            if (!((SolnoMex.Tools.DBClass_ADS)Get(o, "m_DBUsers")).IsAlias("USERS") && !OpenUsers())
                return -1;
            try
            {
                return (short)o.OpenDossier(strFolderName);
            }
            catch (ArgumentOutOfRangeException)
            {
                // OpenDossier stopped at its serial read: the state its switch's default branch leaves.
            }
            var socparam = (SocParam)Get(o, "m_Socparam"); var db = Get(o, "m_DB"); var param = (Param)Get(o, "m_Param");
            long login = o.LoginSucceeded; long module = (long)Get(o, "m_ModuleNumber");
            Set(o, "m_bNEWVOUCHER", true); Set(o, "m_NEWMODULE_NUMBER", "");
            Set(socparam, "NEWVOUCHER", true); Set(socparam, "NEWMODULE_NUMBER", "");
            Set(socparam, "ObdalinIni", Get(o, "m_ObdalinIni")); Set(socparam, "LoginSucceeded", login); Set(socparam, "ModuleNumber", module);
            Set(param, "ShowArchivedBookyears", false); Set(param, "CurrentSocParam", socparam); Set(param, "ModuleNumber", module); Set(param, "LoginSucceeded", login);
            string mainPath = (string)Get(db, "MainPath"); if (!string.IsNullOrEmpty(mainPath)) param.MainPath = mainPath;
            param.FillCollectionOfBookyears();
            bool all = (bool)Get(o, "m_bIsAccessToAllAccounts");
            if (o.m_SQL != null) Set(o.m_SQL, "IsAccessToAllAccounts", all);
            var excel = Get(o, "m_ExcelApp"); var options = o.Options;
            string[] names = { "m_AccountTrans", "m_CustomerTrans", "m_SupplierTrans" };
            for (int i = 0; i < 3; i++)
            {
                var t = new AccountTransactions();
                Set(t, "SocParam", socparam); Set(t, "CurrentDB", db); Set(t, "Param", param); Set(t, "Type", i); Set(t, "Genre", 2);
                Set(t, "ExcelApp", excel); Set(t, "Options", options); Set(t, "IsAccessToAllAccounts", all);
                Set(o, names[i], t);
            }
            foreach (var n in new[] { "m_Account", "m_Suppliers", "m_Customers" }) Set(Get(o, n), "IsAccessToAllAccounts", all);
            var tables = new Tables(); Set(tables, "SocParam", socparam); Set(tables, "CurrentDB", db); Set(tables, "ExcelApp", excel); Set(tables, "Options", options);
            Set(o, "m_Tables", tables);
            Set(Get(o, "m_Analytical"), "Param", socparam);
            return 0;
        }
    }
}
