/*
 * Settings for an incremented field: the field, its step and filter, plus a lock table type with
 * its data field, key field and key value.
 */
using System;

namespace Obdalin.CYTELIO.DAL
{
    public interface IAutoIncrement
    {
        string IncrementField { get; set; }
        int IncrementStep { get; set; }
        string IncrementFilter { get; set; }
        Type LockTableType { get; set; }
        string LockDataField { get; set; }
        string LockKeyField { get; set; }
        string LockKeyData { get; set; }
    }
}
