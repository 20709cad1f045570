/*
 * A Period with IType "Y" that owns its book periods and journals through BookYear_Id. It is
 * linked to general ledger accounts through the GLAccount_BookYear join type. GetMappings declares
 * these relations for persistence, and the list properties bind them lazily from Id. Periods are
 * ordered by Number both in the mapping and in the BookPeriods getter.
 */
using System;
using System.Collections.Generic;


namespace Obdalin.CYTELIO.OM.Accounting
{
    public class BookYear : Period, IHasEvent
	{
		public const string ITypeDefault = "Y";
		private IList<GLAccount> _gLAccounts;

		#region OneToMany 

		private IList<BookPeriod> _bookPeriods;
		private IList<Journal> _journals;

		#endregion
		#region ManyToMany 

		/// <summary>
		/// Binds the accounts through the GLAccount_BookYear join type, passing its GLAccount_Id
		/// and BookYear_Id columns together with this year's Id.
		/// </summary>
		public virtual IList<GLAccount> GLAccounts { get { return BindList<GLAccount>(ref _gLAccounts, typeof(GLAccount_BookYear), GLAccount_BookYear.Names.GLAccount_Id, GLAccount_BookYear.Names.BookYear_Id, Id); } set { SetList(ref _gLAccounts, value); } }

		#endregion

		internal override IList<MapItem> GetMappings()
		{
			List<MapItem> mappings = new List<MapItem>();

			// Periods cascade with AllDeleteOrphan, so a period taken out of BookPeriods is
			// treated as an orphan to delete. They are ordered by Number, matching the order
			// column passed to the BookPeriods getter.
			mappings.Add(new MapItem("BookPeriods", typeof(BookPeriod), Names.BookYear_Id, Cascade.AllDeleteOrphan, true, true) { OrderColumn = Period.Names.Number });
			// Cascade.None means operations on a year do not cascade to the linked accounts.
			mappings.Add(new MapItem("GLAccounts", typeof(GLAccount), BaseGLAccount.Names.Id, typeof(GLAccount_BookYear), GLAccount_BookYear.Names.GLAccount_Id, GLAccount_BookYear.Names.BookYear_Id, Cascade.None, true, true));
			return mappings;
		}

		public BookYear() { IType = ITypeDefault; }

		/// <summary>
		/// Starts binding in the given state before IType is set. A plain new BookYear() still uses
		/// the public constructor.
		/// </summary>
		internal BookYear(ResultState state = ResultState.None)
		{
			this.BeginBinding(state);
			IType = ITypeDefault;
		}


		[DbIgnore]
		[MetaInfo(PropertyName = "BookPeriods", IsList = true, PropertyType = "BookPeriod", ReferenceColumn = "BookYear_Id", ColumnId = "Id")]
		public virtual IList<BookPeriod> BookPeriods { get { return BindList(ref _bookPeriods, Names.BookYear_Id, Id, true, Names.Number); } set { SetList(ref _bookPeriods, value); } }

		[DbIgnore]
		[MetaInfo(PropertyName = "Journals", IsList = true, PropertyType = "Journal", ReferenceColumn = "BookYear_Id", ColumnId = "Id")]
		public virtual IList<Journal> Journals { get { return BindList(ref _journals, Journal.Names.BookYear_Id, Id, true); } set { SetList(ref _journals, value); } }

		/// <summary>
		/// Copies every Period field, BookYear_Id included, into a new instance. The bound period,
		/// journal and account lists are not copied.
		/// </summary>
		public BookYear CloneObject() => new BookYear() { Id = Id, Version = Version, Modified=Modified, ModifiedBy=ModifiedBy, Created = Created , CreatedBy = CreatedBy, Folder_Id = Folder_Id, BookYear_Id=BookYear_Id, IType=IType, Number=Number, Name=Name, Begin=Begin, End=End, IsClosed=IsClosed, IsSalesClosed=IsSalesClosed, IsPurchaseClosed=IsPurchaseClosed, IsCashbookClosed=IsCashbookClosed, IsMiscellaneousOperationClosed=IsMiscellaneousOperationClosed, IsCashbookCostAccountingClosed=IsCashbookCostAccountingClosed, IsMiscellaneousOperationCostAccountingClosed=IsMiscellaneousOperationCostAccountingClosed, IsPurchaseCostAccountingClosed=IsPurchaseCostAccountingClosed, IsSalesCostAccountingClosed=IsSalesCostAccountingClosed, IsCostAccountingClosed=IsCostAccountingClosed, Archived=Archived, RelatedMonth=RelatedMonth, RelatedYear=RelatedYear, IsVatDone=IsVatDone};

        public new class Names : Period.Names
		{
			public static string BookPeriods { get { return "BookPeriods"; } }
			public static string Journals { get { return "Journals"; } }
		}
	}
}
