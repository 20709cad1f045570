using System;
using System.Runtime.InteropServices;
using SolnoMex.Tools;

// The members of the ObdalinObject API (the FensaRia type library, part 007) that its callers
// use and this engine lacked, on the engine's own classes, so that the callers run on it.
namespace SolnoMex
{
    /// <summary>One company of the list: its short name and its folder.</summary>
    public partial class Dossier
    {
        public string ShortName { get; internal set; }
        public string Name { get; internal set; }
        public string Path { get; internal set; }
    }

    public partial class Dossiers
    {
        /// <summary>The number of companies the current user may open.</summary>
        public short Count => (short)(GetCompanyListSorted()?.Length ?? 0);

        /// <summary>A company of the list, 1-based; its folder is the PATH of its SYSTEM record.</summary>
        public Dossier Item(short index)
        {
            string[] companies = GetCompanyListSorted();
            if (companies == null || index < 1 || index > companies.Length)
                return null;
            string shortName = companies[index - 1].Replace(ConstVariables.LOCAL_DOSSIER_CAPTION, "").Trim();
            var dossier = new Dossier { ShortName = shortName, Name = companies[index - 1].Trim(), Path = "" };
            m_currentDB.ActivateAlias("USERS");
            m_currentDB.MoveTop();
            while (!m_currentDB.SelectionEof())
            {
                if (m_currentDB.GetFieldValue("USERS->NAME").ToString().Trim() == ConstVariables.USERSYSTEM &&
                    m_currentDB.GetFieldValue("USERS->CODESOC").ToString().Trim().ToUpper() == shortName.ToUpper())
                {
                    dossier.Path = m_currentDB.GetFieldValue("USERS->PATH").ToString().Trim();
                    break;
                }
                m_currentDB.MoveNext();
            }
            return dossier;
        }
    }

    public partial class Param
    {
        /// <summary>The company's PARAM record of that ID (the indexed value of the API's Param).</summary>
        [System.Runtime.CompilerServices.IndexerName("value")]
        public string this[string ParamName] => m_CurrentSocParam == null ? "" : m_CurrentSocParam.GetParamValue(ParamName);

        public string ShortName => GetParamValue("SHORTNAME");
    }

    public partial class ObdalinObject64
    {
        private Obdalin.Database.BrideVio m_FolderBrideVio;

        /// <summary>
        /// Init with the caller's BrideVio engine, which the company database then uses, so that
        /// the caller's own SQL (SqlSafT) runs on the same connections. 0 when Init succeeded.
        /// </summary>
        public int initFolderDataBase(Obdalin.Database.BrideVio FolderDataBase)
        {
            m_FolderBrideVio = FolderDataBase;
            return (int)Init();
        }

        /// <summary>The installation serial as ObdaLin.ini holds it ("" before Init).</summary>
        public string GetObdaLinSerial() => m_ObdalinIni == null ? "" : m_ObdalinIni.ReadValue("Install", "Serial");
    }

    /// <summary>Record navigation on the company tables, as the API's SqlClass offers it.</summary>
    public partial class SqlClass
    {
        public int AddQuery(string AliasName, string QueryName, string QueryIndexName, string QueryFilterExpr, int QueryRecNum,
                            string QueryBegScope, string QueryEndScope, string QueryComment = "")
        {
            if (CurrentDBClass == null) { ObdalinObject64.Log.Error = "No DB object"; return -1; }
            CurrentDBClass.AddQuery(AliasName, QueryName, QueryIndexName, QueryFilterExpr, QueryRecNum, QueryBegScope, QueryEndScope, QueryComment);
            CurrentDBClass.ActivateQuery(QueryName);
            if (CurrentDBClass.IsAlias(AliasName)) CurrentDBClass.MoveTop();
            return CurrentDBClass.GetRecordCount();
        }

        public void ActivateQuery(string AliasName, string QueryName) => CurrentDBClass?.ActivateQuery(QueryName);
        public void MoveTop() => CurrentDBClass?.MoveTop();
        public void MoveNext() => CurrentDBClass?.MoveNext();
        public object GetFieldValue(string FieldName) => CurrentDBClass?.GetFieldValue(FieldName);
        public int GetRecNo(string AliasName) => CurrentDBClass == null ? 0 : string.IsNullOrEmpty(AliasName) ? CurrentDBClass.RecNo() : CurrentDBClass.RecNo(AliasName);
        public void CloseAlias(string AliasName) => CurrentDBClass?.CloseAlias(AliasName);

        /// <summary>Goes to a record number of the alias (the current table when no alias is given).</summary>
        public void MoveAbsolutePos(int Recno, string AliasName = "")
        {
            if (CurrentDBClass == null) return;
            if (!string.IsNullOrEmpty(AliasName))
                CurrentDBClass.ActivateAlias(AliasName);
            CurrentDBClass.MoveAbsolute(Recno);
        }

        /// <summary>Filters the records of a table; ClearCurrentFilter lifts the filter of the current table.</summary>
        public short SetFilter(string tableName, string condition)
        {
            if (CurrentDBClass == null || !CurrentDBClass.IsAlias(tableName)) return -1;
            CurrentDBClass.ActivateAlias(tableName);
            CurrentDBClass.SetFilterOnCurrentAlias(condition);
            return 0;
        }

        public void ClearCurrentFilter() => CurrentDBClass?.SetFilterOnCurrentAlias("");
    }
}
