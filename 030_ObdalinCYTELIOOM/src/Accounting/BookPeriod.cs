/*
 * A Period whose IType is set to "P" by both constructors, with a BookYear navigation bound lazily
 * from BookYear_Id and a CloneObject that copies every Period field into a new instance.
 */
namespace Obdalin.CYTELIO.OM.Accounting
{
    public class BookPeriod : Period
    {
        public const string ITypeDefault = "P";
        internal bool IsEnded { get; set; }

        public BookPeriod()	{ IType = ITypeDefault; }

        /// <summary>
        /// A call to new BookPeriod() resolves to the public parameterless constructor, not this
        /// one, because C# prefers a candidate that needs no default arguments. This one starts
        /// binding in the given state before setting IType.
        /// </summary>
        internal BookPeriod(ResultState state = ResultState.None) : base()
        {
            this.BeginBinding(state);
            IType = ITypeDefault;
        }

        #region OneToMany 

        private BookYear _bookYear;

        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "BookYear", ReferenceField = "BookYear_Id")]
        [MetaInfo(PropertyName = "BookYear", ColumnId = "BookYear_Id", PropertyType = "BookYear")]
        public BookYear BookYear { get { return Bind(ref _bookYear, BookYear_Id); } set { Set(ref _bookYear, value, p => this.BookYear_Id = p); } }

                #endregion
        /// <summary>
        /// IsEnded is not copied, so a clone always starts with it false.
        /// </summary>
        public BookPeriod CloneObject() => new BookPeriod() { Id = Id, Version = Version, Modified=Modified, ModifiedBy=ModifiedBy, Created = Created , CreatedBy = CreatedBy, Folder_Id = Folder_Id, BookYear_Id=BookYear_Id, IType=IType, Number=Number, Name=Name, Begin=Begin, End=End, IsClosed=IsClosed, IsSalesClosed=IsSalesClosed, IsPurchaseClosed=IsPurchaseClosed, IsCashbookClosed=IsCashbookClosed, IsMiscellaneousOperationClosed=IsMiscellaneousOperationClosed, IsCashbookCostAccountingClosed=IsCashbookCostAccountingClosed, IsMiscellaneousOperationCostAccountingClosed=IsMiscellaneousOperationCostAccountingClosed, IsPurchaseCostAccountingClosed=IsPurchaseCostAccountingClosed, IsSalesCostAccountingClosed=IsSalesCostAccountingClosed, IsCostAccountingClosed=IsCostAccountingClosed, Archived=Archived, RelatedMonth=RelatedMonth, RelatedYear=RelatedYear, IsVatDone=IsVatDone};

        public new class Names : Period.Names
        {
            public static string BookYear { get { return "BookYear"; } }
        }
    }
}
