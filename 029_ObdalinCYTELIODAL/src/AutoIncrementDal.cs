/*
 * Builds the IAutoIncrement settings for one entity type: which field to increment, by how much
 * and under which filter. It also names a GlobalParam row used as the lock, and that row's key
 * comes from the main type.
 */
using System;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL
{
    public class AutoIncrementDal : IAutoIncrement
    {
        public string IncrementField { get; set; }
        public int IncrementStep { get; set; }
        public string IncrementFilter { get; set; }

        public System.Type LockTableType { get; set; }
        public string LockDataField { get; set; }
        public string LockKeyField { get; set; }
        public string LockKeyData { get; set; }

        public AutoIncrementDal(Type mainType, string incrementField, string incrementFilter)
        {
            IncrementField = incrementField;
            // The step always starts at 1; callers can change it through the setter.
            IncrementStep = 1;
            IncrementFilter = incrementFilter;

            LockTableType = typeof(GlobalParam);
            LockDataField = GlobalParam.Names.ValueInt64;
            LockKeyField = GlobalParam.Names.Key;
            LockKeyData = CriteriaUtility.GetIncrementKey(mainType);
        }
    }
}
