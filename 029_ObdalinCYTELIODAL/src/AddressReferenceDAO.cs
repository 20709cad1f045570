/*
 * Maps one data row into an AddressReference. A null row is handed to the base class; otherwise
 * each column is converted by DbConverter into the matching property between BeginBinding and
 * EndBinding.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// 地址参考数据访问对象
    /// </summary>
    public class AddressReferenceDAO : BaseDAO<AddressReference>
    {
        /// <summary>
        /// 获取实例
        /// </summary>
        /// <param name="row">数据记录行</param>
        /// <param name="state">结果状态,Original则关闭持久探测</param>
        /// <returns></returns>
        protected override AddressReference GetObject(DataRow row, ResultState state)
        {
            // For a null row no column is read, and the base GetObject supplies the result.
            if (row == null)
                return base.GetObject(null, state);

            var o = new AddressReference();
            o.BeginBinding(state);

            // Columns are looked up by name, so the row must carry every column read below, or the
            // DataRow indexer throws ArgumentException.
            o.Id = DbConverter.ToGuid(row[AddressReference.Names.Id]);
            o.Version = DbConverter.ToInt32(row[AddressReference.Names.Version]);
            // Created and Modified use the nullable date converter, while the id and user columns
            // go through ToGuid.
            o.Created = DbConverter.ToDateTimeNullable(row[AddressReference.Names.Created]);
            o.CreatedBy = DbConverter.ToGuid(row[AddressReference.Names.CreatedBy]);
            o.Modified = DbConverter.ToDateTimeNullable(row[AddressReference.Names.Modified]);
            o.ModifiedBy = DbConverter.ToGuid(row[AddressReference.Names.ModifiedBy]);
            o.Address_Id = DbConverter.ToGuid(row[AddressReference.Names.Address_Id]);
            o.CrmAddress_Id = DbConverter.ToGuid(row[AddressReference.Names.CrmAddress_Id]);
            o.Account_Id = DbConverter.ToGuid(row[AddressReference.Names.Account_Id]);
            o.IsFromWb = DbConverter.ToBool(row[AddressReference.Names.IsFromWb]);

            o.EndBinding();

            return o;
        }
    }
}
