/*
 * Maps a data row into an Assignee. It reads a task reference, an index, a ToEntity number, a name
 * and seven target ids (user, contact, customer, supplier, person, agent, prospect), each
 * converted by DbConverter; a null row goes to the base class.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// 指定人员数据访问对象
    /// </summary>
    public class AssigneeDAO : BaseDAO<Assignee>
    {
        /// <summary>
        /// 获取实例
        /// </summary>
        /// <param name="row">数据记录行</param>
        /// <param name="state">结果状态,Original则关闭持久探测</param>
        /// <returns></returns>
        protected override Assignee GetObject(DataRow row, ResultState state)
        {
            // For a null row no column is read, and the base GetObject supplies the result.
            if (row == null)
                return base.GetObject(null, state);

            Assignee o = new Assignee();
            // The state is passed to BeginBinding before any property is set, and EndBinding
            // closes the span after the last one.
            o.BeginBinding(state);

            o.Id = DbConverter.ToGuid(row[Assignee.Names.Id]);
            o.Version = DbConverter.ToInt32(row[Assignee.Names.Version]);
            o.Modified = DbConverter.ToDateTimeNullable(row[Assignee.Names.Modified]);
            o.ModifiedBy = DbConverter.ToGuid(row[Assignee.Names.ModifiedBy]);
            o.Created = DbConverter.ToDateTimeNullable(row[Assignee.Names.Created]);
            o.CreatedBy = DbConverter.ToGuid(row[Assignee.Names.CreatedBy]);
            o.Task_Id = DbConverter.ToGuid(row[Assignee.Names.Task_Id]);
            o.Index = DbConverter.ToInt32(row[Assignee.Names.Index]);
            // ToEntity is read as Int32 beside the seven To*_Id Guid columns; all of them are
            // copied from the row without checking ToEntity.
            o.ToEntity = DbConverter.ToInt32(row[Assignee.Names.ToEntity]);
            o.Name = DbConverter.ToString(row[Assignee.Names.Name]);
            o.ToUser_Id = DbConverter.ToGuid(row[Assignee.Names.ToUser_Id]);
            o.ToContact_Id = DbConverter.ToGuid(row[Assignee.Names.ToContact_Id]);
            o.ToCustomer_Id = DbConverter.ToGuid(row[Assignee.Names.ToCustomer_Id]);
            o.ToSupplier_Id = DbConverter.ToGuid(row[Assignee.Names.ToSupplier_Id]);
            o.ToPerson_Id = DbConverter.ToGuid(row[Assignee.Names.ToPerson_Id]);
            o.ToAgent_Id = DbConverter.ToGuid(row[Assignee.Names.ToAgent_Id]);
            o.ToProspect_Id = DbConverter.ToGuid(row[Assignee.Names.ToProspect_Id]);

            o.EndBinding();

            return o;
        }
    }
}
