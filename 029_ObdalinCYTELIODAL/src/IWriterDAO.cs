/*
 * Internal write side of a DAO. It creates criteria with or without the default filter, and
 * detached criteria by alias. It turns an entity save or delete into an ActionQueue, processes
 * cascades for a queued action, and builds the insert, update or delete command for one entity.
 * Overloads add a validate flag, and the delete calls also take dismissFilters. AutoIncrementDal
 * and AutoIncrementDb hold the counter settings.
 */
using System.Collections.Generic;

namespace Obdalin.CYTELIO.DAL
{
    internal interface IWriterDAO
    {
        IAutoIncrement AutoIncrementDal { get; set; }
        List<AutoIncrement> AutoIncrementDb { get; set; }

        DetachedCriteria CreateDetachedCriteria(string alias);
        ICriteria CreateCriteria(bool withDefaultFilter);
        ActionQueue InvokeInsertOrUpdate(object savedObject, Obdalin.CYTELIO.OM.ActionState state, Obdalin.CYTELIO.OM.MapItem mapItem, ExecuteParams executeParams);
        ActionQueue InvokeInsertOrUpdate(object savedObject, Obdalin.CYTELIO.OM.ActionState state, Obdalin.CYTELIO.OM.MapItem mapItem, ExecuteParams executeParams, bool validate);
        ActionQueue InvokeDelete(object deletedObject, ExecuteParams executeParams, bool dismissFilters);
        ActionQueue InvokeDelete(object deletedObject, ExecuteParams executeParams, bool validate, bool dismissFilters);
        void InvokeProcessCascade(ActionQueue actionQueue, object entity, ExecuteParams executeParams);
        IDbCommandPhase GetInsertOrUpdateCommand(object savedObject, ref CriteriaParams critParams, Obdalin.CYTELIO.OM.ActionState state, bool validate);
        IDbCommandPhase GetDeleteCommand(object deletedObject, ref CriteriaParams critParams, bool validate);
    }
}
