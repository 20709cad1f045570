/*
 * Fluent query description read by DAOs and by the command generator. Mutators such as Add, Order,
 * SetProjection and CreateAlias return the criteria, so calls chain. A build ends in List,
 * UniqueResult or First, or in a DAO's Delete or Update, which consumes the criteria. The
 * read-only properties expose what was built, and IWriterCriteria has the matching setters.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.DAL
{
    public interface ICriteria
    {
        string Alias { get; }
        Type EntityType { get; }
        Type DAOType { get; }
        bool IsCustomization { get; }
        ICriteria SubCriteria { get; }
        ICriteria BulkCopyCriteria { get; }
        string BulkCopyTable { get; }
        IDictionary<string, JoinAlias> Association { get; }
        IList<Condition> Conditions { get; }
        Condition[] DefaultConditions { get; }
        IList<Projections> ProjectionsList { get; }
        IList<Condition> Havings { get; }
        IList<OrderBy> Orders { get; }
        /// <summary>
        /// Maps a property name to a Projections value and is supplied through
        /// SetUpdateProjections; the process percentage update maps PercentageDone to an Int32
        /// constant.
        /// </summary>
        IDictionary<string, Projections> UpdateProjections { get; }
        string[] UpdateProperties { get; }
        object[] UpdateValues { get; }
        int FirstResult { get; }
        int MaxResult { get; }
        Type ResultTransformerType { get; }
        Obdalin.CYTELIO.OM.ResultState ResultState { get; }
        int TimeOutSeconds { get; }
        /// <summary>
        /// Nullable, like the argument of SetLockMode.
        /// </summary>
        LockMode? LockMode { get; }
        ICriteria UnionCriteria { get; }

        /// <summary>
        /// Chained Add calls narrow the result together; BmGlobalUser.Get combines the Deleted,
        /// Login and EmailAddress conditions this way.
        /// </summary>
        ICriteria Add(Condition condition);
        ICriteria Remove(Condition condition);
        ICriteria Having(Condition condition);
        ICriteria Order(string propertyName);
        ICriteria Order(string propertyName, bool ascending);
        ICriteria OrderAlias(string alias);
        ICriteria OrderAlias(string alias, bool ascending);
        ICriteria Order(OrderBy orderBy);
        ICriteria Order(Projections projections);
        ICriteria Order(Projections projections, bool ascending);
        ICriteria InsertOrder(int index, OrderBy orderBy);
        ICriteria RemoveOrder(OrderBy orderBy);
        ICriteria SetUpdateProjections(IDictionary<string, Projections> updateProjections);
        ICriteria SetUpdateProperties<T>(T entity);
        /// <summary>
        /// Selects values instead of whole entities: for example, the Id of a DetachedCriteria used
        /// as a subquery, or a Count read back with UniqueResult.
        /// </summary>
        ICriteria SetProjection(Projections projections);
        ICriteria SetProjection(params Projections[] projections);
        ICriteria SetProjection(IList<Projections> projections);
        ICriteria RemoveProjection(string propertyName, RemoveMatchOption matchOption);
        ICriteria RemoveProjection(Projections projections);
        ICriteria SetFirstResult(int firstResult);
        ICriteria SetMaxResults(int maxResults);
        ICriteria IncludeAlias(Type entityType, string aliasName);
        ICriteria CreateAlias(JoinAlias joinAlias);
        /// <summary>
        /// Joins type on its aliasAssociation to ownerAssociation of the owner. BmGlobalZip aliases
        /// Country on Country.Id against Zip.Country_Id, and its conditions then name "Country." +
        /// property.
        /// </summary>
        ICriteria CreateAlias(string aliasName, Type type, string aliasAssociation, string ownerAssociation);
        ICriteria CreateAlias(string aliasName, Type type, string aliasAssociation, string ownerAssociation, Condition condition);
        ICriteria RemoveAlias(string alias);
        ICriteria CreateAlias(string ownerAlias, string aliasName, Type type, string aliasAssociation, string ownerAssociation);
        ICriteria CreateAlias(string ownerAlias, string aliasName, Type type, string aliasAssociation, string ownerAssociation, Condition condition);
        ICriteria CreateAlias(JoinType joinType, string aliasName, Type type, string aliasAssociation, string ownerAssociation);
        ICriteria CreateAlias(JoinType joinType, string aliasName, Type type, string aliasAssociation, string ownerAssociation, Condition condition);
        ICriteria CreateAlias(JoinType joinType, string ownerAlias, string aliasName, Type type, string aliasAssociation, string ownerAssociation);
        ICriteria CreateAlias(JoinType joinType, string ownerAlias, string aliasName, Type type, string aliasAssociation, string ownerAssociation, Condition condition);
        ICriteria SetResultTransformer(Type resultTransformerType);
        ICriteria SetResultTransformer<T>();
        ICriteria SetResultState(Obdalin.CYTELIO.OM.ResultState state);
        ICriteria SetTimeOut(int seconds);
        ICriteria SetLockMode(LockMode? lockMode);
        ICriteria Union(ICriteria criteria);
        ICriteria UnionAll(ICriteria criteria);
        /// <summary>
        /// UniqueResult reads a single value, such as the count in BmGlobalUser_Folder.Count; List
        /// returns every matching row.
        /// </summary>
        object UniqueResult();
        object UniqueResult(Type type);
        T UniqueResult<T>();
        T First<T>();
        IList List();
        IList List(Type type);
        IList<T> List<T>();
        /// <summary>
        /// Copy() passes true for both flags.
        /// </summary>
        ICriteria Copy(bool withProjections = true, bool withOrders = true);
        string JsonCriteriaSerialize();
    }
}
