/*
 * Builds an AvailabilityDetail from a data row, linking it by Guid columns to its
 * AvailabilityHeader and to a user and a person; a null row is left to the base class.
 */
using System;
using Obdalin.CYTELIO.OM;
using System.Data;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// 可用性细节数据访问对象
    /// </summary>
    public class AvailabilityDetailDAO : BaseDAO<AvailabilityDetail>
    {
        /// <summary>
        /// 获取实例
        /// </summary>
        /// <param name="row">数据记录行</param>
        /// <param name="state">结果状态,Original则关闭持久探测</param>
        /// <returns></returns>
        protected override AvailabilityDetail GetObject(DataRow row, ResultState state)
        {
            // For a null row nothing is read, and the base GetObject result is returned.
            if (row == null)
                return base.GetObject(null, state);

            AvailabilityDetail o = new AvailabilityDetail();
            o.BeginBinding(state);

            // Each column is fetched by name, so a row that lacks any of these columns makes the
            // DataRow indexer throw ArgumentException.
            o.Id = DbConverter.ToGuid(row[AvailabilityDetail.Names.Id]);
            o.Version = DbConverter.ToInt32(row[AvailabilityDetail.Names.Version]);
            o.Modified = DbConverter.ToDateTimeNullable(row[AvailabilityDetail.Names.Modified]);
            o.ModifiedBy = DbConverter.ToGuid(row[AvailabilityDetail.Names.ModifiedBy]);
            o.Created = DbConverter.ToDateTimeNullable(row[AvailabilityDetail.Names.Created]);
            o.CreatedBy = DbConverter.ToGuid(row[AvailabilityDetail.Names.CreatedBy]);
            o.AvailabilityHeader_Id = DbConverter.ToGuid(row[AvailabilityDetail.Names.AvailabilityHeader_Id]);
            o.User_Id = DbConverter.ToGuid(row[AvailabilityDetail.Names.User_Id]);
            o.Person_Id = DbConverter.ToGuid(row[AvailabilityDetail.Names.Person_Id]);

            // EndBinding pairs with the BeginBinding call above and runs after the last
            // assignment.
            o.EndBinding();

            return o;
        }
    }
}
