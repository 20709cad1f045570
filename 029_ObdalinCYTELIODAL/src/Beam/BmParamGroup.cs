/*
 * Stores partial asset disposals as parameters. Each disposal becomes a Param in a ParamGroup
 * whose code is "Asset.PartialDisposal." followed by the asset code. CountAllParam and Get read
 * that group. SaveAssetDisposalPercent uses both to number the new entry and to find or create the
 * group before saving.
 */
using System;
using System.Linq;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL.Beam
{
    internal class BmParamGroup
    {
        internal static int CountAllParam(string paramGroupCode) 
        {
            // Joins each group to its Param rows and counts them, giving the number of params in
            // groups with that code.
            return (new ParamGroupDAO()).CreateCriteria()
                .CreateAlias("p", typeof(OM.Param), OM.Param.Names.ParamGroup_Id, ParamGroup.Names.Id)
                .Add(Condition.Eq(ParamGroup.Names.Code, paramGroupCode))
                .SetProjection(Projections.RowCount()).UniqueResult<int>();
        }
        internal static ParamGroup Get(string paramGroupCode)
        {
            return (new ParamGroupDAO()).CreateCriteria()
                .Add(Condition.Eq(ParamGroup.Names.Code, paramGroupCode))
                .SetFirstResult(0)
                .SetMaxResults(1)
                .UniqueResult<ParamGroup>();
        }

        internal static void SaveAssetDisposalPercent(OM.Accounting.Asset asset, decimal disposalPercent, DateTime disposalDate)
        {
            // A null asset or a zero percentage saves nothing.
            if (asset == null || disposalPercent == 0)
            {
                return;
            }

            ParamGroupDAO processor = new ParamGroupDAO();
            string groupCode = "Asset.PartialDisposal." + asset.Code;
            // The next number is the count plus one. For example, an asset with code A7 and two
            // stored disposals gets the key A7_3.
            int paramIndex = CountAllParam(groupCode) + 1 ;

            Param param = new Param();
            param.Key = asset.Code + "_" + paramIndex;
            // Casting the decimal to long drops the fraction, so 12.75 is stored as 12.
            param.ValueInt64 = ((long)disposalPercent);
            param.ValueDateTime = (disposalDate);


            ParamGroup paramGroup = Get(groupCode);
            // A missing group is created and committed before the param is attached to it.
            if (paramGroup == null)
            {
                paramGroup = new ParamGroup();
                paramGroup.Code = groupCode;
                processor.SaveOrUpdateCommit(paramGroup);
            }

            if (paramGroup.Params.Count > 0)
            {
                // If a param already carries the same key, it is replaced at its position.
                // Otherwise the new param is appended.
                Param toBeReplaced = paramGroup.Params.Where(p => p != null && p.Key == param.Key).FirstOrDefault();
                if (toBeReplaced == null)
                {
                    paramGroup.Params.Add(param);
                }
                else
                {
                    int paramIndex2 = paramGroup.Params.IndexOf(toBeReplaced);
                    paramGroup.Params[paramIndex2] = param;
                }
            }
            else
            {
                paramGroup.Params.Add(param);
            }

            processor.SaveOrUpdateCommit(paramGroup);
        }
    }
}
