/*
 * Enumerations shared across the data layer for query building, value typing, locking and logging.
 * Several feed the criteria API: DataType for typed constants, JoinType for the CreateAlias
 * overloads, LockMode for the nullable lock setting, and RemoveMatchOption for RemoveProjection.
 */
using System;

namespace Obdalin.CYTELIO.DAL
{
    internal enum BackupPhysicalFile
    {
        FF,
        GF,
        IF,
        VF
    }

    /// <summary>
    /// Explicit values start at 1, so the default value 0 is not a named member.
    /// </summary>
    public enum BalanceAccountType : short
    {
        GLAccount = 1,
        Customer = 2,
        Supplier = 3
    }

    public enum ConstraintType
    {
        None,
        PrimaryKey,
        ForeignKey
    }

    public enum CustomAssemblyLevel
    {
        Global,
        Licence,
        Folder
    }

    /// <summary>
    /// Passed with a value to Projections.Constant, as in the process percentage update with Int32.
    /// </summary>
    public enum DataType : short
    {
        String,
        Int32,
        Decimal,
        Boolean,
        Guid,
        DateTime,
        Int64,
        Int16
    }

    public enum Datepart
    {
        Year,
        Quarter,
        Month,
        DayOfYear,
        Day,
        Week,
        Hour,
        Minute,
        Second,
        Millisecond,
        Microsecond,
        Nanosecond
    }

    /// <summary>
    /// As flags, the options combine bitwise; for example, Select | WithRollUp is 5, and None (0)
    /// means no option is set.
    /// </summary>
    [Flags]
    public enum GroupByOption
    {
        None = 0,
        Select = 1,
        GroupOnly = 2,
        WithRollUp = 4
    }

    public enum JoinType : short
    {
        None,
        InnerJoin,
        LeftOuterJoin,
        RightOuterJoin,
        NoLock
    }

    /// <summary>
    /// Declared from most to least severe, so FATAL is 0 and DEBUG is 4.
    /// </summary>
    [Serializable]
    public enum Level
    {
        FATAL,
        ERROR,
        WARN,
        INFO,
        DEBUG
    }

    public enum LockMode
    {
        HOLDLOCK,
        NOLOCK,
        PAGLOCK,
        READCOMMITTED,
        READPAST,
        READUNCOMMITTED,
        REPEATABLEREAD,
        ROWLOCK,
        SERIALIZABLE,
        TABLOCK,
        TABLOCKX,
        UPDLOCK,
        XLOCK
    }

    public enum MatchMode
    {
        Anywhere,
        End,
        Exact,
        Start
    }

    /// <summary>
    /// Members take implicit values from 0 in declaration order, so inserting one in the middle
    /// shifts every later number; the short base type keeps each value in 16 bits.
    /// </summary>
    public enum Operator : short
    {
        Eq,
        EqProperty,
        Between,
        Ge,
        GeProperty,
        Gt,
        GtProperty,
        In,
        IsNotNull,
        IsNotEmpty,
        IsNull,
        IsEmpty,
        IsNotNumeric,
        IsNumeric,
        Le,
        LeProperty,
        Like,
        Lt,
        LtProperty,
        Or,
        And,
        Not,
        Select,
        Distinct,
        SelectTop,
        Avg,
        Count,
        First,
        Last,
        Max,
        Min,
        Sum,
        GroupBy,
        Having,
        UCase,
        LCase,
        Mid,
        Len,
        Round,
        Now,
        Format,
        CaseWhen,
        Cast,
        Constant,
        FromAlias,
        RowNumber,
        DateAdd,
        DateDiff,
        All,
        RowCount,
        Exists,
        Concat,
        Left,
        Right,
        Function,
        Abs,
        SubQuery,
        LTrim,
        RTrim,
        DatePart,
        Union,
        UnionAll,
        Grouping,
        Rank,
        DenseRank
    }

    public enum RemoveMatchOption
    {
        All,
        PropertyName,
        Alias
    }

    public enum SessionStatus : short
    {
        None,
        Context,
        CreateFolderInside,
        CreateFolderOutside
    }
}
