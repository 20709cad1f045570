/*
 * Holds one row of per-year account totals as eight properties, each backed by a private field.
 * Each getter returns its field unchanged. Each setter passes SetProperty the field by reference,
 * the matching key from the nested Names class and the new value. Because of this, a property, its
 * field and its Names entry must be renamed together.
 */
namespace Obdalin.CYTELIO.OM.Accounting
{
	/// <summary>
	/// Yearly totals of one account (general ledger, customer or supplier): opening, movements and
	/// closing amounts, each split into debit and credit. Every amount is nullable, so a missing
	/// total stays null instead of reading as zero.
	/// </summary>
	public class TotalBalance : BaseOM, IHasId
	{
		#region Fields
		/// <summary>
		/// Unlike the amounts, the book-year link is a plain Guid, so a new object holds Guid.Empty
		/// here, not null.
		/// </summary>
		private System.Guid _bookYear_Id;
		private System.Nullable<decimal> _initial;
		private System.Nullable<decimal> _total;
		/// <summary>
		/// Final, FinalDebit and FinalCredit are separate fields, and nothing in this class derives
		/// one from the others, so each must be set on its own.
		/// </summary>
		private System.Nullable<decimal> _final;
		private System.Nullable<decimal> _totalDebit;
		private System.Nullable<decimal> _totalCredit;
		private System.Nullable<decimal> _finalDebit;
		private System.Nullable<decimal> _finalCredit;
		#endregion

		#region Properties
		public virtual System.Guid BookYear_Id
		{
			get { return _bookYear_Id; }
			// Every property below has this shape: the getter reads the field directly, and the
			// setter goes through SetProperty keyed by the Names string.
			set { SetProperty(ref _bookYear_Id, Names.BookYear_Id, value); }
		}
		public virtual System.Nullable<decimal> Initial
		{
			get { return _initial; }
			set { SetProperty(ref _initial, Names.Initial, value); }
		}
		public virtual System.Nullable<decimal> Total
		{
			get { return _total; }
			set { SetProperty(ref _total, Names.Total, value); }
		}
		public virtual System.Nullable<decimal> Final
		{
			get { return _final; }
			set { SetProperty(ref _final, Names.Final, value); }
		}
		public virtual System.Nullable<decimal> TotalDebit
		{
			get { return _totalDebit; }
			set { SetProperty(ref _totalDebit, Names.TotalDebit, value); }
		}
		public virtual System.Nullable<decimal> TotalCredit
		{
			get { return _totalCredit; }
			set { SetProperty(ref _totalCredit, Names.TotalCredit, value); }
		}
		public virtual System.Nullable<decimal> FinalDebit
		{
			get { return _finalDebit; }
			set { SetProperty(ref _finalDebit, Names.FinalDebit, value); }
		}
		public virtual System.Nullable<decimal> FinalCredit
		{
			get { return _finalCredit; }
			set { SetProperty(ref _finalCredit, Names.FinalCredit, value); }
		}
		#endregion

		#region Names
		/// <summary>
		/// These are static properties that return literals rather than constants, so they cannot
		/// appear in attribute arguments or case labels. Each string equals its property's name.
		/// </summary>
		public class Names
		{
			public static string Id { get { return "Id"; } }
			public static string BookYear_Id { get { return "BookYear_Id"; } }
			public static string Initial { get { return "Initial"; } }
			public static string Total { get { return "Total"; } }
			public static string Final { get { return "Final"; } }
			public static string TotalDebit { get { return "TotalDebit"; } }
			public static string TotalCredit { get { return "TotalCredit"; } }
			public static string FinalDebit { get { return "FinalDebit"; } }
			public static string FinalCredit { get { return "FinalCredit"; } }
		}
		#endregion
	}
}
