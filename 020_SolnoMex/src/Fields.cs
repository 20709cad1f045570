using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SolnoMex
{
    /// <summary>
    /// The field definitions of one kind of record (accounts, customers, suppliers, their
    /// transactions, analytical sections or a user table), read from the columns of the open
    /// table that holds them. Items are 1-based.
    /// </summary>
    [Guid("5b0f4f0e-8f3a-4a43-b7a3-2f5e0c7c1d21")]
    [ComVisible(true)]
    public class Fields : IFields
    {
        private readonly List<FieldDef> m_Items = new List<FieldDef>();

        internal Tools.DBClass_ADS CurrentDB { get; set; }
        internal SocParam CurrentSocParam { get; set; }
        internal SocParamAnalytical ParamAnalytical { get; set; }
        /// <summary>0 accounts, 1 customers, 2 suppliers, 3 analytical, 101-113 user tables (TableNumType).</summary>
        public int pType { get; set; }
        /// <summary>1 master file, 2 transactions, 3 user table (TableGenType).</summary>
        public int pGenre { get; set; }

        public int Count => m_Items.Count;

        public FieldDef Item(int nIndex) => nIndex >= 1 && nIndex <= m_Items.Count ? m_Items[nIndex - 1] : null;

        /// <summary>The alias of the table whose columns describe this kind of record.</summary>
        private string TableAlias()
        {
            switch (pType)
            {
                case 101: return "ZIPCODE";
                case 102: return "COUNTRY";
                case 106: return "CURRENCY";
                case 107: return "DBK";
                case 108: return "LOGBOOK";
                case 103: case 104: case 105: case 109: case 110: case 111: case 112: case 113: return "TABLE";
                case 3: return "ANF";
            }
            if (pGenre == (int)TableGenType.tgTransaction)
                return "ACT";
            return pType == 1 || pType == 2 ? "CSF" : "ACF";
        }

        /// <summary>Reads the columns of the table: name, caption, type, width, decimals and an Excel format.</summary>
        public void LoadFieldDefs()
        {
            m_Items.Clear();
            if (CurrentDB == null)
            {
                ObdalinObject64.Log.Error = "No database object";
                return;
            }
            string alias = TableAlias();
            if (!CurrentDB.IsAlias(alias))
                return;
            string saveAlias = CurrentDB.GetCurrentAlias();
            CurrentDB.ActivateAlias(alias);
            int count = CurrentDB.GetFieldsCount();
            for (int i = 1; i <= count; i++)
            {
                string name = CurrentDB.GetFieldName(i).Trim().ToUpper();
                string type = CurrentDB.sx_FieldType(name);
                int decimals = type == "N" ? CurrentDB.FieldDecimals(name) : 0;
                var field = new FieldDef
                {
                    Name = name,
                    Caption = name,
                    Visible = true,
                    Expression = "",
                    Width = CurrentDB.FieldLength(name).ToString(),
                    Decimals = decimals.ToString(),
                    GetFieldType = TypeName(type),
                    Format = type == "N" ? (decimals > 0 ? "#,##0." + new string('0', decimals) : "0") : type == "D" ? "dd/mm/yyyy" : "@"
                };
                m_Items.Add(field);
            }
            if (!string.IsNullOrEmpty(saveAlias))
                CurrentDB.ActivateAlias(saveAlias);
        }

        private static string TypeName(string type)
        {
            switch (type)
            {
                case "N": case "I": return "Numeric";
                case "D": return "Date";
                case "L": return "Logical";
                case "M": return "Memo";
                case "B": return "Binary";
                default: return "Character";
            }
        }
    }
}
