using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	///<summary>Class that handles the database interaction related to SupplierBals.</summary>
	public class SupplierBalDAO : BaseSupplierDAO<SupplierBal>
	{
		/// <summary>
		/// Creates filters to be applied on search of entities
		/// </summary>
		protected override IList<Condition> GetDefaultFilter()
		{
			// Rows for the current book year and rows with no book year both pass, so balances
			// that are not tied to a year show up in every year.
			return new List<Condition>{
				Condition.Or(Condition.Eq(SupplierBal.Names.BookYear_Id, DALEngine.CurrentContext.BookYearId), Condition.IsNull(SupplierBal.Names.BookYear_Id))
			};
		}

		/// <summary>
		/// get instance
		/// </summary>
		internal override SupplierBal GetInstance(System.Data.DataRow row, ResultState state)
		{
			// The base supplier DAO builds instances through this override, so it gives the same
			// result as GetObject.
			return GetObject(row, state);
		}

        /// <summary>Creates an object with the properties defined in a data row.</summary>
        /// <param name="row">Source data row.</param>
		/// <param name="state">State of the object to be created.</param>
        /// <returns>The created object, or null if row is null.</returns>
        protected override SupplierBal GetObject(System.Data.DataRow row, ResultState state)
        {
            if (row == null) { return base.GetObject(null, state); }
            
            SupplierBal databaseObject = new SupplierBal();

            databaseObject.BeginBinding(state);
			// Copies the shared supplier columns inside the binding window; this must stay before
			// EndBinding so the fields count as loaded.
			GetBaseSupplier(row, databaseObject);
            databaseObject.EndBinding();

            return databaseObject;
        }

		/// <summary>
		/// Get supplier balance
		/// </summary>
		internal SupplierBal GetSupplierBal(System.Data.DataRow row, ResultState state)
		{
			// Entry point for internal callers; it goes through the same null handling as
			// GetObject.
			return GetObject(row, state);
		}
	}
}
