/*
 * Answers IDataProvider requests by building a criteria query on the DAO that CriteriaUtility
 * finds for an entity type. Results come back as entities, single values, projected rows or
 * dictionaries built from those rows. Most read methods first need DALEngine.CurrentContext to be
 * set. They return null, or default(T), when it is missing or when no DAO exists for the type.
 * Incoming ConditionExpress and ProjectionsExpress trees are converted recursively into Condition
 * and Projections by the private GetCondition and GetProjections before they are added to a
 * criteria. GetLocalized and GetSubsCode join extra tables under aliases, project selected columns
 * and map each returned row back to property names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Obdalin.CYTELIO.OM;
using System.Linq;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Holds no fields, so all query state lives in the criteria built during each call and in the
    /// engine's current context.
    /// </summary>
    class DataProvider : IDataProvider
    {
        /// <summary>
        /// Get all localized by id of an entity(OM layer)
        /// </summary>
        /// <param name="objectOM"></param>
        /// <returns></returns>
        public IDictionary<string, IDictionary<string, string>> GetLocalized(object objectOM)
        {
            // Both interfaces are required: IHasId supplies the Id to match, and ILocalized names
            // the columns to read and the properties they map to.
            if (!(objectOM is IHasId) || !(objectOM is ILocalized))
                return null;

            if (!HasCurrentContext())
                return null;

            Guid id = (objectOM as IHasId).Id;
            // An empty Id returns null before any query. Up to this point every failure yields
            // null.
            if (id == Guid.Empty)
                return null;

            // From here on, early exits return this empty dictionary instead of null. This lets a
            // caller tell a missing context or Id (null) from an entity that simply has no
            // localized rows (empty).
            IDictionary<string, IDictionary<string, string>> dicRet = new Dictionary<string, IDictionary<string, string>>();

            IObdalinDAO dao = CriteriaUtility.GetDAOInstanceByEntityType(objectOM.GetType());
            if (dao == null)
                return dicRet;

            string strAlias = "_locData";
            // Joins LocData under the alias _locData, linking its parent-guid column to the
            // entity's Id. Only rows for this entity are kept. Every projected column below is
            // then prefixed with that alias.
            ICriteria criteria = dao.CreateCriteria()
                                    .CreateAlias(strAlias, typeof(LocData), LocData.Names.Parent_Guid, "Id")
                                    .Add(Condition.Eq("Id", id));

            ILocalized localized = objectOM as ILocalized;
            if (localized == null || localized.LocalizedColumns == null)
                return dicRet;
            // Columns and properties are paired by index, so column i is read into property i.
            // When both arrays are present, a length mismatch throws before any query runs.
            if (localized.LocalizedColumns != null && localized.LocalizedProperties != null && localized.LocalizedColumns.Length != localized.LocalizedProperties.Length)
                throw new Exception("Total localized columns aren't equals total localized properties");

            // Slot 0 always holds the language code, so the localized columns start at index 1.
            // For example, 3 localized columns give 4 projections: [_locData.language,
            // _locData.col0, _locData.col1, _locData.col2].
            int totalSelectProperties = localized.LocalizedColumns.Length + 1;
            Projections[] projections = new Projections[totalSelectProperties];
            projections[0] = Projections.Property(strAlias + "." + LocData.Names.Language_Code);
            string propertyName = string.Empty;

            //create projections
            for (int i = 1; i < totalSelectProperties; i++)
            {
                propertyName = localized.LocalizedColumns[i - 1];
                // A null or empty column name leaves its slot in the projection array null.
                if (!string.IsNullOrEmpty(propertyName))
                    projections[i] = Projections.Property(strAlias + "." + propertyName);
            }

            IList<object> results = (IList<object>)criteria.SetProjection(projections).List();
            if (results == null || results.Count == 0)
                return dicRet;

            IList<object> row = null;
            IDictionary<string, string> dicValue = null;
            foreach (object obj in results)
            {
                // Each result is expected to be a row list. Anything else, and empty rows, are
                // skipped.
                if (obj != null && obj is IList<object>)
                {
                    row = obj as IList<object>;
                    if (row == null || row.Count == 0)
                        continue;

                    dicValue = new Dictionary<string, string>();
                    // The language code in row[0] becomes the outer key. Dictionary.Add throws if
                    // two rows carry the same language code.
                    dicRet.Add(Convert.ToString(row[0]), dicValue);

                    // Row values are shifted by one because of the language slot. For example, row
                    // ["en", "Title", "Text"] with properties [Name, Description] gives
                    // dicRet["en"] = {Name: "Title", Description: "Text"}. Convert.ToString turns
                    // a null cell into an empty string.
                    for (int i = 0; i < localized.LocalizedProperties.Length; i++)
                        dicValue.Add(localized.LocalizedProperties[i], Convert.ToString(row[i + 1]));
                }
            }

            return dicRet;
        }
        #region IDataProvider Members
        /// <summary>
        /// Get entities by state and condition
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="state"></param>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        /// <returns></returns>
        public IList<T> List<T>(ResultState state, string propertyName, object propertyValue)
        {
            // No context and no DAO for T both return null, so a null result does not say which
            // check failed.
            if (!HasCurrentContext())
                return null;
            BaseDAO<T> dao = CriteriaUtility.GetDAOInstance<T>();
            if (dao == null)
                return null;

            // Builds a single equality filter on propertyName, narrowed by the result state, on
            // the table behind T's DAO.
            return dao.CreateCriteria().SetResultState(state).Add(Condition.Eq(propertyName, propertyValue)).List<T>();
        }

        /// <summary>
        /// Get entities by state, condition and additional filters
        /// </summary>
        /// <param name="state"></param>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        /// <param name="filters"></param>
        /// <returns></returns>
        public IList<T> List<T>(ResultState state, string propertyName, object propertyValue, ConditionExpress filters)
        {
            if (!HasCurrentContext())
                return null;
            BaseDAO<T> dao = CriteriaUtility.GetDAOInstance<T>();
            if (dao == null)
                return null;
            // GetCondition returns null for a null filters argument, and that value is passed
            // straight to Add. The filters condition is added before the equality condition.
            return dao.CreateCriteria().SetResultState(state).Add(GetCondition(filters)).Add(Condition.Eq(propertyName, propertyValue)).List<T>();
        }

        /// <summary>
        /// List of entities with filter on property
        /// </summary>
        /// <param name="entityType"></param>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        /// <returns></returns>
        public IList List(Type entityType, string propertyName, object propertyValue, string orderBy, ConditionExpress filters)
        {
            if (!HasCurrentContext())
                return null;

            IObdalinDAO dao = CriteriaUtility.GetDAOInstanceByEntityType(entityType);
            if (dao == null)
                return null;

            ICriteria criteria = dao.CreateCriteria();
            // Ordering is added only for a non-empty orderBy. A null or empty value adds no ORDER
            // BY.
            if (!string.IsNullOrEmpty(orderBy))
                criteria.Order(orderBy);

            // Unlike the generic overloads, this one checks filters for null itself before
            // converting it. It applies no ResultState and returns a non-generic list typed by
            // entityType.
            if (filters != null)
                criteria.Add(GetCondition(filters));
            return criteria.Add(Condition.Eq(propertyName, propertyValue)).List(entityType);
        }
      
        /// <summary>
        /// List of entities with filter on property and states
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="state"></param>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        /// <returns></returns>
        public IList<T> List<T>(ResultState state, string propertyName, object propertyValue, string orderBy)
        {
            if (!HasCurrentContext())
                return null;
            BaseDAO<T> dao = CriteriaUtility.GetDAOInstance<T>();
            if (dao == null)
                return null;
            ICriteria criteria = dao.CreateCriteria();
            if (!string.IsNullOrEmpty(orderBy))
                criteria.Order(orderBy);
            return criteria.Add(Condition.Eq(propertyName, propertyValue)).SetResultState(state).List<T>();
        }

        /// <summary>
        /// List of entities with filter on property and states
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="state"></param>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        /// <returns></returns>
        public IList<T> List<T>(ResultState state, string propertyName, object propertyValue, string orderBy, ConditionExpress filters)
        {
            if (!HasCurrentContext())
                return null;
            BaseDAO<T> dao = CriteriaUtility.GetDAOInstance<T>();
            if (dao == null)
                return null;
            ICriteria criteria = dao.CreateCriteria();
            if (!string.IsNullOrEmpty(orderBy))
                criteria.Order(orderBy);
            return criteria.Add(Condition.Eq(propertyName, propertyValue)).
                Add(GetCondition(filters)).
                SetResultState(state).List<T>();
        }

        /// <summary>
        /// List of entities with filter on linkEntity and states
        /// example: Sale(Entity code = F) has list of Links(A,B,C)
        /// We want get all links with F = sale.Code
        /// 
        /// SELECT * FROM dbo.Link WHERE Entity_Guid = @main.Id
        ///
        /// When middle type is A or B or C mean linkEntity = A or B or C
        /// mainId = sale.Code
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="state"></param>
        /// <param name="middleType">Type of middle table</param>
        /// <param name="linkColumn">column of middleType linked to mainTable</param>
        /// <param name="mainColumn">column of mainTable</param>
        /// <param name="mainId">value of mainColumn</param>
        /// <returns></returns>
        public IList<T> List<T>(ResultState state, Type middleType, string linkColumn, string mainColumn, Guid mainId)
        {
            if (!HasCurrentContext())
                return null;
            BaseDAO<T> dao = CriteriaUtility.GetDAOInstance<T>();
            if (dao == null)
                return null;
            // The alias is the middle type's name with a leading underscore, e.g. a middle type
            // named LinkA gives _LinkA. Columns of the joined table are then addressed as
            // _LinkA.column.
            string linkAlias = "_" + middleType.Name;
            // Joins middleType where its linkColumn equals T's Id, then keeps only the rows whose
            // middle-table mainColumn equals mainId.
            return dao.CreateCriteria()
                        .CreateAlias(linkAlias, middleType, linkColumn, "Id")
                        .Add(Condition.Eq(linkAlias + "." + mainColumn, mainId))
                        .SetResultState(state).List<T>();
        }

        /// <summary>
        /// List of entities with filter on linkEntity and states
        /// example: Sale(Entity code = F) has list of Links(A,B,C)
        /// We want get all links with F = sale.Code
        /// 
        /// SELECT * FROM dbo.Link WHERE Entity_Guid = @main.Id
        ///
        /// When middle type is A or B or C mean linkEntity = A or B or C
        /// mainId = sale.Code
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="state"></param>
        /// <param name="middleType">Type of middle table</param>
        /// <param name="linkColumn">column of middleType linked to mainTable</param>
        /// <param name="mainColumn">column of mainTable</param>
        /// <param name="mainId">value of mainColumn</param>
        /// <param name="orderBy">order by column of middleType</param>
        /// <returns></returns>
        public IList<T> List<T>(ResultState state, Type middleType, string linkColumn, string mainColumn, Guid mainId, string orderBy, string linkOrderBy = null)
        {
            if (!HasCurrentContext())
                return null;
            BaseDAO<T> dao = CriteriaUtility.GetDAOInstance<T>();
            if (dao == null)
                return null;
            string linkAlias = "_" + middleType.Name;
            ICriteria criteria = dao.CreateCriteria();
            if (!string.IsNullOrEmpty(orderBy))
                criteria.Order(orderBy);

            // linkOrderBy names a column of the middle type, so it is prefixed with the link
            // alias. It is added after orderBy.
            if (!string.IsNullOrEmpty(linkOrderBy))
                criteria.Order(linkAlias + "." + linkOrderBy);

            return criteria.CreateAlias(linkAlias, middleType, linkColumn, "Id")
                        .Add(Condition.Eq(linkAlias + "." + mainColumn, mainId))
                        .SetResultState(state).List<T>();
        }

        /// <summary>
        /// Dictionary of entities
        /// </summary>
        /// <typeparam name="K"></typeparam>
        /// <typeparam name="V"></typeparam>
        /// <param name="state"></param>
        /// <param name="keyColumn"></param>
        /// <param name="filterColumn"></param>
        /// <param name="filterId"></param>
        /// <returns></returns>
        public IDictionary<K, V> Dictionary<K, V>(ResultState state, string keyColumn, string filterColumn, Guid filterId, ConditionExpress filterExpress)
        {
            if (!HasCurrentContext())
                return null;

            Type typeofV = typeof(V);
            // V must implement IObdalinOM, looked up by the interface's simple name. Otherwise the
            // method returns null without querying.
            if (typeofV.GetInterface(typeof(IObdalinOM).Name) == null)
                return null;

            BaseDAO<V> dao = CriteriaUtility.GetDAOInstance<V>();
            if (dao == null)
                return null;

            IList<V> lstValues = dao.CreateCriteria().Add(GetCondition(filterExpress)).Add(Condition.Eq(filterColumn, filterId)).SetResultState(state).List<V>();

            // An empty result returns null, not an empty dictionary.
            if (lstValues == null || lstValues.Count == 0)
                return null;
            PropertyInfo piKey = ReflectionHelper.GetPropertyInfo(typeofV, keyColumn);
            // A key column that is not a property of V throws before any dictionary is built.
            if (piKey == null)
                throw new Exception(string.Format("Get property error : Can't find the key column {0} of class {1}", keyColumn, typeofV.Name));

            IDictionary<K, V> ret = new Dictionary<K, V>();
            V v = default(V);
            K k = default(K);
            for (int i = 0; i < lstValues.Count; i++)
            {
                v = lstValues[i];
                if (v == null)
                    continue;
                // The key is read by reflection and cast directly to K, so no conversion happens.
                // For example, a Guid property with K = string throws InvalidCastException.
                k = (K)piKey.GetValue(v, null);
                // Keys must be unique across the filtered rows. A second entity with the same key
                // throws instead of replacing the first, and null entities are skipped.
                if (!ret.ContainsKey(k))
                    ret.Add(k, v);
                else
                    throw new Exception(string.Format("Get property error : The key {0} already present in dictionary", k));
            }

            return ret;
        }

        public IDictionary<K, V> Dictionary<K, V>(Type type, string keyColumn, string filterColumn, Guid filterId, string valueColumn)
        {
            if (!HasCurrentContext())
                return null;

            IObdalinDAO dao = CriteriaUtility.GetDAOInstanceByEntityType(type);

            if (dao == null)
                return null;

            // Projects only keyColumn and valueColumn, so each row is a two-element array [key,
            // value].
            IList<object[]> lstValues = dao.CreateCriteria().
                Add(Condition.Eq(filterColumn, filterId))
                .SetProjection(Projections.Property(keyColumn), Projections.Property(valueColumn)).List<object[]>();

            if (lstValues.IsNULLOrEmpty())
                return null;

            IDictionary<K, V> ret = new Dictionary<K, V>();
            object[] rowValue = null;
            K k = default(K);
            for (int i = 0; i < lstValues.Count; i++)
            {
                rowValue = lstValues[i];
                if (rowValue == null)
                    continue;

                // Unlike the other Dictionary overload, key and value go through
                // DbConverter.ChangeType. A repeated key keeps its first value and the later row
                // is dropped without an error.
                k = (K)DbConverter.ChangeType(typeof(K), rowValue[0]);
                if (!ret.ContainsKey(k))
                    ret.Add(k, (V)DbConverter.ChangeType(typeof(V), rowValue[1]));
            }

            return ret;
        }


        /// <summary>
        /// Get one entity by state and condition
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="state"></param>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        /// <returns></returns>
        public T Get<T>(ResultState state, string propertyName, object propertyValue)
        {
            if (!HasCurrentContext())
                return default(T);
            BaseDAO<T> dao = CriteriaUtility.GetDAOInstance<T>();
            if (dao == null)
                return default(T);
            // Expects at most one matching entity. It returns default(T), which is null for
            // reference types, when there is no context or no DAO.
            return dao.CreateCriteria().Add(Condition.Eq(propertyName, propertyValue)).SetResultState(state).UniqueResult<T>();
        }
        /// <summary>
        /// Explicit interface implementation, reachable only through an IDataProvider reference. It
        /// returns the engine's current context, which can be null, as the other methods' checks
        /// show.
        /// </summary>
        IContext IDataProvider.GetCurrentSession()
        {
            return DALEngine.CurrentContext;
        }

        /// <summary>
        /// Save object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="savedObject"></param>
        public void Save<T>(T savedObject)
        {
            // Save needs no current context. It builds its DAO with Activator, so the DAO type
            // needs a parameterless constructor. It does nothing when no DAO type is found or the
            // instance is not a BaseDAO<T>.
            Type daotype = CriteriaUtility.GetDAOType<T>();
            if (daotype == null)
                return;
            BaseDAO<T> dao = Activator.CreateInstance(daotype) as BaseDAO<T>;
            if (dao == null)
                return;

            dao.SaveOrUpdateCommit(savedObject);
        }

        public void ActiveDefaultSession(bool active)
        {
            DALEngine.ActiveDefaultSession(active);
        }

        /// <summary>
        /// Matches every entity whose Id is in ids through an IN condition. The list is passed as a
        /// non-generic IList to Condition.In.
        /// </summary>
        public IList GetEntities(Type entityType, IList<Guid> ids)
        {
            if (!HasCurrentContext())
                return null;
            IObdalinDAO dao = CriteriaUtility.GetDAOInstanceByEntityType(entityType);
            if (dao == null)
                return null;

            return dao.CreateCriteria()
                .Add(Condition.In("Id", (IList)ids))
                .List(entityType);
        }

        public IList GetEntities(Type entityType, Condition[] conditions)
        {
            // This overload makes no current-context check. A null conditions array throws in the
            // foreach, and each condition is added in array order.
            IObdalinDAO dao = CriteriaUtility.GetDAOInstanceByEntityType(entityType);
            if (dao == null)
                return null;
            ICriteria criteria = dao.CreateCriteria();
            foreach (Condition cond in conditions)
                criteria.Add(cond);

            return criteria
                .List(entityType);
        }

        public IList GetEntities(Type entityType, Condition condition, ConditionExpress additionFilters = null)
        {
            IObdalinDAO dao = CriteriaUtility.GetDAOInstanceByEntityType(entityType);
            if (dao == null)
                return null;
            ICriteria criteria = dao.CreateCriteria();

            // Optional filters are converted and added first, then the single condition.
            if (additionFilters != null)
                criteria.Add(GetCondition(additionFilters));

            return criteria
                .Add(condition)
                .List(entityType);
        }

        public IList GetEntities(Type entityType, Guid[] ids)
        {
            if (!HasCurrentContext())
                return null;
            IObdalinDAO dao = CriteriaUtility.GetDAOInstanceByEntityType(entityType);
            if (dao == null)
                return null;

            return dao.CreateCriteria()
                .Add(Condition.In("Id", ids))
                .List(entityType);
        }

        public object GetEntity(Type entityType, Guid id)
        {
            // Looks up one entity by its Id. It makes no current-context check.
            IObdalinDAO dao = CriteriaUtility.GetDAOInstanceByEntityType(entityType);
            if (dao == null)
                return null;

            return dao.CreateCriteria()
                .Add(Condition.Eq("Id", id))
                .UniqueResult(entityType);
        }

        public object GetEntity(Type entityType, Condition[] conditions)
        {
            IObdalinDAO dao = CriteriaUtility.GetDAOInstanceByEntityType(entityType);
            if (dao == null)
                return null;
            ICriteria criteria = dao.CreateCriteria();

            foreach (Condition cond in conditions)
                criteria.Add(cond);
            return criteria
                .UniqueResult(entityType);
        }

        public object GetEntity(Type entityType, Condition condition)
        {
            IObdalinDAO dao = CriteriaUtility.GetDAOInstanceByEntityType(entityType);
            if (dao == null)
                return null;

            return dao.CreateCriteria()
                .Add(condition)
                .UniqueResult(entityType);
        }

        public IDictionary<string, string> GetSubsCode<T>(Guid entityId, List<SubPropertyInfo> lstSubProperty)
        {
            // Input checks come before the context check, and each failing check returns null.
            if (entityId == Guid.Empty)
                return null;
            if (lstSubProperty == null || lstSubProperty.Count == 0)
                return null;
            if (!HasCurrentContext())
                return null;

            BaseDAO<T> dao = CriteriaUtility.GetDAOInstance<T>();
            if (dao == null)
                return null;

            ICriteria criteria = dao.CreateCriteria();

            string aliasCurrent = string.Empty;
            SubPropertyInfo subProp = null;

            IList<Projections> lstProjection = new List<Projections>();
            IDictionary<string, string> dicRet = new Dictionary<string, string>();
            for (int i = 0; i < lstSubProperty.Count; i++)
            {
                subProp = lstSubProperty[i];
                // Only the first entry for each PropertyName is used. dicRet doubles as the
                // seen-set, and each key starts as null until the query fills it.
                if (!dicRet.ContainsKey(subProp.PropertyName))
                {
                    aliasCurrent = CriteriaUtility.GetColumnAlias(i);

                    // Each distinct sub-property gets its own left outer join under the alias from
                    // GetColumnAlias(i), linking PropertyReferenceTo and PropertyReferenceFrom.
                    // The outer join keeps the main row when a reference is missing, and
                    // FieldReturn of the joined type is projected.
                    criteria.CreateAlias(JoinType.LeftOuterJoin, aliasCurrent, subProp.ObjectPropertyType, subProp.PropertyReferenceTo, subProp.PropertyReferenceFrom);
                    lstProjection.Add(Projections.Property(aliasCurrent + "." + subProp.FieldReturn));

                    dicRet.Add(subProp.PropertyName, null);
                }
            }

            // Filters on the entity's Id and caps the query at one row starting at offset 0.
            var res = criteria
                .Add(Condition.Eq("Id", entityId))
                .SetProjection(lstProjection)
                .SetFirstResult(0)
                .SetMaxResults(1)
                .UniqueResult();

            if (res is IList<object>)
            {
                IList<object> row = res as IList<object>;
                // Values are copied by position only when the row length equals
                // lstSubProperty.Count; otherwise every entry stays null. For example,
                // sub-properties [Customer, Currency] and row ["C01", "EUR"] give {Customer:
                // "C01", Currency: "EUR"}.
                if (row != null && row.Count > 0 && row.Count == lstSubProperty.Count)
                {
                    string propertyName = string.Empty;
                    for (int i = 0; i < lstSubProperty.Count; i++)
                    {
                        subProp = lstSubProperty[i];
                        propertyName = subProp.PropertyName;
                        if (dicRet.ContainsKey(propertyName))
                            dicRet[propertyName] = Convert.ToString(row[i]);
                    }
                }
            }
            else
            {
                // A result that is not a list is taken as the single projected value. It is stored
                // only when exactly one sub-property was requested.
                if (lstSubProperty.Count == 1)
                {
                    string propertyName = lstSubProperty[0].PropertyName;
                    dicRet[propertyName] = Convert.ToString(res);
                }
            }

            return dicRet;
        }

        public IDictionary<string, object> GetCustomValues(Type entityType, Guid id, ref Guid customId)
        {
            if (!HasCurrentContext())
                return null;

            // customId is passed by reference, so CustomizationTools can change the caller's
            // value.
            return CustomizationTools.GetCustomValues(entityType, id, ref customId);
        }

        public Boolean IsDisableBinding()
        {
            // The && stops evaluation when there is no context, so DisableBinding is never read
            // from a null context.
            return HasCurrentContext() && DALEngine.CurrentContext.DisableBinding;
        }

        #endregion

        #region Private methods & properties

        private bool HasCurrentContext()
        {
            return DALEngine.CurrentContext != null;
        }

        /// <summary>
        /// Converts one ConditionExpress into a Condition. The operator passes through its string
        /// name into the Operator enum, so both enums need matching member names.
        /// </summary>
        private static Condition GetCondition(ConditionExpress filterExpress)
        {
            if (filterExpress == null)
                return null;

            Condition condition = new Condition();
            condition.Operator = DbConverter.ToEnum<Operator>(Convert.ToString(filterExpress.Operator));
            condition.PropertyName = filterExpress.PropertyName;
            condition.OtherPropertyName = filterExpress.OtherPropertyName;

            // A null or empty Values array leaves condition.Values unset. Otherwise each value is
            // copied by index, and nested expressions are converted recursively, so a value can be
            // a whole sub-condition or a projection.
            if (filterExpress.Values != null && filterExpress.Values.Length != 0)
            {
                var lenValue = filterExpress.Values.Length;
                condition.Values = new object[lenValue];
                object v = null;
                for (int i = 0; i < lenValue; i++)
                {
                    v = filterExpress.Values[i];
                    if (v is ConditionExpress)
                        v = GetCondition(v as ConditionExpress);
                    else if (v is ProjectionsExpress)
                        v = GetProjections(v as ProjectionsExpress);
                    else if (v is FilterContextParam)
                    {
                        // A FilterContextParam is resolved at query time. CURRENT_BOOKYEAR becomes
                        // the current context's BookYearId. With no context, or for any other
                        // member, the enum value itself is stored.
                        FilterContextParam filterValue = DbConverter.ToEnum<FilterContextParam>(Convert.ToString(v));
                        if (filterValue == FilterContextParam.CURRENT_BOOKYEAR)
                        {
                            if (DALEngine.CurrentContext != null)
                                v = DALEngine.CurrentContext.BookYearId;
                        }
                    }
                    condition.Values[i] = v;
                }
            }

            return condition;
        }

        /// <summary>
        /// Mirrors GetCondition for projections: the operator is converted by name, and property,
        /// alias and values are copied.
        /// </summary>
        private static Projections GetProjections(ProjectionsExpress projectionsExpress)
        {
            if (projectionsExpress == null)
                return null;
            Projections projection = new Projections();
            projection.Operator = DbConverter.ToEnum<Operator>(Convert.ToString(projectionsExpress.Operator));
            projection.PropertyName = projectionsExpress.Property;
            projection.Alias = projectionsExpress.Alias;
            object[] objValues = projectionsExpress.Values;

            switch (projection.Operator)
            {
                // For DatePart and DateAdd with exactly three values, the array is cloned so the
                // caller's ProjectionsExpress keeps its own values. Slot 0 becomes a Datepart
                // enum, slot 2 a converted nested projection, and slot 1 is left unchanged. Any
                // other length passes through as is.
                case Operator.DatePart:
                case Operator.DateAdd:
                    if (objValues != null && objValues.Length == 3)
                    {
                        objValues = (object[])objValues.Clone();
                        objValues[0] = DbConverter.ToEnum<Datepart>(Convert.ToString(objValues[0]));
                        objValues[2] = GetProjections(objValues[2] as ProjectionsExpress);
                    }
                    break;
            }
            projection.Values = objValues;

            return projection;
        }

        public IList GetEntities(Type entityType, string parentProperty, Guid parentId, string orderProperty)
        {
            // Type.GetProperty finds public instance properties by exact name. A null
            // orderProperty throws ArgumentNullException, and an unknown name reaches the
            // exception below.
            PropertyInfo prop = entityType.GetProperty(orderProperty);
            if (prop != null)
            {
                string propSql = prop.Name;
                // The ORDER BY uses the database column name. If the property carries
                // RealNameInDB, that attribute's Name replaces the property name, e.g. property
                // SortIndex marked with the name Sort_Order orders by Sort_Order.
                object[] attrs = prop.GetCustomAttributes(typeof(RealNameInDB), false);
                if (attrs != null && attrs.Length > 0)
                    propSql = (attrs[0] as RealNameInDB).Name;

                IObdalinDAO dao = CriteriaUtility.GetDAOInstanceByEntityType(entityType);
                if (dao == null)
                    return null;

                // Matches rows whose parentProperty equals parentId, sorted by the resolved
                // column. It makes no current-context check.
                return dao.CreateCriteria()
                          .Add(Condition.Eq(parentProperty, parentId))
                          .Order(propSql)
                          .List(entityType);
            }
            else throw new Exception(string.Format("Can't find order collection by property {0}", orderProperty));
        }

        #endregion
    }
}
