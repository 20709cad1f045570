/*
 * Turns one data row into an AllowanceAndExpense by converting each column with DbConverter into
 * the matching property; a null row is left to the base class.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// 费用数据访问对象
    /// </summary>
    public class AllowanceAndExpenseDAO : BaseDAO<AllowanceAndExpense>
    {
        /// <summary>
        /// 获取实例
        /// </summary>
        /// <param name="row">数据记录行</param>
        /// <param name="state">结果状态,Original则关闭持久探测</param>
        /// <returns></returns>
        protected override AllowanceAndExpense GetObject(DataRow row, ResultState state)
        {
            // For a null row no column is read, and the base GetObject decides the result.
            if (row == null)
                return base.GetObject(null, state);

            AllowanceAndExpense o = new AllowanceAndExpense();
            // Every column assignment sits between BeginBinding(state) and EndBinding(), so a new
            // column belongs in that span.
            o.BeginBinding(state);

            o.Id = DbConverter.ToGuid(row[AllowanceAndExpense.Names.Id]);
            o.Version = DbConverter.ToInt32(row[AllowanceAndExpense.Names.Version]);
            // Only Modified and Created are read as nullable dates; all id columns go through
            // ToGuid.
            o.Modified = DbConverter.ToDateTimeNullable(row[AllowanceAndExpense.Names.Modified]);
            o.ModifiedBy = DbConverter.ToGuid(row[AllowanceAndExpense.Names.ModifiedBy]);
            o.Created = DbConverter.ToDateTimeNullable(row[AllowanceAndExpense.Names.Created]);
            o.CreatedBy = DbConverter.ToGuid(row[AllowanceAndExpense.Names.CreatedBy]);
            o.Code = DbConverter.ToString(row[AllowanceAndExpense.Names.Code]);
            o.Name = DbConverter.ToString(row[AllowanceAndExpense.Names.Name]);
            o.Type = DbConverter.ToInt32(row[AllowanceAndExpense.Names.Type]);
            o.IsExpense = DbConverter.ToBool(row[AllowanceAndExpense.Names.IsExpense]);
            o.Currency_Id = DbConverter.ToGuid(row[AllowanceAndExpense.Names.Currency_Id]);
            // Amount, Amount2, AmountCurrency and Percent all use ToDecimal, while Type is read as
            // Int32 and MemoType below as Int16.
            o.Amount = DbConverter.ToDecimal(row[AllowanceAndExpense.Names.Amount]);
            o.Amount2 = DbConverter.ToDecimal(row[AllowanceAndExpense.Names.Amount2]);
            o.AmountCurrency = DbConverter.ToDecimal(row[AllowanceAndExpense.Names.AmountCurrency]);
            o.Percent = DbConverter.ToDecimal(row[AllowanceAndExpense.Names.Percent]);
            o.Memo = DbConverter.ToString(row[AllowanceAndExpense.Names.Memo]);
            o.MemoType = DbConverter.ToInt16(row[AllowanceAndExpense.Names.MemoType]);
            o.IsOpen = DbConverter.ToBool(row[AllowanceAndExpense.Names.IsOpen]);

            // EndBinding is the last step before returning, after every column has been assigned.
            o.EndBinding();

            return o;
        }
    }
}
