/*
 * Reads one data row into a DeliveryTerm for BaseDAO. A null row falls back to the base class. Any
 * other row is mapped field by field, all text except the audit, version and folder columns,
 * inside a BeginBinding/EndBinding pair.
 */
namespace Obdalin.CYTELIO.DAL.Logistics
{
	using System;
	using Obdalin.CYTELIO.OM;

	using Obdalin.CYTELIO.OM.Logistics;

	
	
	public class DeliveryTermDAO : BaseDAO<DeliveryTerm>
	{
		protected override DeliveryTerm GetObject(System.Data.DataRow row, ResultState state)
		{
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			DeliveryTerm t = new DeliveryTerm();
			t.BeginBinding(state);

			t.Id = DbConverter.ToGuid(row[DeliveryTerm.Names.Id]);
			t.Version = DbConverter.ToInt32(row[DeliveryTerm.Names.Version]);
			t.Modified = DbConverter.ToDateTimeNullable(row[DeliveryTerm.Names.Modified]);
			t.ModifiedBy = DbConverter.ToGuid(row[DeliveryTerm.Names.ModifiedBy]);
			t.Created = DbConverter.ToDateTimeNullable(row[DeliveryTerm.Names.Created]);
			t.CreatedBy = DbConverter.ToGuid(row[DeliveryTerm.Names.CreatedBy]);
			t.Folder_Id = DbConverter.ToGuid(row[DeliveryTerm.Names.Folder_Id]);
			t.Code = DbConverter.ToString(row[DeliveryTerm.Names.Code]);
			t.Name = DbConverter.ToString(row[DeliveryTerm.Names.Name]);
			// Incoterm and InvoicedItem are copied as text with ToString, like Code and Name, and
			// this method does not check their values.
			t.Incoterm = DbConverter.ToString(row[DeliveryTerm.Names.Incoterm]);
			t.InvoicedItem = DbConverter.ToString(row[DeliveryTerm.Names.InvoicedItem]);
			t.EndBinding();
			return t;
		}
	}
}
