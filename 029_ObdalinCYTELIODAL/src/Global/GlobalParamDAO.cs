/*
 * Reads GlobalParam rows in two ways: one DataRow at a time through GetObject, or through a
 * criteria query in Get that joins each parameter to its GlobalParamGroup. Get builds the query
 * from CreateCriteria, the alias join and three conditions, then lists the matches. GetObject
 * turns each row into an object between BeginBinding and EndBinding.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    /// <summary>
    /// The DAO Class for Mapping Table 'GlobalParam'
    /// </summary>
    public class GlobalParamDAO : BaseGlobalDAO<Obdalin.CYTELIO.OM.Global.GlobalParam>
    {
        /// <summary>
        /// Returns parameters whose group has a Code equal to code, whose Name equals version, and
        /// whose ValueDecimal is greater than zero. For example, Get("A", "B") yields only
        /// parameters in group A named B that have a positive decimal value.
        /// </summary>
        public IList<Obdalin.CYTELIO.OM.Global.GlobalParam> Get(string code, string version)
        {
            // The alias "ParamGroup" links GlobalParamGroup.Id to GlobalParam.GlobalParamGroup_Id,
            // which is why the Code condition below is written with the "ParamGroup." prefix.
            // Renaming the alias means changing that prefix as well.
            return this.CreateCriteria()
                .CreateAlias("ParamGroup", typeof(GlobalParamGroup), GlobalParamGroup.Names.Id, GlobalParam.Names.GlobalParamGroup_Id)
                .Add(Condition.Eq("ParamGroup." + GlobalParamGroup.Names.Code, code))
                .Add(Condition.Eq(GlobalParam.Names.Name, version))
                .Add(Condition.Gt(GlobalParam.Names.ValueDecimal, 0))
                .List<Obdalin.CYTELIO.OM.Global.GlobalParam>();
        }
        protected override Obdalin.CYTELIO.OM.Global.GlobalParam GetObject(DataRow row, ResultState state)
        {
            // A null row is passed straight to the base implementation, so the base decides the
            // null case.
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Global.GlobalParam newObj = new Obdalin.CYTELIO.OM.Global.GlobalParam();
            newObj.BeginBinding(state);

            newObj.Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.GlobalParam.Names.Id]);
            newObj.Version = DbConverter.ToInt32(row[Obdalin.CYTELIO.OM.Global.GlobalParam.Names.Version]);
            newObj.Modified = DbConverter.ToDateTimeNullable(row[Obdalin.CYTELIO.OM.Global.GlobalParam.Names.Modified]);
            newObj.ModifiedBy = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.GlobalParam.Names.ModifiedBy]);
            newObj.Created = DbConverter.ToDateTimeNullable(row[Obdalin.CYTELIO.OM.Global.GlobalParam.Names.Created]);
            newObj.CreatedBy = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.GlobalParam.Names.CreatedBy]);
            newObj.GlobalParamGroup_Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.GlobalParam.Names.GlobalParamGroup_Id]);
            newObj.Key = DbConverter.ToString(row[Obdalin.CYTELIO.OM.Global.GlobalParam.Names.Key]);
            newObj.Name = DbConverter.ToString(row[Obdalin.CYTELIO.OM.Global.GlobalParam.Names.Name]);
            newObj.OrderNumber = DbConverter.ToInt32Nullable(row[Obdalin.CYTELIO.OM.Global.GlobalParam.Names.OrderNumber]);
            newObj.ValueString = DbConverter.ToString(row[Obdalin.CYTELIO.OM.Global.GlobalParam.Names.ValueString]);
            newObj.ValueDecimal = DbConverter.ToDecimalNullable(row[Obdalin.CYTELIO.OM.Global.GlobalParam.Names.ValueDecimal]);
            newObj.ValueInt64 = DbConverter.ToInt64Nullable(row[Obdalin.CYTELIO.OM.Global.GlobalParam.Names.ValueInt64]);
            newObj.ValueDateTime = DbConverter.ToDateTimeNullable(row[Obdalin.CYTELIO.OM.Global.GlobalParam.Names.ValueDateTime]);
            newObj.ValueLongString = DbConverter.ToString(row[Obdalin.CYTELIO.OM.Global.GlobalParam.Names.ValueLongString]);

            newObj.EndBinding();
            return newObj;
        }
    }
}
