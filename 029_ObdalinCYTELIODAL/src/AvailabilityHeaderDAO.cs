/*
 * Builds an AvailabilityHeader from a data row: an item id, a validity window split into dates and
 * times, and optional minimum and maximum counts, each read through DbConverter. A null row is
 * left to the base class.
 */
using System;
using Obdalin.CYTELIO.OM;
using System.Data;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// 可用性表头数据访问对象
    /// </summary>
    public class AvailabilityHeaderDAO : BaseDAO<AvailabilityHeader>
    {
        /// <summary>
        /// 获取实例
        /// </summary>
        /// <param name="row">数据记录行</param>
        /// <param name="state">结果状态,Original则关闭持久探测</param>
        /// <returns></returns>
        protected override AvailabilityHeader GetObject(DataRow row, ResultState state)
        {
            // For a null row no column is read, and the base GetObject result is returned.
            if (row == null)
                return base.GetObject(null, state);

            AvailabilityHeader o = new AvailabilityHeader();
            o.BeginBinding(state);

            o.Id = DbConverter.ToGuid(row[AvailabilityHeader.Names.Id]);
            o.Version = DbConverter.ToInt32(row[AvailabilityHeader.Names.Version]);
            o.Modified = DbConverter.ToDateTimeNullable(row[AvailabilityHeader.Names.Modified]);
            o.ModifiedBy = DbConverter.ToGuid(row[AvailabilityHeader.Names.ModifiedBy]);
            o.Created = DbConverter.ToDateTimeNullable(row[AvailabilityHeader.Names.Created]);
            o.CreatedBy = DbConverter.ToGuid(row[AvailabilityHeader.Names.CreatedBy]);
            o.Item_Id = DbConverter.ToGuid(row[AvailabilityHeader.Names.Item_Id]);
            // ValidFromDate and ValidToDate use the non-nullable ToDateTime, unlike Created and
            // Modified above, and the matching times are read separately as TimeSpan values.
            o.ValidFromDate = DbConverter.ToDateTime(row[AvailabilityHeader.Names.ValidFromDate]);
            o.ValidToDate = DbConverter.ToDateTime(row[AvailabilityHeader.Names.ValidToDate]);
            o.ValidFromTime = DbConverter.ToTimeSpan(row[AvailabilityHeader.Names.ValidFromTime]);
            o.ValidToTime = DbConverter.ToTimeSpan(row[AvailabilityHeader.Names.ValidToTime]);
            // MinCount and MaxCount are nullable Int32, so either bound can stay empty instead of
            // holding a number.
            o.MinCount = DbConverter.ToInt32Nullable(row[AvailabilityHeader.Names.MinCount]);
            o.MaxCount = DbConverter.ToInt32Nullable(row[AvailabilityHeader.Names.MaxCount]);

            o.EndBinding();

            return o;
        }
    }
}
