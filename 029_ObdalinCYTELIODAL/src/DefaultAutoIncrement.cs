/*
 * Supplies auto-increment settings for one entity type: the field to increment, a step of 1, a
 * filter, and a lock row in the GlobalParam table. The constructor sets every property, and each
 * one can still be changed afterwards.
 */
using System;

using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// This class is a default implementation of IAutoIncrement interface
    /// using a row of GlobalParam table as lock key.
    /// </summary>
    public class DefaultAutoIncrement : IAutoIncrement
    {
        public DefaultAutoIncrement(Type mainType, string incrementField, string incrementFilter)
        {
            IncrementField = incrementField;
            IncrementStep = 1;
            IncrementFilter = incrementFilter;
            LockTableType = typeof(GlobalParam);
            // The lock row is the GlobalParam row whose Key column equals LockKeyData, which is
            // derived from mainType; its ValueInt64 column is the lock data field.
            LockDataField = GlobalParam.Names.ValueInt64;
            LockKeyField = GlobalParam.Names.Key;
            LockKeyData = CriteriaUtility.GetIncrementKey(mainType);
        }

        #region IAutoIncrement Members

        public string IncrementField { get; set; }
        public int IncrementStep { get; set; }
        public string IncrementFilter { get; set; }
        public Type LockTableType { get; set; }
        public string LockDataField { get; set; }
        public string LockKeyField { get; set; }
        public string LockKeyData { get; set; }

        #endregion
    }
}
