/*
 * Reads a CentralAccountType out of one DataRow when BaseDAO<CentralAccountType> calls GetObject.
 * A null row is returned through the base method with the ResultState. A real row produces a new
 * object whose audit columns, code, name, two enum settings and difference-payment options are all
 * assigned inside the BeginBinding(state)/EndBinding() bracket.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class CentralAccountTypeDAO : BaseDAO<CentralAccountType>
    {
        protected override CentralAccountType GetObject(DataRow row, ResultState state)
        {
            if (row == null)
                return base.GetObject(null, state); //for the error state
            CentralAccountType value = new CentralAccountType();
            value.BeginBinding(state);
            value.Id = DbConverter.ToGuid(row[CentralAccountType.Names.Id]);
            value.Version = DbConverter.ToInt32(row[CentralAccountType.Names.Version]);
            value.Modified = DbConverter.ToDateTimeNullable(row[CentralAccountType.Names.Modified]);
            value.ModifiedBy = DbConverter.ToGuid(row[CentralAccountType.Names.ModifiedBy]);
            value.Created = DbConverter.ToDateTimeNullable(row[CentralAccountType.Names.Created]);
            value.CreatedBy = DbConverter.ToGuid(row[CentralAccountType.Names.CreatedBy]);
            value.Folder_Id = DbConverter.ToGuid(row[CentralAccountType.Names.Folder_Id]);
            value.Code = DbConverter.ToString(row[CentralAccountType.Names.Code]);
            value.Name = DbConverter.ToString(row[CentralAccountType.Names.Name]);
            // Class and DirectBooking both go through Convert.ToString before ToEnum, so each enum
            // is parsed from the column's text form.
            value.Class = DbConverter.ToEnum<CAClass>(Convert.ToString(row[CentralAccountType.Names.Class]));
            // SubType stays a nullable integer, while DifPaymentOrder below uses the plain ToInt32
            // converter.
            value.SubType = DbConverter.ToInt32Nullable(row[CentralAccountType.Names.SubType]);
            value.DirectBooking = DbConverter.ToEnum<CADirectBooking>(Convert.ToString(row[CentralAccountType.Names.DirectBooking]));
            value.DifPaymentOrder = DbConverter.ToInt32(row[CentralAccountType.Names.DifPaymentOrder]);
            value.SplitDifPaymentOnThird = DbConverter.ToBool(row[CentralAccountType.Names.SplitDifPaymentOnThird]);
            value.IsDifPaymentPositive = DbConverter.ToBool(row[CentralAccountType.Names.IsDifPaymentPositive]);
            value.EndBinding();
            return value;
        }
    }
}
