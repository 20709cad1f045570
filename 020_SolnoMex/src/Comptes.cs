using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SolnoMex.Tools;

namespace SolnoMex
{
    /// <summary>
    /// The collection of accounts.
    /// Results of the query....
    /// </summary>
    /// <remarks>
    /// This class is used for all kind of accounts : <see cref="Account"/> , <see cref="Customer"/> and <see cref="Supplier"/>.
    /// You must specify the type of account your collection will contain.
    /// <br/>
    /// Example :
    /// <code>
    /// Dim oAccounts = oSession.Customers
    /// </code>
    /// </remarks>
    [Guid("c8117044-362f-40b5-af0e-a968bb1f50af")]
    [ComVisible(true)]
    public class Comptes : IComptes
    {
        private int m_AccounType;
        /// <summary>
        /// The type of account, must be set before any query.
        /// </summary>
        public int AccountType
        {
            get
            {
                return m_AccounType;
            }
            set
            {
                // The type is also pushed to the field definitions so they follow the collection.
                m_AccounType = value;
                m_Fields.pType = value;
            }
        }

        private int m_Genre = 0;
        /// <summary>
        /// The genre of account
        /// </summary>
        /// <remarks>
        /// Must be set before any query on an empty list.
        /// </remarks>
        public int Genre
        {
            get
            {
                return m_Genre;
            }
            set
            {
                m_Genre = value;
                m_Fields.pGenre = value;
            }
        }

        private Fields m_Fields;
        /// <summary>
        /// The definition of the account fields as :
        /// <see cref="Field.Define"/>
        /// <see cref="Field.Heading"/>
        /// <see cref="Field.SQLColumn"/>
        /// and so on...
        /// </summary>
        public Fields FieldS
        {
            get
            {
                return m_Fields;
            }
            set
            {
                m_Fields = value;
            }
        }

        private System.Collections.Generic.List<Compte> m_AccountsList = null;

        private bool m_bWithInvisible = false;
        /// <summary>
        /// Shall the list include the invisible account or not.
        /// </summary>
        /// <remarks>
        /// Invisible account are used in No Vat Management, special entrie management fro Belgium ...<br/>
        /// so they are not to be seen in the regular transaction encodement, that what WithInvisible is for.
        /// </remarks>
        public bool WithInvisible
        {
            get
            {
                return m_bWithInvisible;
            }
            set
            {
                m_bWithInvisible = value;
            }
        }
        private Tools.DBClass_ADS m_CurrentDB = null;
        /// <summary>
        /// The current DB the collection of accounts is based on.
        /// </summary>
        internal Tools.DBClass_ADS CurrentDB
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

        SocParam m_SocParam = null;
        /// <summary>
        /// The current fiscal year ...
        /// </summary>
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

        private Options m_Options = null;
        /// <summary>
        /// The current global options setting ...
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

        bool m_bIsAccessToAllAccounts = false;
        /// <summary>
        /// If the current companies doesn't include all the accounts of the framework, 
        /// this flag tells the <see cref="Comptes"/> class that issued or received
        /// account is to be taken into account (<code>True</code>) or not (<code>False</code>).
        /// </summary>
        /// <remarks>
        /// Things may seems unusefull explicit, but in a compagny whith severals
        /// sub-offices the avaible accounts are given just after the session is open.
        /// However in an exchange (<see cref="Exchange"/> and related EDI stuff)
        /// as, VAT, payment accounts corresponding to externals accounts are to be taken into account,
        /// even they may not be in the subset of account allowed in the current session.
        /// </remarks>
        public bool IsAccessToAllAccounts
        {
            get
            {
                return m_bIsAccessToAllAccounts;
            }
            set
            {
                m_bIsAccessToAllAccounts = value;
            }
        }
        public Microsoft.Office.Interop.Excel.Application ExcelApp { get => m_ExcelApp; set => m_ExcelApp = value; }

        /// <summary>
        /// Retreives a compte item based on its number.
        /// </summary>
        /// <param name="Range">specified the greater value (resp. the lower one) of the range to retreive.</param>
        /// <returns>A <see cref="Compte"/> item.</returns>
        public Compte Item(string Range)
        {
            // Each item gets a snapshot of the collection's settings; the per-type OnlyBooked and
            // SortOrder are read for the AccountType in force at this call.
            Compte oItem = new Compte();
            oItem.IsAccessToAllAccounts = this.IsAccessToAllAccounts;
            oItem.Db = this.m_CurrentDB;
            oItem.SocParam = this.m_SocParam;
            oItem.AccountType = this.m_AccounType;
            oItem.FieldS = this.FieldS;
            oItem.ExcelApp = this.m_ExcelApp;
            oItem.Options = this.Options;
            oItem.OnlyBooked = this.OnlyBooked;
            oItem.WithInvisible = this.WithInvisible;
            // The backing field is copied directly; it holds the same value as CalcSum.
            oItem.nCalcSum = this.m_nCalcSum;
            oItem.nSortOrder = this.SortOrder;

            oItem.Range = "";
            oItem.Number = "";
            // Input holding a comma is treated as a range and kept whole; otherwise it is a single
            // account number. The field that is not used stays "".
            if (! (Range.IndexOf(",") == (-1)))
            {
                oItem.Range = Range;
            }
            else
            {
                oItem.Number = Range;
            }
            return oItem;
        }

        private bool m_AccountsOnlyBooked = false;
        private bool m_CustomersOnlyBooked = false;
        private bool m_SuppliersOnlyBooked = false;
        private bool m_pOnlyBooked = false;

        private bool m_nCalcSum = false;

        private int m_nAccountTransSortedBy = 0;
        private int m_nCustomerTransSortedBy = 0;
        private int m_nSupplierTransSortedBy = 0;
        private int m_ntSortOrder = 0;

        //Class Constructor
        public Comptes()
        {
            m_Fields = new Fields();
            // CurrentDB and SocParam are still null while constructing; LoadFieldDefs copies them
            // again before loading.
            m_Fields.CurrentDB = this.CurrentDB;
            m_Fields.CurrentSocParam = this.SocParam;
        }

        public bool CalcSum
        {
            get
            {
                return this.m_nCalcSum;
            }
            set
            {
                m_nCalcSum = value;
            }
        }

        //Sort Order Rules

        public int SortOrder
        {
            get
            {
                // Each account type keeps its own sort setting: 0 general ledger, 1 customers, 2
                // suppliers; any other type reads as -1.
                switch (this.m_AccounType)
                {
                    case 0:
                        return this.m_nAccountTransSortedBy;
                    case 2:
                        return this.m_nSupplierTransSortedBy;
                    case 1:
                        return this.m_nCustomerTransSortedBy;
                    default:
                        return -1;
                }
            }
            set
            {
                // Setting 0 leaves the stored per-type value unchanged, so 0 cannot reset a type's
                // sort order, although it still reaches m_ntSortOrder.
                if (!(value == 0))
                {
                    switch (this.m_AccounType)
                    {
                        case 0:
                            m_nAccountTransSortedBy = value;
                            break;
                        case 2:
                            m_nSupplierTransSortedBy = value;
                            break;
                        case 1:
                            m_nCustomerTransSortedBy = value;
                            break;
                        default:
                            break;
                    }
                }
                this.m_ntSortOrder = value;
            }
        }

        public bool OnlyBooked
        {
            get
            {
                // As with SortOrder, the booked-only flag is stored per type, so changing
                // AccountType switches which flag is seen. An unknown type reads as false.
                switch (this.m_AccounType)
                {
                    case 0:
                        return this.m_AccountsOnlyBooked;
                    case 2:
                        return this.m_SuppliersOnlyBooked;
                    case 1:
                        return this.m_CustomersOnlyBooked;
                    default:
                        return false;
                }
            }
            set
            {
                switch (this.m_AccounType)
                {
                    case 0:
                        m_AccountsOnlyBooked = value;
                        break;
                    case 2:
                        m_SuppliersOnlyBooked = value;
                        break;
                    case 1:
                        m_CustomersOnlyBooked = value;
                        break;
                    default:
                        break;
                }
                // The last written value is kept whatever the type, even when no per-type flag was
                // changed.
                this.m_pOnlyBooked = value;
            }
        }

        public void LoadFieldDefs()
        {
            // The database and fiscal-year settings are re-synced here because they may have been
            // set after construction.
            m_Fields.CurrentDB = this.CurrentDB;
            m_Fields.CurrentSocParam = this.SocParam;
            m_Fields.LoadFieldDefs();
        }

        public void LoadAllAccount()
        {
                // Si l'objet db n'est pas pass? en param?tre
                if (this.m_CurrentDB == null)
                {
                    return;
                }

                // The list is replaced before the query runs, so a reload never appends to the
                // previous result.
                this.m_AccountsList = new List<Compte>();
                // Any other AccountType adds no query, so the loop reads the database's existing
                // selection.
                switch (this.AccountType)
                {
                    case 1:
                        // Customers (type 1) and suppliers (type 2) share the "CSF" source and
                        // differ only in the two type arguments passed as "1"/"1" or "2"/"2".
                        this.m_CurrentDB.AddQuery("CSF", "LIST", "NUMBER", "", 0, "1", "1", "");
                        this.m_CurrentDB.ActivateQuery("LIST");
                        break;
                    case 2:
                        this.m_CurrentDB.AddQuery("CSF", "LIST", "NUMBER", "", 0, "2", "2", "");
                        this.m_CurrentDB.ActivateQuery("LIST");
                        break;
                    case 0:

                        // With no SocParam the general-ledger query is never added, yet the loop
                        // below still walks whatever selection the database currently holds.
                        if (!(this.SocParam == null))
                        {
                            // The column name is built from the year's suffix, e.g. "GLNUMBER"
                            // plus SigIndiceOfYear(0).
                            this.m_CurrentDB.AddQuery("ACF", "LIST", "GLNUMBER" + this.SocParam.SigIndiceOfYear(0), "", 0, "3", "3", "");
                            this.m_CurrentDB.ActivateQuery("LIST");
                        }
                        break;
                }

                this.m_CurrentDB.MoveTop();
                while (!this.m_CurrentDB.SelectionEof())
                {
                    // Items created here carry only AccountType and Number, not the collection's
                    // settings as Item does.
                    Compte oCompte = new Compte();

                    // Set the account type
                    object oValue = null;
                    // A missing or non-numeric TYPE column is swallowed and the item keeps its
                    // default AccountType; the number is still read.
                    try
                    {
                        oValue = this.m_CurrentDB.GetFieldValue("TYPE");
                        if (oValue != null)
                        {
                            oCompte.AccountType = Convert.ToInt32(oValue);
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // Get the number :
                    oValue = this.m_CurrentDB.GetFieldValue("NUMBER");
                    // Rows whose NUMBER is null are skipped, so list positions can be fewer than
                    // the selection rows.
                    if (oValue != null)
                    {
                        // Trailing padding is trimmed so "400000   " is stored as "400000".
                        oCompte.Number = oValue.ToString().TrimEnd();
                        this.m_AccountsList.Add(oCompte);
                    }
                    this.m_CurrentDB.MoveNext();
                }
        }

        public Compte GetAccount(int nIndex)
        {
            if (this.m_AccountsList == null)
            {
            }
            // Depending of the intex, we return the right account ...
            else
            {
                // The index is 1-based for COM callers: GetAccount(1) returns the first item and
                // GetAccountsNumber() the last.
                nIndex = (nIndex - 1);
                if (!(nIndex < 0))
                {
                    if (!(nIndex >= this.m_AccountsList.Count))
                    {
                        return this.m_AccountsList[nIndex];
                    }
                }
            }
            // Out-of-range indexes and an unloaded list both give a fresh empty Compte instead of
            // null or an exception.
            return new Compte();
        }

        /// <summary>
        /// The count is returned as a double; it is 0 both before loading and after unloading.
        /// </summary>
        public double GetAccountsNumber()
        {
            if (this.m_AccountsList == null)
            {
                return 0;
            }


            return this.m_AccountsList.Count;
        }

        public void UnloadAllAccount()
        {
            if (!(this.m_AccountsList == null))
            {
                this.m_AccountsList.Clear();
                // Setting the list to null makes GetAccount and GetAccountsNumber behave as if
                // nothing had been loaded.
                this.m_AccountsList = null;
            }
        }

        Microsoft.Office.Interop.Excel.Application m_ExcelApp = null;
    }
}
