/*
 * Reads Period rows and hands each row to a more specific DAO, chosen by the value of its IType
 * column.
 */
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class PeriodDAO : PeriodGenericDAO<Period>
	{
        internal override Period GetInstance(DataRow row, ResultState state)
        {
            return GetObject(row, state);
        }

        /// <summary>
        /// The comparison is exact and case-sensitive. "Y" goes to BookYearDAO.GetBookYear and "P"
        /// goes to BookPeriodDAO.GetBookPeriod. Any other value, including a lowercase one, falls
        /// through to the base GetObject.
        /// </summary>
        protected override Period GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state);
            
            string type = DbConverter.ToString(row[Period.Names.IType]);
            if (type == "Y")
                return new BookYearDAO().GetBookYear(row, state);
            else if (type == "P")
                return new BookPeriodDAO().GetBookPeriod(row, state);

            return base.GetObject(row, state);
        }
		
		#region FillListMethods
		
		#endregion
	}
}
