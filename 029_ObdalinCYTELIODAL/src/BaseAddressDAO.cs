/*
 * Generic base for DAOs whose entities carry address data. GetBaseAddress copies the shared
 * BaseAddress columns from a row into an object it is given, while GetInstance and GetObject are
 * fallbacks that derived classes replace.
 */
using System;
using Obdalin.CYTELIO.OM;
using System.Data;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// 包含地址信息的实体对象数据访问对象
    /// </summary>
    public class BaseAddressDAO<T> : BaseDAO<T>
    {
        /// <summary>
        /// 获取值
        /// </summary>
        /// <param name="row"></param>
        /// <param name="baseAddress"></param>
        internal void GetBaseAddress<U>(DataRow row, U baseAddress) where U : BaseAddress
        {
            // A null row leaves baseAddress untouched and returns without error.
            if (row == null)
                return;

            // This method calls neither BeginBinding nor EndBinding; the caller that created the
            // object owns that span.
            baseAddress.Id = DbConverter.ToGuid(row[BaseAddress.Names.Id]);
            baseAddress.Version = DbConverter.ToInt32(row[BaseAddress.Names.Version]);
            baseAddress.Modified = DbConverter.ToDateTimeNullable(row[BaseAddress.Names.Modified]);
            baseAddress.ModifiedBy = DbConverter.ToGuid(row[BaseAddress.Names.ModifiedBy]);
            baseAddress.Created = DbConverter.ToDateTimeNullable(row[BaseAddress.Names.Created]);
            baseAddress.CreatedBy = DbConverter.ToGuid(row[BaseAddress.Names.CreatedBy]);
            baseAddress.Folder_Id = DbConverter.ToGuid(row[BaseAddress.Names.Folder_Id]);
            baseAddress.Country_Id = DbConverter.ToGuid(row[BaseAddress.Names.Country_Id]);
            baseAddress.Address1 = DbConverter.ToString(row[BaseAddress.Names.Address1]);
            baseAddress.Address2 = DbConverter.ToString(row[BaseAddress.Names.Address2]);
            baseAddress.Town = DbConverter.ToString(row[BaseAddress.Names.Town]);
            baseAddress.Zip = DbConverter.ToString(row[BaseAddress.Names.Zip]);
            baseAddress.Name = DbConverter.ToString(row[BaseAddress.Names.Name]);
            baseAddress.Number = DbConverter.ToString(row[BaseAddress.Names.Number]);
            baseAddress.Box = DbConverter.ToString(row[BaseAddress.Names.Box]);
            baseAddress.PhoneNo = DbConverter.ToString(row[BaseAddress.Names.PhoneNo]);
            baseAddress.FaxNo = DbConverter.ToString(row[BaseAddress.Names.FaxNo]);
            // MemoType is the only column first turned into text with Convert.ToString and then
            // parsed by DbConverter.ToEnum into the MemoType enum.
            baseAddress.MemoType = DbConverter.ToEnum<MemoType>(Convert.ToString(row[BaseAddress.Names.MemoType]));
            baseAddress.Memo = DbConverter.ToString(row[BaseAddress.Names.Memo]);
            baseAddress.Owner_Id = DbConverter.ToGuid(row[BaseAddress.Names.Owner_Id]);
        }

        /// <summary>
        /// Returns default(T), which is null when T is a reference type, unless a derived class
        /// overrides it.
        /// </summary>
        internal virtual T GetInstance(DataRow row, ResultState state)
        {
            return default(T);
        }

        protected override T GetObject(DataRow row, ResultState state)
        {
            // The row is never read: null is always passed to the base, so any row gives the
            // base's null-row result unless a derived class overrides this.
            return base.GetObject(null, state);
        }
    }
}
