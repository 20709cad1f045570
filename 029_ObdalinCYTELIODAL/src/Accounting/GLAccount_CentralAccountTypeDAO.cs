/*
 * Reads one row into a GLAccount_CentralAccountType object that links a GLAccount_Id to a
 * CentralAccountType_Id. It carries Version and an IsCustomized flag but no Modified or Created
 * audit columns, and a null row goes to the base class.
 */
using System;
using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.DAL.Accounting
{
    public class GLAccount_CentralAccountTypeDAO : BaseDAO<GLAccount_CentralAccountType>
    {
        protected override GLAccount_CentralAccountType GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            GLAccount_CentralAccountType item = new GLAccount_CentralAccountType();
            item.BeginBinding(state);
            item.Id = DbConverter.ToGuid(row[GLAccount_CentralAccountType.Names.Id]);
            item.Version = DbConverter.ToInt32(row[GLAccount_CentralAccountType.Names.Version]);
            item.GLAccount_Id = DbConverter.ToGuid(row[GLAccount_CentralAccountType.Names.GLAccount_Id]);
            item.CentralAccountType_Id = DbConverter.ToGuid(row[GLAccount_CentralAccountType.Names.CentralAccountType_Id]);
            // The flag goes through ToBool rather than a nullable converter, just as Version goes
            // through ToInt32 above.
            item.IsCustomized = DbConverter.ToBool(row[GLAccount_CentralAccountType.Names.IsCustomized]);
            item.EndBinding();
            return item;
        }      
    }
}
