/*
 * Maps one DataRow to a new PersonAllowanceAndExpense when BaseDAO calls the overridden GetObject.
 * A null row is delegated to the base class. Otherwise the object is bound with the caller's
 * ResultState, each column named in PersonAllowanceAndExpense.Names is converted through
 * DbConverter, and EndBinding closes the bracket before the object is returned.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
	public class PersonAllowanceAndExpenseDAO : BaseDAO<PersonAllowanceAndExpense>
	{
		protected override PersonAllowanceAndExpense GetObject(DataRow row, ResultState state)
		{
			if (row == null)
				return base.GetObject(null, state);

			PersonAllowanceAndExpense item = new PersonAllowanceAndExpense();
			item.BeginBinding(state);
			// The DataRow indexer throws ArgumentException if a named column is absent, so the
			// query behind this DAO must supply all columns read here.
			item.Id = DbConverter.ToGuid(row[PersonAllowanceAndExpense.Names.Id]);
			item.Version = DbConverter.ToInt32(row[PersonAllowanceAndExpense.Names.Version]);
			item.Modified = DbConverter.ToDateTimeNullable(row[PersonAllowanceAndExpense.Names.Modified]);
			item.ModifiedBy = DbConverter.ToGuid(row[PersonAllowanceAndExpense.Names.ModifiedBy]);
			item.Created = DbConverter.ToDateTimeNullable(row[PersonAllowanceAndExpense.Names.Created]);
			item.CreatedBy = DbConverter.ToGuid(row[PersonAllowanceAndExpense.Names.CreatedBy]);
			item.Person_Id = DbConverter.ToGuid(row[PersonAllowanceAndExpense.Names.Person_Id]);
			// Base and gross amounts each come from three separate decimal columns; none is
			// computed from another here.
			item.BaseAmount = DbConverter.ToDecimal(row[PersonAllowanceAndExpense.Names.BaseAmount]);
			item.BaseAmount2 = DbConverter.ToDecimal(row[PersonAllowanceAndExpense.Names.BaseAmount2]);
			item.BaseAmountCurrency = DbConverter.ToDecimal(row[PersonAllowanceAndExpense.Names.BaseAmountCurrency]);
			item.GrossAmount = DbConverter.ToDecimal(row[PersonAllowanceAndExpense.Names.GrossAmount]);
			item.GrossAmount2 = DbConverter.ToDecimal(row[PersonAllowanceAndExpense.Names.GrossAmount2]);
			item.GrossAmountCurrency = DbConverter.ToDecimal(row[PersonAllowanceAndExpense.Names.GrossAmountCurrency]);
			item.Currency_Id = DbConverter.ToGuid(row[PersonAllowanceAndExpense.Names.Currency_Id]);
			item.AllowanceAndExpense_Id = DbConverter.ToGuid(row[PersonAllowanceAndExpense.Names.AllowanceAndExpense_Id]);
			// ValidFrom and ValidTo are nullable dates, stored as read, with no check here that
			// one precedes the other.
			item.ValidFrom = DbConverter.ToDateTimeNullable(row[PersonAllowanceAndExpense.Names.ValidFrom]);
			item.ValidTo = DbConverter.ToDateTimeNullable(row[PersonAllowanceAndExpense.Names.ValidTo]);
			item.IsValid = DbConverter.ToBool(row[PersonAllowanceAndExpense.Names.IsValid]);
			item.IsClose = DbConverter.ToBool(row[PersonAllowanceAndExpense.Names.IsClose]);
			item.Index = DbConverter.ToInt32(row[PersonAllowanceAndExpense.Names.Index]);
			item.EndBinding();
			return item;
		}


	}
}
