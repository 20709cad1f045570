/*
 * Turns one GlobalParamGroup DataRow into a GlobalParamGroup object. The base DAO supplies the
 * querying and saving, and this override only maps columns to properties.
 */
using System;
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
	/// <summary>
	/// The DAO Class for Mapping Table 'GlobalParamGroup'
	/// </summary>
	public class GlobalParamGroupDAO:BaseGlobalDAO<Obdalin.CYTELIO.OM.Global.GlobalParamGroup>
    {
        protected override Obdalin.CYTELIO.OM.Global.GlobalParamGroup GetObject(DataRow row, ResultState state)
        {
            // Null rows go to the base GetObject, which decides what a missing row yields.
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Global.GlobalParamGroup newObj = new Obdalin.CYTELIO.OM.Global.GlobalParamGroup();
            // The assignments sit between BeginBinding, called with the caller's ResultState, and
            // EndBinding. Modified and Created use the nullable conversion, while Version and the
            // Guid columns do not.
            newObj.BeginBinding(state);

            newObj.Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.GlobalParamGroup.Names.Id]);
            newObj.Version = DbConverter.ToInt32(row[Obdalin.CYTELIO.OM.Global.GlobalParamGroup.Names.Version]);
            newObj.Modified = DbConverter.ToDateTimeNullable(row[Obdalin.CYTELIO.OM.Global.GlobalParamGroup.Names.Modified]);
            newObj.ModifiedBy = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.GlobalParamGroup.Names.ModifiedBy]);
            newObj.Created = DbConverter.ToDateTimeNullable(row[Obdalin.CYTELIO.OM.Global.GlobalParamGroup.Names.Created]);
            newObj.CreatedBy = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.GlobalParamGroup.Names.CreatedBy]);
            newObj.Code = DbConverter.ToString(row[Obdalin.CYTELIO.OM.Global.GlobalParamGroup.Names.Code]);

            newObj.EndBinding();
            return newObj;
        }
    }
}
