/*
 * Builds a query description that a data-access layer can execute. Callers chain Add, Having,
 * Order, SetProjection, CreateAlias and the paging setters; each one changes lists and maps
 * created in the constructor and returns the same instance. Joins are kept in one dictionary keyed
 * by alias, so a later join with the same alias replaces the earlier one. Setup data such as
 * entity type, DAO type and default conditions arrives through explicit IWriterCriteria setters.
 * The query methods here return null or default, so results depend on overrides. Copy clones the
 * state into a fresh criteria obtained from the DAO for the entity type.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// JSON reads and writes of any criteria go through CriteriaConverter, since a class-level
    /// converter attribute takes precedence over converters passed in serializer settings.
    /// </summary>
    [JsonConverter(typeof(CriteriaConverter))]
    public abstract class Criteria : ICriteria, IWriterCriteria, IDisposable
    {
        #region field

        /// <summary>
        /// Joins keyed by alias name; AddAssociation keeps exactly one entry per key, overwriting
        /// on repeats.
        /// </summary>
        protected IDictionary<string, JoinAlias> _association; // association常常指的是外键!

        /// <summary>
        /// Null unless a non-empty alias is passed to the constructor or set through
        /// IWriterCriteria; the entity-type setter fills it with "this" or "global_this" when still
        /// blank.
        /// </summary>
        protected string _myselfAlias;

        protected IList<Condition> _conditions;

        /// <summary>
        /// 查询条件
        /// </summary>
        public IList<Condition> Conditions { get { return _conditions; } }

        /// <summary>
        /// Conditions for grouped results, filled by Having and carried over by Copy.
        /// </summary>
        protected IList<Condition> _havings;

        /// <summary>
        /// 聚合条件
        /// </summary>
        public IList<Condition> Havings { get { return _havings; } }

        /// <summary>
        /// Selected columns; every SetProjection overload replaces the whole list, and Copy carries
        /// it only when withProjections is true.
        /// </summary>
        protected IList<Projections> _projections;

        public IList<Projections> ProjectionsList { get { return _projections; } }

        protected IList<OrderBy> _orders;

        /// <summary>
        /// Named parameter values; ClearParams empties this map, while Dispose leaves it untouched.
        /// </summary>
        protected IDictionary<string, object> _params;

        /// <summary>
        /// 排序
        /// </summary>
        public IList<OrderBy> Orders { get { return _orders; } }

        protected Type _resultTransformerType;

        protected bool _isCustomization;

        protected Type _entityType;

        protected Type _daoType;

        protected ICriteria _subCriteria;

        protected ICriteria _bulkCopyCriteria;

        protected string _bulkCopyTable;

        protected ResultState _resultState;
        /// <summary>
        /// Null until SetLockMode or the IWriterCriteria setter assigns a value; SetLockMode(null)
        /// sets it back to null.
        /// </summary>
        protected LockMode? _lockMode;

        /// <summary>
        /// Holds at most one criteria to combine with this one; Union and UnionAll overwrite it
        /// together with _unionOperator.
        /// </summary>
        protected ICriteria _unionCriteria;

        protected Operator _unionOperator;

        /// <summary>
        /// Both start at -1 and change only through SetFirstResult, SetMaxResults or the
        /// IWriterCriteria setters; Copy carries them only when withProjections is true.
        /// </summary>
        protected int _firstResult = -1;
        protected int _maxResult = -1;

        /// <summary>
        /// Left out of JSON output, like its DefaultConditions property, and assigned in this class
        /// only through IWriterCriteria.
        /// </summary>
        [JsonIgnore]
        protected Condition[] _defaultConditions;

        /// <summary>
        /// 默认的排序条件，<see cref="OrderBy"/>
        /// </summary>
        protected OrderBy[] _defaultOrders;

        /// <summary>
        /// _updateProjections is set by SetUpdateProjections; nothing in this class assigns the
        /// property and value arrays, and the base SetUpdateProperties returns without touching
        /// them.
        /// </summary>
        protected IDictionary<string, Projections> _updateProjections;
        protected string[] _updateProperties;
        protected object[] _updateValues;

        /// <summary>
        /// Stays 0 until SetTimeOut is called.
        /// </summary>
        protected int _timeOutSeconds; // hql的option 项中不包括SqlTimeout设置，这个只能在命令执行前进行设置。

        #endregion

        #region properties

        /// <summary>
        /// 引用类型时表示引用的查询条件
        /// </summary>
        public ICriteria SubCriteria { get { return _subCriteria; } }

        public ICriteria BulkCopyCriteria { get { return _bulkCopyCriteria; } }

        public string BulkCopyTable { get { return _bulkCopyTable; } }

        public Type EntityType { get { return _entityType; } }

        public Type DAOType { get { return _daoType; } }

        public bool IsCustomization { get { return _isCustomization; } }

        public string Alias { get { return _myselfAlias; } }

        public IDictionary<string, JoinAlias> Association { get { return _association; } }

        [JsonIgnore]
        public Condition[] DefaultConditions { get { return _defaultConditions; } }

        public OrderBy[] DefaultOrders { get { return _defaultOrders; } }

        #endregion

        #region proterties from interface

        public IDictionary<string, Projections> UpdateProjections { get { return _updateProjections; } }

        public string[] UpdateProperties { get { return _updateProperties; } }

        public object[] UpdateValues { get { return _updateValues; } }

        public IDictionary<string, object> Params { get { return _params; } }

        public int FirstResult { get { return _firstResult; } }

        public int MaxResult { get { return _maxResult; } }

        public Type ResultTransformerType { get { return _resultTransformerType; } }

        public ResultState ResultState { get { return _resultState; } }

        public int TimeOutSeconds { get { return _timeOutSeconds; } }

        public LockMode? LockMode { get { return _lockMode; } }

        public ICriteria UnionCriteria { get { return _unionCriteria; } }
        #endregion

        #region add condition

        protected Criteria()
            : this(null)
        { }
        /// <summary>
        /// Creates every list and dictionary empty so the fluent methods can add without null
        /// checks; a null or empty alias leaves _myselfAlias null, to be filled later by the
        /// entity-type setter.
        /// </summary>
        protected Criteria(string alias)
        {
            _conditions = new List<Condition>();
            _havings = new List<Condition>();
            _projections = new List<Projections>();
            _orders = new List<OrderBy>();

            _association = new Dictionary<string, JoinAlias>();
            _params = new Dictionary<string, object>();

            if (!string.IsNullOrEmpty(alias))
            {
                _myselfAlias = alias;
            }
        }

        public ICriteria Add(Condition condition)
        {
            this._conditions.Add(condition);
            return this;
        }

        /// <summary>
        /// Removes one matching entry; a condition that is not present leaves the list unchanged.
        /// </summary>
        public ICriteria Remove(Condition condition)
        {
            if (_conditions.Contains(condition))
            {
                _conditions.Remove(condition);
            }
            return this;
        }

        /// <summary>
        /// 聚合条件
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ICriteria Having(Condition condition)
        {
            this._havings.Add(condition);
            return this;
        }

        /// <summary>
        /// 默认是添加一个升序属性并进行排序
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public ICriteria Order(string propertyName)
        {
            return Order(propertyName, true);
        }
        /// <summary>
        /// A null, empty or whitespace name throws, whereas Order(OrderBy) silently ignores null.
        /// </summary>
        public ICriteria Order(string propertyName, bool ascending)
        {
            if (String.IsNullOrWhiteSpace(propertyName))
            {
                throw new InvalidOperationException("Can't order with a property name is null or empty");
            }
            this._orders.Add(new OrderBy(propertyName, ascending));
            return this;
        }
        public ICriteria OrderAlias(string alias)
        {
            return OrderAlias(alias, true);
        }
        /// <summary>
        /// Orders by an alias instead of a property: the OrderBy gets an empty property name and
        /// the alias as its second argument.
        /// </summary>
        public ICriteria OrderAlias(string alias, bool ascending)
        {
            if (String.IsNullOrWhiteSpace(alias))
            {
                throw new InvalidOperationException("Can't order with a alias is null or empty");
            }
            this._orders.Add(new OrderBy(string.Empty, alias, ascending));
            return this;
        }
        public ICriteria Order(Projections projections)
        {
            return Order(projections, true);
        }
        public ICriteria Order(Projections projections, bool ascending)
        {
            if (projections == null)
            {
                throw new InvalidOperationException("Order with a projections is null");
            }
            this._orders.Add(new OrderBy(projections, ascending));
            return this;
        }
        /// <summary>
        /// 指定位置添加排序
        /// </summary>
        /// <param name="index"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public ICriteria InsertOrder(int index, OrderBy orderBy)
        {
            if (orderBy == null || index < 0)
            {
                return this;
            }
            // Inserts only inside the current range or at 0 into an empty list. With 3 orders,
            // index 1 goes before the second entry, while index 3 (the append position) or more is
            // ignored without error, as are negative indexes and a null orderBy.
            if (index < _orders.Count || (_orders.Count == 0 && index == 0))
            {
                _orders.Insert(index, orderBy);
            }
            return this;
        }
        /// <summary>
        /// 从排序信息中删除单个排序属性
        /// </summary>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public ICriteria RemoveOrder(OrderBy orderBy)
        {
            if (orderBy == null)
            {
                return this;
            }
            if (_orders.Contains(orderBy))
            {
                _orders.Remove(orderBy);
            }
            return this;
        }

        /// <summary>
        /// Null or empty input keeps the current map; otherwise the caller's dictionary reference
        /// is stored, replacing any earlier one.
        /// </summary>
        public ICriteria SetUpdateProjections(IDictionary<string, Projections> updateProjections)
        {
            if (updateProjections.IsNULLOrEmpty())
            {
                return this;
            }
            this._updateProjections = updateProjections;
            return this;
        }

        /// <summary>
        /// The base version ignores entity and changes no state.
        /// </summary>
        public virtual ICriteria SetUpdateProperties<T>(T entity)
        {
            return this;
        }
        #endregion
        #region add projection, groupCriteria, userDefinedCriteria, associations
        /// <summary>
        /// A null OrderBy is skipped silently.
        /// </summary>
        public ICriteria Order(OrderBy orderBy)
        {
            if (orderBy != null)
            {
                this._orders.Add(orderBy);
            }
            return this;
        }

        /// <summary>
        /// Replaces any existing projections with this single one; null keeps the current list.
        /// </summary>
        public ICriteria SetProjection(Projections projections)
        {
            if (projections == null)
            {
                return this;
            }
            this._projections.Clear();
            this._projections.Add(projections);
            return this;
        }
        /// <summary>
        /// Clears first and then adds only the non-null entries, so an array made up only of nulls
        /// leaves the list empty.
        /// </summary>
        public ICriteria SetProjection(params Projections[] projections)
        {
            if (projections == null || projections.Length == 0)
            {
                return this;
            }
            this._projections.Clear();

            for (int i = 0; i < projections.Length; i++)
            {
                if (projections[i] != null)
                {
                    this._projections.Add(projections[i]);
                }
            }
            return this;
        }
        public ICriteria SetProjection(IList<Projections> projections)
        {
            if (projections == null || projections.Count == 0)
            {
                return this;
            }
            this._projections.Clear();

            for (int i = 0; i < projections.Count; i++)
            {
                if (projections[i] != null)
                {
                    this._projections.Add(projections[i]);
                }
            }
            return this;
        }

        public ICriteria RemoveProjection(string propertyNameOrAlias, RemoveMatchOption matchOption)
        {
            if (this._projections.IsNULLOrEmpty())
            {
                return this;
            }
            Projections _projection = null;
            // Scans from the end and stops at the first hit, so only the last matching projection
            // is removed. For [a, b, a] with propertyName a, the third entry goes. A matchOption
            // outside the three cases matches nothing.
            for (int i = (this._projections.Count - 1); i >= 0; i--)
            {
                _projection = this._projections[i];
                if (_projection != null)
                {
                    bool canRemove = false;
                    switch (matchOption)
                    {
                        case RemoveMatchOption.All:
                            canRemove = _projection.PropertyName == propertyNameOrAlias || _projection.Alias == propertyNameOrAlias;
                            break;
                        case RemoveMatchOption.PropertyName:
                            canRemove = _projection.PropertyName == propertyNameOrAlias;
                            break;
                        case RemoveMatchOption.Alias:
                            canRemove = _projection.Alias == propertyNameOrAlias;
                            break;
                    }
                    if (canRemove)
                    {
                        this._projections.Remove(_projection);
                        break;
                    }
                }
            }
            return this;
        }
        /// <summary>
        /// Removes the given instance only if it is present; null input or an empty list returns
        /// with no change.
        /// </summary>
        public ICriteria RemoveProjection(Projections projections)
        {
            if (projections == null)
            {
                return this;
            }
            if (this._projections.IsNULLOrEmpty())
            {
                return this;
            }
            if (this._projections.Contains(projections))
            {
                this._projections.Remove(projections);
            }
            return this;
        }
        /// <summary>
        /// 设置第一条结果记录的起始点，记录从0开始
        /// </summary>
        /// <param name="firstResult"></param>
        /// <returns></returns>
        public ICriteria SetFirstResult(int firstResult)
        {
            // Stored without validation; any value, including a negative one, is kept as given.
            _firstResult = firstResult;
            return this;
        }
        /// <summary>
        /// 设置查询结果的最大记录数量
        /// </summary>
        /// <param name="maxResults"></param>
        /// <returns></returns>
        public ICriteria SetMaxResults(int maxResults)
        {
            _maxResult = maxResults;
            return this;
        }

        /// <summary>
        /// 别名查询，别名的设置等同于创建一个关联对象
        /// </summary>
        /// <param name="joinAlias"></param>
        public ICriteria CreateAlias(JoinAlias joinAlias)
        {
            // Keyed by joinAlias.AliasName, so an existing join with that name is replaced; a null
            // joinAlias fails on this dereference.
            AddAssociation(joinAlias.AliasName, joinAlias);
            return this;
        }


        public ICriteria RemoveAlias(string alias)
        {
            if (_association.IsNULLOrEmpty())
            {
                return this;
            }
            // An alias that is not registered is ignored.
            if (_association.ContainsKey(alias))
            {
                _association.Remove(alias);
            }
            return this;
        }


        /// <summary>
        /// 创建表关联
        /// <p>默认的属性设置：从表为JoinType.InnerJoin</p>
        /// </summary>
        /// <param name="aliasName">关联的别名，相同别名的关联将被替换</param>
        /// <param name="type">关联的实体类</param>
        /// <param name="aliasAssociation">关联实体的关联属性</param>
        /// <param name="ownerAssociation">主表的关联属性，使用ownerAlias.fkName 或 fkName</param>
        /// <returns></returns>
        public ICriteria CreateAlias(string aliasName, Type type, string aliasAssociation, string ownerAssociation)
        {
            // Overloads without a JoinType use InnerJoin, and overloads without ownerAlias pass
            // null; every overload goes through CreateJoin.
            return CreateJoin(JoinType.InnerJoin, null, aliasName, type, aliasAssociation, ownerAssociation);
        }
        public ICriteria CreateAlias(string aliasName, Type type, string aliasAssociation, string ownerAssociation, Condition condition)
        {
            return CreateJoin(JoinType.InnerJoin, null, aliasName, type, aliasAssociation, ownerAssociation, condition);
        }
        public ICriteria CreateAlias(string ownerAlias, string aliasName, Type type, string aliasAssociation, string ownerAssociation)
        {
            return CreateJoin(JoinType.InnerJoin, ownerAlias, aliasName, type, aliasAssociation, ownerAssociation);
        }
        public ICriteria CreateAlias(string ownerAlias, string aliasName, Type type, string aliasAssociation, string ownerAssociation, Condition condition)
        {
            return CreateJoin(JoinType.InnerJoin, ownerAlias, aliasName, type, aliasAssociation, ownerAssociation, condition);
        }
        public ICriteria CreateAlias(JoinType joinType, string aliasName, Type type, string aliasAssociation, string ownerAssociation)
        {
            return CreateJoin(joinType, null, aliasName, type, aliasAssociation, ownerAssociation);
        }
        public ICriteria CreateAlias(JoinType joinType, string aliasName, Type type, string aliasAssociation, string ownerAssociation, Condition condition)
        {
            return CreateJoin(joinType, null, aliasName, type, aliasAssociation, ownerAssociation, condition);
        }
        public ICriteria CreateAlias(JoinType joinType, string ownerAlias, string aliasName, Type type, string aliasAssociation, string ownerAssociation)
        {
            return CreateJoin(joinType, ownerAlias, aliasName, type, aliasAssociation, ownerAssociation);
        }
        public ICriteria CreateAlias(JoinType joinType, string ownerAlias, string aliasName, Type type, string aliasAssociation, string ownerAssociation, Condition condition)
        {
            return CreateJoin(joinType, ownerAlias, aliasName, type, aliasAssociation, ownerAssociation, condition);
        }
        public ICriteria IncludeAlias(Type entityType, string aliasName)
        {
            // Registers only a type and an alias name, with no join columns or condition, under
            // the same replace-by-alias rule.
            JoinAlias joinAlias = new JoinAlias()
            {
                AliasName = aliasName,
                Type = entityType
            };
            AddAssociation(joinAlias.AliasName, joinAlias);
            return this;
        }
        #endregion
        #region query methods
        /// <summary>
        /// 如果查询条件中设置了Projection需要返回指定对象
        /// </summary>
        /// <returns></returns>
        public virtual Object UniqueResult()
        {
            return null;
        }
        /// <summary>
        /// 返回指定对象
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public virtual Object UniqueResult(Type type)
        {
            return null;
        }
        public virtual T UniqueResult<T>()
        {
            return default(T);
        }
        /// <summary>
        /// 获取查询结果的第一条数据
        /// </summary>
        /// <returns></returns>
        public virtual T First<T>()
        {
            return default(T);
        }

        public virtual IList List()
        {
            return null;
        }
        /// <summary>
        /// 返回指定类型的对象列表
        /// </summary>
        /// <param name="entityType"></param>
        /// <returns></returns>
        public virtual IList List(Type entityType)
        {
            return null;
        }
        public virtual IList<T> List<T>()
        {
            return null;
        }

        public ICriteria Copy(bool withProjections = true, bool withOrders = true)
        {
            // Starts from a new criteria created by the DAO for _entityType, then clears any
            // conditions that creation added, so only this instance's conditions end up in the
            // copy.
            Criteria _criteriaCopy = (Criteria)CriteriaUtility.GetDAOInstanceByEntityType(_entityType).CreateCriteria();
            if (_criteriaCopy == null)
            {
                return null;
            }

            if (_criteriaCopy.Conditions != null)
            {
                _criteriaCopy.Conditions.Clear();
            }

            _criteriaCopy._myselfAlias = this._myselfAlias;
            // Associations, projections, conditions, orders and havings are appended item by item
            // into the copy's own collections, so adding to or removing from one criteria's list
            // later does not change the other's.
            if (!_association.IsNULLOrEmpty())
            {
                foreach (var item in _association)
                {
                    _criteriaCopy._association.Add(item);
                }
            }
            if (withProjections && !_projections.IsNULLOrEmpty())
            {
                for (int i = 0; i < _projections.Count; i++)
                {
                    _criteriaCopy._projections.Add(_projections[i]);
                }
            }
            if (!_conditions.IsNULLOrEmpty())
            {
                for (int i = 0; i < _conditions.Count; i++)
                {
                    _criteriaCopy._conditions.Add(_conditions[i]);
                }
            }
            if (withOrders && !_orders.IsNULLOrEmpty())
            {
                for (int i = 0; i < _orders.Count; i++)
                {
                    _criteriaCopy._orders.Add(_orders[i]);
                }
            }
            _criteriaCopy._isCustomization = this._isCustomization;
            // Paging and the result transformer travel with projections: Copy(false) keeps the new
            // criteria's own values for them.
            if (withProjections)
            {
                _criteriaCopy._firstResult = this._firstResult;
                _criteriaCopy._maxResult = this._maxResult;
                _criteriaCopy._resultTransformerType = this._resultTransformerType;
            }
            if (!_havings.IsNULLOrEmpty())
            {
                for (int i = 0; i < _havings.Count; i++)
                {
                    _criteriaCopy._havings.Add(_havings[i]);
                }
            }
            // Union and sub criteria are copied recursively through their own Copy with default
            // arguments, so their projections and orders come along.
            if (_unionCriteria != null)
            {
                _criteriaCopy._unionCriteria = _unionCriteria.Copy();
                _criteriaCopy._unionOperator = _unionOperator;
            }
            if (this._subCriteria != null)
            {
                _criteriaCopy._subCriteria = this._subCriteria.Copy();
            }
            // Lock mode, result state, timeout, params, default conditions and bulk-copy settings
            // are not assigned here, so the copy keeps whatever its creation gave it.
            return _criteriaCopy;
        }

        public ICriteria SetLockMode(LockMode? lockMode)
        {
            this._lockMode = lockMode;
            return this;
        }

        /// <summary>
        /// 调用前请先设置需要Union的Projecttion，一般设置为select Id，并保证查询的属性类型一致
        /// <para>
        /// 默认返回的对象为作为主查询的对象类型，如果需要调用<see cref="ICriteria.UniqueResult(Type)"/>/ <see cref="ICriteria.List(Type)"/>设定返回对象；否则无法返回结果
        /// </para>
        /// </summary>
        public ICriteria Union(ICriteria criteria)
        {
            // Only one union is held; a later Union or UnionAll replaces both the criteria and the
            // operator.
            _unionCriteria = criteria;
            _unionOperator = Operator.Union;
            return this;
        }

        /// <summary>
        /// 调用前请先设置需要Union的Projecttion，一般设置为select Id，并保证查询的属性类型一致
        /// <para>
        /// 默认返回的对象为作为主查询的对象类型，如果需要调用<see cref="ICriteria.UniqueResult(Type)"/>/ <see cref="ICriteria.List(Type)"/>设定返回对象；否则无法返回结果
        /// </para>
        /// </summary>
        public ICriteria UnionAll(ICriteria criteria)
        {
            _unionCriteria = criteria;
            _unionOperator = Operator.UnionAll;
            return this;
        }
        #endregion
        #region members

        /// <summary>
        /// Explicit IWriterCriteria setters let holders of that interface overwrite whole
        /// collections and settings; assigning a collection replaces the instance that the fluent
        /// methods add to.
        /// </summary>
        int IWriterCriteria.FirstResult
        { set { _firstResult = value; } }

        int IWriterCriteria.MaxResult
        { set { _maxResult = value; } }

        IDictionary<string, JoinAlias> IWriterCriteria.Association  // association常常指的是外键!
        { set { _association = value; } }

        string IWriterCriteria.Alias
        { set { _myselfAlias = value; } }

        Condition[] IWriterCriteria.DefaultConditions
        { set { _defaultConditions = value; } }

        IList<Condition> IWriterCriteria.Conditions
        { set { _conditions = value; } }

        IList<Projections> IWriterCriteria.ProjectionsList
        { set { _projections = value; } }

        IList<OrderBy> IWriterCriteria.Orders
        { set { _orders = value; } }

        IDictionary<string, object> IWriterCriteria.Params
        { set { _params = value; } }

        /// <summary>
        /// The union operator can be read only through IWriterCriteria; the public surface exposes
        /// UnionCriteria but not the operator.
        /// </summary>
        Operator IWriterCriteria.UnionOperator { get { return _unionOperator; } }

        System.Type IWriterCriteria.EntityType
        {
            set
            {
                _entityType = value;
                // An alias is assigned only when none exists. Types that implement
                // IObdalinGlobal, matched by interface name, get "global_this"; every other type,
                // and a null type, gets "this".
                if (string.IsNullOrWhiteSpace(_myselfAlias))
                {
                    if (_entityType != null && _entityType.GetInterface(typeof(IObdalinGlobal).Name) != null)
                    {
                        _myselfAlias = "global_this";
                    }
                    else
                    {
                        _myselfAlias = "this";
                    }
                }
            }
        }
        Type IWriterCriteria.ResultTransformerType
        { set { _resultTransformerType = value; } }

        System.Nullable<LockMode> IWriterCriteria.LockMode
        { set { _lockMode = value; } }

        Type IWriterCriteria.DAOType
        { set { _daoType = value; } }

        bool IWriterCriteria.IsCustomization
        { set { _isCustomization = value; } }

        ICriteria IWriterCriteria.SubCriteria
        { set { _subCriteria = value; } }

        ICriteria IWriterCriteria.BulkCopyCriteria
        { set { _bulkCopyCriteria = value; } }

        string IWriterCriteria.BulkCopyTable
        { set { _bulkCopyTable = value; } }

        /// <summary>
        /// Exposes this instance as IWriterCriteria inside the assembly so the explicit setters
        /// above can be reached without a cast.
        /// </summary>
        internal IWriterCriteria IWriterCriteria { get { return this; } }




        public ICriteria SetResultTransformer(Type resultTransformerType)
        {
            _resultTransformerType = resultTransformerType;
            return this;
        }

        public ICriteria SetResultTransformer<T>()
        {
            _resultTransformerType = typeof(T);
            return this;
        }

        public ICriteria SetResultState(ResultState state)
        {
            _resultState = state;
            return this;
        }

        /// <summary>
        /// 调用Dispose方法的前提是：使用创建的该实体充当其他ICritera的<see cref="Criteria.UnionCriteria"/>/<see cref="Criteria.SubCriteria"/>
        /// </summary>
        public void Dispose()
        {
            // Clears and nulls projections, conditions, associations and orders only; havings,
            // params and the union and sub criteria are kept. After this, Add, SetProjection,
            // Order and similar methods would throw NullReferenceException, so a disposed criteria
            // must not be built on further.
            if (this._projections != null)
            {
                this._projections.Clear();
                this._projections = null;
            }
            if (this._conditions != null)
            {
                this._conditions.Clear();
                this._conditions = null;
            }
            if (this._association != null)
            {
                this._association.Clear();
                this._association = null;
            }
            if (this._orders != null)
            {
                this._orders.Clear();
                this._orders = null;
            }
        }

        protected void ClearParams()
        {
            // The null-conditional call makes this a no-op when Params was set to null through
            // IWriterCriteria.
            _params?.Clear();

        }

        /// <summary>
        /// 设置hql的超时时间，如果hql执行时间超过该超时时间，则会发生超时异常
        /// </summary>
        /// <param name="seconds"></param>
        /// <returns></returns>
        public ICriteria SetTimeOut(int seconds)
        {
            _timeOutSeconds = seconds;
            return this;
        }

        #endregion

        #region private methods

        private string AddAssociation(string key, JoinAlias joinAlias)
        {
            // Inserts or overwrites by key, so a duplicate alias never throws; the returned key is
            // ignored by every caller in this class.
            if (_association.ContainsKey(key))
            {
                _association[key] = joinAlias;
            }
            else
            {
                _association.Add(key, joinAlias);
            }
            return key;
        }

        private ICriteria CreateJoin(JoinType joinType, string ownerAlias, string aliasName, Type type, string aliasAssociation, string ownerAssociation, Condition condition = null)
        {
            // Builds the JoinAlias from all of its join parts and stores it under aliasName;
            // condition is null for the overloads that take none.
            JoinAlias joinAlias = new JoinAlias(joinType, ownerAlias, aliasName, type, aliasAssociation, ownerAssociation, condition);
            AddAssociation(aliasName, joinAlias);
            return this;
        }

        #endregion

        #region JSON

        public virtual string JsonCriteriaSerialize()
        {
            if (this != null)
            {
                // Uses the shared JsonUtility.JsonSetting; the converter from the class attribute
                // still decides how this object is written.
                JsonSerializerSettings setting = JsonUtility.JsonSetting;
                return JsonConvert.SerializeObject(this, setting);
            }
            return string.Empty;
        }
        #endregion
    }
}
