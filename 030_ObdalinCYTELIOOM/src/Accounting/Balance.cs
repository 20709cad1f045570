using System;
using System.Xml.Serialization;

namespace Obdalin.CYTELIO.OM.Accounting
{
    /// <summary>
    /// OM for table Balance
    /// </summary>
    public class Balance : BaseOM
    {
        #region Properties
        // Private variables
        private System.Guid _bookYear_Id;
        private System.Guid _bookPeriod_Id;
        /// <summary>
        /// Debit, Credit and Total are nullable, so null is kept apart from zero.
        /// </summary>
        private decimal? _debit;
        private decimal? _credit;
        /// <summary>
        /// Total is stored on its own. Nothing in this class derives it from Debit and Credit.
        /// </summary>
        private decimal? _total;

        /// <summary>
        /// The forein key BookYear_Id 
        /// </summary>
        public virtual System.Guid BookYear_Id
        {
            get { return _bookYear_Id; }
            set { SetProperty(ref _bookYear_Id, Names.BookYear_Id, value); }
        }

        /// <summary>
        /// The foreignkey BookPeriod_Id
        /// </summary>
        public virtual System.Guid BookPeriod_Id
        {
            get { return _bookPeriod_Id; }
            set { SetProperty(ref _bookPeriod_Id, Names.BookPeriod_Id, value); }
        }

        /// <summary>
        /// The debit
        /// </summary>
        public virtual decimal? Debit
        {
            get { return _debit; }

            set { SetProperty(ref _debit, Names.Debit, value); }

        }

        /// <summary>
        /// The credit
        /// </summary>
        public virtual decimal? Credit
        {
            get { return _credit; }

            set { SetProperty(ref _credit, Names.Credit, value); }

        }

        /// <summary>
        /// The total
        /// </summary>
        public virtual decimal? Total
        {
            get { return _total; }

            set { SetProperty(ref _total, Names.Total, value); }

        }


        #endregion
        #region Foreign Key Objects
        // Private variables for foreign key objects
        private Obdalin.CYTELIO.OM.Accounting.BookPeriod _bookPeriod;
        private Obdalin.CYTELIO.OM.Accounting.BookYear _bookyear;
       

        /// <summary>
        /// The BookPeriod object
        /// </summary>
        [DbIgnore]
        public Obdalin.CYTELIO.OM.Accounting.BookPeriod BookPeriod
        {
            // Names has no entry for this relation, so the name is passed as a literal. It matches
            // the property name, as the Names entries do in the other classes.
            get { return Bind(ref _bookPeriod, this.BookPeriod_Id, false, "BookPeriod"); }
            set { Set(ref _bookPeriod, value, p => this.BookPeriod_Id = p, false, "BookPeriod"); }
        }

        /// <summary>
        /// The Bookyear object
        /// </summary>
        [DbIgnore]
        public Obdalin.CYTELIO.OM.Accounting.BookYear BookYear
        {
            // The backing field is _bookyear. It is resolved from BookYear_Id the same way
            // BookPeriod is resolved from BookPeriod_Id.
            get { return Bind(ref _bookyear, this.BookYear_Id, false, "BookYear"); }
            set { Set(ref _bookyear, value, p => this.BookYear_Id = p, false, "BookYear"); }
        }



        #endregion

        #region Names
        /// <summary>
        /// Contains some strings which equals to properties' names of Balance<br />
        /// This pattern allows binding method.DataBind(object entity, DataRow dr)<br />
        /// in ObdaLin.CYTELIO.DAL.DataProvider runs faster.
        /// </summary>
        public class Names
        {

            /// <summary>
            /// BookYear_Id
            /// </summary>
            public static string BookYear_Id { get { return "BookYear_Id"; } }

            /// <summary>
            /// BookPeriod_Id
            /// </summary>
            public static string BookPeriod_Id { get { return "BookPeriod_Id"; } }

            /// <summary>
            /// Debit
            /// </summary>
            public static string Debit { get { return "Debit"; } }

            /// <summary>
            /// Credit
            /// </summary>
            public static string Credit { get { return "Credit"; } }


            /// <summary>
            /// Total
            /// </summary>
            public static string Total { get { return "Total"; } }
          

        }
        #endregion
    }
}
