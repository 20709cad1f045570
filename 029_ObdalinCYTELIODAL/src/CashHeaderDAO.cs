/*
 * Turns a DataRow into a CashHeader object for BaseDAO<CashHeader>. A null row goes to the base.
 * Otherwise a new object is bound with BeginBinding(state), filled column by column and closed
 * with EndBinding().
 */
using System.Data;
using Obdalin.CYTELIO.OM;
using System.Data.SqlClient;

namespace Obdalin.CYTELIO.DAL
{
    #region CashHeaderDAO

    public  class CashHeaderDAO:BaseDAO<CashHeader>
    {
        #region Get methods.
        protected override CashHeader GetObject(DataRow row,ResultState state)
        {
			if(row == null) return base.GetObject(null,state);

            CashHeader cashHeader = new CashHeader();
            cashHeader.BeginBinding(state);
			cashHeader.Id = DbConverter.ToGuid(row[CashHeader.Names.Id]);
			cashHeader.Version = DbConverter.ToInt32(row[CashHeader.Names.Version]);
			cashHeader.Modified = DbConverter.ToDateTimeNullable(row[CashHeader.Names.Modified]);
			cashHeader.ModifiedBy = DbConverter.ToGuid(row[CashHeader.Names.ModifiedBy]);
			cashHeader.Created = DbConverter.ToDateTimeNullable(row[CashHeader.Names.Created]);
			cashHeader.CreatedBy = DbConverter.ToGuid(row[CashHeader.Names.CreatedBy]);
			// DocNumber is read as Int64 and DocDate as a non-nullable DateTime, while Balance may
			// be null.
			cashHeader.DocNumber = DbConverter.ToInt64(row[CashHeader.Names.DocNumber]);
			cashHeader.DocDate = DbConverter.ToDateTime(row[CashHeader.Names.DocDate]);
			cashHeader.Balance = DbConverter.ToDecimalNullable(row[CashHeader.Names.Balance]);
			// MemoType is kept as a raw Int16 code here, as in CashDetailDAO.
			cashHeader.MemoType = DbConverter.ToInt16(row[CashHeader.Names.MemoType]);
			cashHeader.Memo = DbConverter.ToString(row[CashHeader.Names.Memo]);
			cashHeader.CashHeaderCategory_Id = DbConverter.ToGuid(row[CashHeader.Names.CashHeaderCategory_Id]);
			cashHeader.Currency_Id = DbConverter.ToGuid(row[CashHeader.Names.Currency_Id]);
            cashHeader.EndBinding();
            return cashHeader;
        }
        #endregion
    }

    #endregion
}
