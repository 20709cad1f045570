/*
 * Maps a database row to a Statement, or returns the base result when the row is null. Each column
 * is copied through DbConverter between BeginBinding and EndBinding. Period fields are plain
 * integers, amounts are decimals, and XML is kept as one string.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;


namespace Obdalin.CYTELIO.DAL.Global
{
	public class StatementDAO : BaseGlobalDAO<Statement>
	{

		#region IInternalReadDAO

		protected override Statement GetObject(DataRow row, ResultState state)
		{
			if (row == null)
				return base.GetObject(null, state);

			Statement statement = new Statement();
			statement.BeginBinding(state);
			statement.Id = DbConverter.ToGuid(row[Statement.Names.Id]);
			statement.Version = DbConverter.ToInt32(row[Statement.Names.Version]);
			statement.Modified = DbConverter.ToDateTimeNullable(row[Statement.Names.Modified]);
			statement.ModifiedBy = DbConverter.ToGuid(row[Statement.Names.ModifiedBy]);
			statement.Created = DbConverter.ToDateTimeNullable(row[Statement.Names.Created]);
			statement.CreatedBy = DbConverter.ToGuid(row[Statement.Names.CreatedBy]);
			statement.Licence_Id = DbConverter.ToGuid(row[Statement.Names.Licence_Id]);
			statement.Folder_Id = DbConverter.ToGuid(row[Statement.Names.Folder_Id]);
			// Type, Year, Month and Periodicity use the non-nullable ToInt32.
			statement.Type = DbConverter.ToInt32(row[Statement.Names.Type]);
			statement.Year = DbConverter.ToInt32(row[Statement.Names.Year]);
			statement.Month = DbConverter.ToInt32(row[Statement.Names.Month]);
			statement.Periodicity = DbConverter.ToInt32(row[Statement.Names.Periodicity]);
			statement.XML = DbConverter.ToString(row[Statement.Names.XML]);
			// VAT fields, amounts and the checksum are read with ToDecimal, and VATRedemption goes
			// through ToBool.
			statement.VATField71 = DbConverter.ToDecimal(row[Statement.Names.VATField71]);
			statement.VATField72 = DbConverter.ToDecimal(row[Statement.Names.VATField72]);
			statement.VATRedemption = DbConverter.ToBool(row[Statement.Names.VATRedemption]);
			statement.IntracomAmount = DbConverter.ToDecimal(row[Statement.Names.IntracomAmount]);
			statement.Card28150Checksum = DbConverter.ToDecimal(row[Statement.Names.Card28150Checksum]);
			statement.AnnualVATTurnover = DbConverter.ToDecimal(row[Statement.Names.AnnualVATTurnover]);
			statement.AnnualVATTax = DbConverter.ToDecimal(row[Statement.Names.AnnualVATTax]);
			// BatchOfStatements_Id is read as a Guid, like the other id columns.
			statement.BatchOfStatements_Id = DbConverter.ToGuid(row[Statement.Names.BatchOfStatements_Id]);
            // Binding closes only after the last column, so new assignments go above this call.
            statement.EndBinding();
			return statement;
		}

		#endregion

    }
}
