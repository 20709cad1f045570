/*
 * Turns criteria, entities and queued actions into IDbCommandPhase objects, the unit that is later
 * run against the database. The select overloads also take an ownerAlias, a parameter dictionary,
 * a flag for non-query statements, and a ref list that receives projection aliases. Delete comes
 * in forms keyed by a related column and id, by a condition list, by an object, or by a whole
 * criteria.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Obdalin.CYTELIO.DAL
{
    internal interface IDbCommandGenerator
    {
        StringBuilder GetStringBuilder();
        IDbCommandPhase GetSelectCommand(ICriteria criteria);
        IDbCommandPhase GetSelectCommand(string ownerAlias, ICriteria criteria, IDictionary<string, object> paramList, bool isNonQueryStatement = false);
        IDbCommandPhase GetSelectCommand(string ownerAlias, ICriteria criteria, IDictionary<string, object> paramList, bool isNonQueryStatement, ref IList<ProjectionAlias> aliases);
        IDbCommandPhase GetFullInsertOrUpdateCommand(CriteriaParams critParams);
        IDbCommandPhase GetDeleteCommand(Type entityType, string relatedColumn, Guid relatedId);
        IDbCommandPhase GetDeleteCommand(Type entityType, IList<Condition> listCondition);
        IDbCommandPhase GetDeleteCommand(object deletedObject, Type entityType, CriteriaParams critParams);
        IDbCommandPhase GetDeleteCommand(object deletedObject, string alias, Type entityType, IDictionary<string, JoinAlias> association, Condition[] lstDefaultCondition, IList<Condition> lstCondition, IList<Condition> havings, IList<OrderBy> orders, CriteriaParams critParams);
        IDbCommandPhase GetDeleteCommand(ICriteria criteria, CriteriaParams critParams);
        IDbCommandPhase GetUpdateCommand(ICriteria criteria);
        IDbCommandPhase GetInsertCommand(ICriteria criteria);
        IDbCommandPhase GetInsertCommand(Type mainType, ICriteria bulkCopyCriteria, string ownerAlias, IDictionary<string, object> paramList, bool endWithSelect, ref IList<ProjectionAlias> aliases);
        /// <summary>
        /// The customize commands address one row of entityType by its id, with custom given as a
        /// name-to-value dictionary.
        /// </summary>
        IDbCommandPhase GetInsertCustomizeCommand(Type entityType, Guid id, IDictionary<string, object> custom);
        IDbCommandPhase GetUpdateCustomizeCommand(Type entityType, Guid id, IDictionary<string, object> custom);
        IDbCommandPhase GetDeleteCustomizeCommand(CriteriaParams critParams, Condition[] defaultConditions, IList<Condition> condition);
        IDbCommandPhase GetDeleteCustomizeCommand(Type entityType, Guid id);
        /// <summary>
        /// Both take the action queues and the CriteriaParams by ref; GetBatchCommands returns
        /// IDbBatchCommand groups, and GetCommands returns plain commands.
        /// </summary>
        IList<IDbBatchCommand> GetBatchCommands(HashSet<ActionQueue> actionQueues, ref CriteriaParams critParams);
        IList<IDbCommand> GetCommands(HashSet<ActionQueue> actionQueues, ref CriteriaParams critParams);
    }
}
