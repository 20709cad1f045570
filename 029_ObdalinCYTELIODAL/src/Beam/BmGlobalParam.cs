/*
 * Loads GlobalParam records by joining each one to its group, then filtering on the group's code
 * and on the parameter's Name.
 */
using System.Collections.Generic;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Beam
{
    internal class BmGlobalParam
    {
        internal static IList<GlobalParam> Load(string code, string version)
        {
            return new DAL.Global.GlobalParamDAO()
                .CreateCriteria()
                .CreateAlias(GlobalParamGroup.NAME, typeof(GlobalParamGroup), Obdalin.CYTELIO.OM.Global.GlobalParamGroup.Names.Id, Obdalin.CYTELIO.OM.Global.GlobalParam.Names.GlobalParamGroup_Id)
                .Add(Condition.Eq(Obdalin.CYTELIO.OM.Global.GlobalParamGroup.NAME + "." + Obdalin.CYTELIO.OM.Global.GlobalParamGroup.Names.Code, code))
                .Add(Condition.Eq(OM.Global.GlobalParam.Names.Name, version))
                .List<OM.Global.GlobalParam>();
        }
    }
}
