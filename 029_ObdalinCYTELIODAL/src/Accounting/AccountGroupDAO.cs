/*
 * Maps one DataRow to a new AccountGroup, forwarding a null row to the base DAO. Otherwise the
 * row's columns are converted by DbConverter and set between BeginBinding(state) and EndBinding.
 */
using System;
using System.Data;
using System.Linq;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
	public class AccountGroupDAO : BaseDAO<AccountGroup>
	{
		protected override AccountGroup GetObject(DataRow row, ResultState state)
		{
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			// Create a new instance
			AccountGroup data = new AccountGroup();

			// Start binding
			data.BeginBinding(state);

			// Read from DB
			data.Id = DbConverter.ToGuid(row[AccountGroup.Names.Id]);
			data.Version = DbConverter.ToInt32(row[AccountGroup.Names.Version]);
			data.Modified = DbConverter.ToDateTimeNullable(row[AccountGroup.Names.Modified]);
			data.ModifiedBy = DbConverter.ToGuid(row[AccountGroup.Names.ModifiedBy]);
			data.Created = DbConverter.ToDateTimeNullable(row[AccountGroup.Names.Created]);
			data.CreatedBy = DbConverter.ToGuid(row[AccountGroup.Names.CreatedBy]);
			data.Folder_Id = DbConverter.ToGuid(row[AccountGroup.Names.Folder_Id]);
			// The group links to a third-account group, an item-account group, a GL account and a
			// VAT record, all read as Guids with ToGuid.
			data.ThirdAccountGroup_Id = DbConverter.ToGuid(row[AccountGroup.Names.ThirdAccountGroup_Id]);
			data.ItemAccountGroup_Id = DbConverter.ToGuid(row[AccountGroup.Names.ItemAccountGroup_Id]);
			data.GLAccount_Id = DbConverter.ToGuid(row[AccountGroup.Names.GLAccount_Id]);
			data.Vat_Id = DbConverter.ToGuid(row[AccountGroup.Names.Vat_Id]);
			// Apart from the Modified and Created dates, TaxRate is the only column of this object
			// read with a nullable converter.
			data.TaxRate = DbConverter.ToDecimalNullable(row[AccountGroup.Names.TaxRate]);

			// End Binding
			data.EndBinding();

			return data;
		}
	}
}
