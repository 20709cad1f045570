/*
 * Internal, set-only counterpart of ICriteria's read-only properties, so code inside the assembly
 * can fill a criteria while outside callers only read it; it also adds Params. UnionOperator is
 * the only getter here and is typed with Operator, which has Union and UnionAll members.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.DAL
{
    internal interface IWriterCriteria
    {
        string Alias { set; }
        Type EntityType { set; }
        Type DAOType { set; }
        bool IsCustomization { set; }
        ICriteria SubCriteria { set; }
        ICriteria BulkCopyCriteria { set; }
        string BulkCopyTable { set; }
        IDictionary<string, JoinAlias> Association { set; }
        IList<Condition> Conditions { set; }
        Condition[] DefaultConditions { set; }
        IList<Projections> ProjectionsList { set; }
        IList<OrderBy> Orders { set; }
        IDictionary<string, object> Params { set; }
        int FirstResult { set; }
        int MaxResult { set; }
        Type ResultTransformerType { set; }
        LockMode? LockMode { set; }
        Operator UnionOperator { get; }
    }
}
