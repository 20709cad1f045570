/*
 * Maps a data row to a DeliveryThird for BaseDAO, giving a null row to the base class and
 * otherwise filling a new object inside a binding scope opened with the caller's ResultState.
 */
namespace Obdalin.CYTELIO.DAL.Logistics
{
	using System;
	using Obdalin.CYTELIO.OM;

	using Obdalin.CYTELIO.OM.Logistics;

	
	
	public class DeliveryThirdDAO : BaseDAO<DeliveryThird>
	{
		protected override DeliveryThird GetObject(System.Data.DataRow row, ResultState state)
		{
			if (row == null)
			{
				return base.GetObject(null, state);
			}

			DeliveryThird t = new DeliveryThird();
			t.BeginBinding(state);

			t.Id = DbConverter.ToGuid(row[DeliveryThird.Names.Id]);
			t.Version = DbConverter.ToInt32(row[DeliveryThird.Names.Version]);
			t.Modified = DbConverter.ToDateTimeNullable(row[DeliveryThird.Names.Modified]);
			t.ModifiedBy = DbConverter.ToGuid(row[DeliveryThird.Names.ModifiedBy]);
			t.Created = DbConverter.ToDateTimeNullable(row[DeliveryThird.Names.Created]);
			t.CreatedBy = DbConverter.ToGuid(row[DeliveryThird.Names.CreatedBy]);
			t.Folder_Id = DbConverter.ToGuid(row[DeliveryThird.Names.Folder_Id]);
			// Third_Id is read with ToGuid like the other identifiers and is the only reference
			// here besides Folder_Id.
			t.Third_Id = DbConverter.ToGuid(row[DeliveryThird.Names.Third_Id]);
			t.Code = DbConverter.ToString(row[DeliveryThird.Names.Code]);
			t.EndBinding();
			return t;
		}
	}
}
