/*
 * Represents one user table of a given TableType: it owns the Fields collection holding that
 * table's field definitions and creates TableUser objects for a single number or a range.
 * LoadFieldDefs passes the table type, SocParam and database to Fields and loads the definitions;
 * Item then hands out items sharing this same Fields object along with the database, sort order,
 * Excel application and options.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SolnoMex
{
    [Guid("7963102a-4381-47b8-b156-d328fa6d6d47")]
    [ComVisible(true)]
    public class TablesUser : ITablesUser
    {
        protected Fields m_FieldS;
        private int m_nType;
        private bool m_bpOnlyUsed;
        private SocParam m_SocParam = null;
        private SolnoMex.Tools.DBClass_ADS Db = null;
        private int m_SortOrder = 0;
        private Options m_Options = null;
        private Microsoft.Office.Interop.Excel.Application m_ExcelApp = null;
      

        public TablesUser()
        {
            // Created here so FieldS is never null unless a caller assigns null.
            m_FieldS = new Fields(); 
        }

        public Fields FieldS
        {
            get
            {
                return m_FieldS;
            }
            set
            {
                m_FieldS = value;
            }
        }

        public int TableType
        {
            get
            {
                return m_nType;
            }
            set
            {
                m_nType = value;
            }
        }

        public bool pOnlyUsed
        {
            get
            {
                return m_bpOnlyUsed;
            }
            set
            {
                m_bpOnlyUsed = value;
            }
        }

        /// <summary>
        /// Builds a new item on each call; nothing is cached between calls.
        /// </summary>
        public TableUser Item(string range)
        {
            TableUser CurrentItem = new TableUser();
            CurrentItem.Db = CurrentDb;
            CurrentItem.Type = TableType;
            CurrentItem.Range = "";
            CurrentItem.Number = "";
            CurrentItem.SortOrder = SortOrder;
            CurrentItem.ExcelApp = ExcelApp;
            CurrentItem.Options = m_Options;

            // The item keeps a reference to this table's Fields, so definitions loaded here are
            // seen by every item, and replacing FieldS later does not change items already made.
            CurrentItem.FieldS = FieldS;  /* Affecter les TableField reconnu dans cet objet ! */
            // A comma marks a range: "10,20" goes to Range and leaves Number empty, while "10"
            // goes to Number and leaves Range empty; range must not be null.
            if (range.IndexOf(",") != -1)   /* On a un intervalle */
            {
                CurrentItem.Range = range;
            }
            else
            {
                CurrentItem.Number = range;
            }
            return CurrentItem;
        }

        internal SocParam SocParam
        {
            get
            {
                return m_SocParam;
            }

            set
            {
                m_SocParam = value;
            }
        }


        internal SolnoMex.Tools.DBClass_ADS CurrentDb
        {
            get
            {
                return Db;
            }

            set
            {
                Db = value;
            }
        }

        public int SortOrder
        {
            get
            {
                return m_SortOrder;
            }
            set
            {
                // Zero is ignored, so once a nonzero order is set it cannot be cleared back to 0.
                if (value != 0)
                {
                    m_SortOrder = value;
                }
            }
        }

        public Options Options
        {
            get
            {
                return m_Options;
            }

            set
            {
                m_Options = value;
            }
        }

        public Microsoft.Office.Interop.Excel.Application ExcelApp
        {
            get
            {
                return m_ExcelApp;
            }

            set
            {
                m_ExcelApp = value;
            }
        }

        public void LoadFieldDefs() /* Reconnaître et associer chaque champ à sa TableDef. */
        {
            m_FieldS.CurrentSocParam = SocParam;
            m_FieldS.CurrentDB = CurrentDb;
            m_FieldS.pType = TableType;
            // Definitions are always loaded as the editable genre, whatever the table type.
            m_FieldS.pGenre = (int)TableGenType.tgEditable;
            m_FieldS.LoadFieldDefs();
        }
    }
}
