/*
 * Turns one database row into a GLAccount_DisallowedExpense object by overriding GetObject from
 * the generic base data-access class. A null row is passed to the base implementation. Otherwise
 * the method creates the object and opens a binding with the given ResultState. It then copies
 * each column, looked up by its name in GLAccount_DisallowedExpense.Names, and closes the binding
 * before returning the object.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class GLAccount_DisallowedExpenseDAO : BaseDAO<GLAccount_DisallowedExpense>
    {
        protected override GLAccount_DisallowedExpense GetObject(DataRow row, ResultState state)
        {
            // A null row is not mapped here; the base class decides what to return for it, given
            // the same state.
            if (row == null)
                return base.GetObject(null, state);
            GLAccount_DisallowedExpense o = new GLAccount_DisallowedExpense();

			o.BeginBinding(state);
			o.Id = DbConverter.ToGuid(row[GLAccount_DisallowedExpense.Names.Id]);
			o.Version = DbConverter.ToInt32(row[GLAccount_DisallowedExpense.Names.Version]);
			o.Modified = DbConverter.ToDateTimeNullable(row[GLAccount_DisallowedExpense.Names.Modified]);
			o.ModifiedBy = DbConverter.ToGuid(row[GLAccount_DisallowedExpense.Names.ModifiedBy]);
			o.Created = DbConverter.ToDateTimeNullable(row[GLAccount_DisallowedExpense.Names.Created]);
			o.CreatedBy = DbConverter.ToGuid(row[GLAccount_DisallowedExpense.Names.CreatedBy]);
			o.Folder_Id = DbConverter.ToGuid(row[GLAccount_DisallowedExpense.Names.Folder_Id]);
			o.GLAccount_Id = DbConverter.ToGuid(row[GLAccount_DisallowedExpense.Names.GLAccount_Id]);
			o.DisallowedExpense_Id = DbConverter.ToGuid(row[GLAccount_DisallowedExpense.Names.DisallowedExpense_Id]);
			// ValidFrom uses the non-nullable DateTime conversion, while ValidTo and Rate use the
			// nullable conversions, so only the end of the validity period and the rate are read
			// into nullable properties.
			o.ValidFrom = DbConverter.ToDateTime(row[GLAccount_DisallowedExpense.Names.ValidFrom]);
			o.ValidTo = DbConverter.ToDateTimeNullable(row[GLAccount_DisallowedExpense.Names.ValidTo]);
			o.Rate = DbConverter.ToDecimalNullable(row[GLAccount_DisallowedExpense.Names.Rate]);
            o.EndBinding();
            return o;
        }
	}
}
