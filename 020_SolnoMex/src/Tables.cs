/*
 * Groups twelve TablesUser objects, one per table type, and builds all of them in LoadFieldDefs.
 * The shared context, SocParam, CurrentDB, ExcelApp and Options, must be assigned to this object
 * first, because each child receives the references current when LoadFieldDefs runs and loads its
 * field definitions from them. The per-table properties stay null until LoadFieldDefs runs, unless
 * a caller assigns them directly.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace SolnoMex
{
    [Guid("878a3ef2-508d-4c84-8c0c-1fe33fd669f2")]
    [ComVisible(true)]
    public class Tables : ITables
    {
        /// <summary>
        /// Each field holds the table object for one TableNumType; all stay null until
        /// LoadFieldDefs or a setter fills them.
        /// </summary>
        TablesUser m_ZipCode = null;
        TablesUser m_Countries = null;
        TablesUser m_Civilities = null;
        TablesUser m_Languages = null;
        TablesUser m_PayCodes = null;
        TablesUser m_MoneyRates = null;
        TablesUser m_Diaries = null;
        TablesUser m_CatAccountGen = null;
        TablesUser m_CatCustomer = null;
        TablesUser m_CatSupplier = null;
        TablesUser m_CatAnalytique = null;
        TablesUser m_CatAssets = null;

        /// <summary>
        /// Shared context handed to every child table by LoadFieldDefs; assigning a new value here
        /// later does not reach children that were already built.
        /// </summary>
        private SolnoMex.Tools.DBClass_ADS m_CurrentDB = null;
        private SocParam m_SocParam = null;
        private Microsoft.Office.Interop.Excel.Application m_ExcelApp = null;
        private Options m_Options = null;    

        public TablesUser ZipCode
        {
            get { return m_ZipCode; }
            set { m_ZipCode = value; }
        }

        public TablesUser Countries
        {
            get { return m_Countries; }
            set { m_Countries = value; }
        }

        public TablesUser Civilities
        {
            get { return m_Civilities; }
            set { m_Civilities = value; }
        }

        public TablesUser Languages
        {
            get { return m_Languages; }
            set { m_Languages = value; }
        }

        public TablesUser PayCodes
        {
            get { return m_PayCodes; }
            set { m_PayCodes = value; }
        }

        public TablesUser MoneyRates
        {
            get { return m_MoneyRates; }
            set { m_MoneyRates = value; }
        }

        public TablesUser Diaries
        {
            get { return m_Diaries; }
            set { m_Diaries = value; }
        }        

        public TablesUser CatAccountGen
        {
            get { return m_CatAccountGen; }
            set { m_CatAccountGen = value; }
        }

        public TablesUser CatCustomer
        {
            get { return m_CatCustomer; }
            set { m_CatCustomer = value; }
        }

        public TablesUser CatSupplier
        {
            get { return m_CatSupplier; }
            set { m_CatSupplier = value; }
        }

        public TablesUser CatAnalytique
        { 
            get { return m_CatAnalytique; }
            set { m_CatAnalytique = value; }
        }

        public TablesUser CatAssets
        {
            get { return m_CatAssets; }
            set { m_CatAssets = value; }
        }
        internal SolnoMex.Tools.DBClass_ADS CurrentDB
        {
            get
            {
                return m_CurrentDB;
            }

            set
            {
                m_CurrentDB = value;
            }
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
        /// <summary>
        /// Passed to each child table and from there to every item that child creates.
        /// </summary>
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

        /// <summary>
        /// Options reach the items the same way as ExcelApp, through each child table.
        /// </summary>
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

        /// <summary>
        /// Rebuilds all twelve tables, replacing any objects set earlier through the properties;
        /// each block picks a table type, copies the shared context, then loads that table's field
        /// definitions.
        /// </summary>
        public void LoadFieldDefs()
        {
            m_ZipCode = new TablesUser();
            // TableType, SocParam and CurrentDb must be set before the child's LoadFieldDefs,
            // which copies them into its Fields collection.
            m_ZipCode.TableType = (int)TableNumType.tbZipCode;
            m_ZipCode.SocParam = SocParam;
            m_ZipCode.CurrentDb = CurrentDB;
            m_ZipCode.ExcelApp = ExcelApp;
            m_ZipCode.Options = Options;

            // An exception from a child's LoadFieldDefs leaves this method at once, so the tables
            // after it keep whatever objects they held before the call.
            m_ZipCode.LoadFieldDefs();

            // Same sequence for countries; the first two blocks write the backing fields directly,
            // the others go through the property setters, which simply assign.
            m_Countries = new TablesUser();
            m_Countries.TableType = (int)TableNumType.tbCountries;
            m_Countries.SocParam = SocParam;
            m_Countries.CurrentDb = CurrentDB;
            m_Countries.ExcelApp = ExcelApp;
            m_Countries.Options = Options;

            m_Countries.LoadFieldDefs();

            // From here on every table is assigned through its property before being configured
            // and loaded.
            Civilities = new TablesUser();
            Civilities.TableType = (int)TableNumType.tbCivilities;
            Civilities.SocParam = SocParam;
            Civilities.CurrentDb = CurrentDB;
            Civilities.ExcelApp = ExcelApp;
            Civilities.Options = Options;

            Civilities.LoadFieldDefs();

            Languages = new TablesUser();
            Languages.TableType = (int)TableNumType.tbLanguages;
            Languages.SocParam = SocParam;
            Languages.CurrentDb = CurrentDB;
            Languages.ExcelApp = ExcelApp;
            Languages.Options = Options;

            Languages.LoadFieldDefs();

            PayCodes = new TablesUser();
            PayCodes.TableType = (int)TableNumType.tbPayCodes;
            PayCodes.SocParam = SocParam;
            PayCodes.CurrentDb = CurrentDB;
            PayCodes.ExcelApp = ExcelApp;
            PayCodes.Options = Options;

            PayCodes.LoadFieldDefs();

            MoneyRates = new TablesUser();
            MoneyRates.TableType = (int)TableNumType.MoneyRates;
            MoneyRates.SocParam = SocParam;
            MoneyRates.CurrentDb = CurrentDB;
            MoneyRates.ExcelApp = ExcelApp;
            MoneyRates.Options = Options;

            MoneyRates.LoadFieldDefs();

            Diaries = new TablesUser();
            Diaries.TableType = (int)TableNumType.Diaries;
            Diaries.SocParam = SocParam;
            Diaries.CurrentDb = CurrentDB;
            Diaries.ExcelApp = ExcelApp;
            Diaries.Options = Options;

            Diaries.LoadFieldDefs();

            CatAccountGen = new TablesUser();
            // The general-account catalogue is built from the tbAccounts table type.
            CatAccountGen.TableType = (int)TableNumType.tbAccounts;
            CatAccountGen.SocParam = SocParam;
            CatAccountGen.CurrentDb = CurrentDB;
            CatAccountGen.ExcelApp = ExcelApp;
            CatAccountGen.Options = Options;

            CatAccountGen.LoadFieldDefs();

            CatCustomer = new TablesUser();
            CatCustomer.TableType = (int)TableNumType.tbCustomer;
            CatCustomer.SocParam = SocParam;
            CatCustomer.CurrentDb = CurrentDB;
            CatCustomer.ExcelApp = ExcelApp;
            CatCustomer.Options = Options;

            CatCustomer.LoadFieldDefs();

            CatSupplier = new TablesUser();
            CatSupplier.TableType = (int)TableNumType.tbSupplier;
            CatSupplier.SocParam = SocParam;
            CatSupplier.CurrentDb = CurrentDB;
            CatSupplier.ExcelApp = ExcelApp;
            CatSupplier.Options = Options;

            CatSupplier.LoadFieldDefs();

            CatAnalytique = new TablesUser();
            CatAnalytique.TableType = (int)TableNumType.tbAnalytique;
            CatAnalytique.SocParam = SocParam;
            CatAnalytique.CurrentDb = CurrentDB;
            CatAnalytique.ExcelApp = ExcelApp;
            CatAnalytique.Options = Options;

            CatAnalytique.LoadFieldDefs();

            CatAssets = new TablesUser();
            CatAssets.TableType = (int)TableNumType.tbAssets;
            CatAssets.SocParam = SocParam;
            CatAssets.CurrentDb = CurrentDB;
            CatAssets.ExcelApp = ExcelApp;
            CatAssets.Options = Options;

            // CatAssets is loaded last; once this returns every table property refers to a freshly
            // built object.
            CatAssets.LoadFieldDefs();            
        }
    }
}
