/*
 * Turns one DataRow into an OM.Third_Address for BaseDAO, reading each column by the name in
 * OM.Third_Address.Names and converting it through DbConverter.
 */
using System;
using System.Data;

namespace Obdalin.CYTELIO.DAL
{
	public class Third_AddressDAO : BaseDAO<OM.Third_Address>
	{
		protected override OM.Third_Address GetObject(DataRow row, OM.ResultState state)
		{
			// A null row goes to the base GetObject with the same state instead of yielding a
			// blank entity.
			if (row == null) return base.GetObject(null, state);

			OM.Third_Address result = new OM.Third_Address();
			// All assignments sit between BeginBinding and EndBinding; new columns belong inside
			// that bracket so they bind like the rest.
			result.BeginBinding(state);
			// Each named column must exist in the row, since indexing a DataRow by an unknown
			// column name throws.
			result.Id = DbConverter.ToGuid(row[OM.Third_Address.Names.Id]);
			result.Version = DbConverter.ToInt32(row[OM.Third_Address.Names.Version]);
			result.Modified = DbConverter.ToDateTimeNullable(row[OM.Third_Address.Names.Modified]);
			result.ModifiedBy = DbConverter.ToGuid(row[OM.Third_Address.Names.ModifiedBy]);
			result.Created = DbConverter.ToDateTimeNullable(row[OM.Third_Address.Names.Created]);
			result.CreatedBy = DbConverter.ToGuid(row[OM.Third_Address.Names.CreatedBy]);
			result.Folder_Id = DbConverter.ToGuid(row[OM.Third_Address.Names.Folder_Id]);
			result.Third_Id = DbConverter.ToGuid(row[OM.Third_Address.Names.Third_Id]);
			result.Address_Id = DbConverter.ToGuid(row[OM.Third_Address.Names.Address_Id]);
			result.IsDelivering = DbConverter.ToBool(row[OM.Third_Address.Names.IsDelivering]);
			result.IsDeliveringDefault = DbConverter.ToBool(row[OM.Third_Address.Names.IsDeliveringDefault]);
			result.IsPosting = DbConverter.ToBool(row[OM.Third_Address.Names.IsPosting]);
			result.IsPostingDefault = DbConverter.ToBool(row[OM.Third_Address.Names.IsPostingDefault]);
			result.IsInvoicing = DbConverter.ToBool(row[OM.Third_Address.Names.IsInvoicing]);
			result.IsInvoicingDefault = DbConverter.ToBool(row[OM.Third_Address.Names.IsInvoicingDefault]);
			result.Index = DbConverter.ToInt32(row[OM.Third_Address.Names.Index]);
			result.EndBinding();
			return result;
		}
	}
}
