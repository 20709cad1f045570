/*
 * A general ledger account variant that adds a TotalBalanceCurrent value kept out of the database.
 * It declares its own mappings to central account types and book years through join types. Its
 * Names class extends the base keys with balance and book year keys.
 */
using System.Collections.Generic;
namespace Obdalin.CYTELIO.OM.Accounting
{

    public class GLAccountBal : BaseGLAccount
    {
        /// <summary>
        /// DbIgnore keeps this value out of persistence, and CloneObject does not copy it.
        /// </summary>
        [DbIgnore]
        public virtual TotalBalance TotalBalanceCurrent { get; set; }

        internal override IList<MapItem> GetMappings()
        {
            //--------
            // Mapping the List object
            //--------

            List<MapItem> maps = new List<MapItem>();
            // Both links go through join types keyed by GLAccount_Id on this account's side,
            // mirroring the GLAccounts mapping in BookYear, and neither cascades.
            maps.Add(new MapItem("CentralAccountTypes", typeof(CentralAccountType), CentralAccountType.Names.Id, typeof(GLAccount_CentralAccountType), GLAccount_CentralAccountType.Names.CentralAccountType_Id, GLAccount_CentralAccountType.Names.GLAccount_Id, Cascade.None, true, true));
            maps.Add(new MapItem($"BookYears", typeof(BookYear), Period.Names.Id, typeof(GLAccount_BookYear), GLAccount_BookYear.Names.BookYear_Id, GLAccount_BookYear.Names.GLAccount_Id, Cascade.None, true, true));
            return maps;
        }
        /// <summary>
        /// Copies the id and scalar fields inherited from BaseGLAccount into a new GLAccountBal.
        /// TotalBalanceCurrent and the mapped lists are left out.
        /// </summary>
        public GLAccountBal CloneObject() => new GLAccountBal() { Id = Id, Version = Version, Modified=Modified, ModifiedBy=ModifiedBy, Created = Created , CreatedBy = CreatedBy, Folder_Id = Folder_Id, Title_Id=Title_Id, GLCategory_Id=GLCategory_Id, Vat_Id=Vat_Id, CentralAccountType_Id=CentralAccountType_Id, Currency_Id=Currency_Id, GLAccount_Id=GLAccount_Id, GLAccount2_Id=GLAccount2_Id, GLAccount3_Id=GLAccount3_Id, GLAccount4_Id=GLAccount4_Id, Name=Name, Code=Code, Type=Type, Side=Side, IsToMatch=IsToMatch, IsLocked=IsLocked, IsPrintSum=IsPrintSum, IsTitle=IsTitle, IsResultAccount=IsResultAccount, IsDisallowedExpense=IsDisallowedExpense, IsHidden=IsHidden, MemoType = this.MemoType, Memo=Memo, DeductibilityRate_Id=DeductibilityRate_Id};

        public new class Names : BaseGLAccount.Names
        {
            public static string BookYear_Id { get { return "BookYear_Id"; } }
            public static string FinalCredit { get { return "FinalCredit"; } }
            public static string FinalDebit { get { return "FinalDebit"; } }
            public static string TotalCredit { get { return "TotalCredit"; } }
            public static string TotalDebit { get { return "TotalDebit"; } }
            public static string Final { get { return "Final"; } }
            public static string Total { get { return "Final"; } }
            public static string Initial { get { return "Initial"; } }
        }
    }
}
