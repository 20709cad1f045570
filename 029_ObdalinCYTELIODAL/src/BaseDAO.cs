/*
 * Builds criteria queries for entity type T and turns save, update and delete requests on T, and
 * on the entities mapped to it, into action queues and write parameters. Queries get default
 * conditions: the DAO's own GetDefaultFilter result and, for folder-scoped entities, a Folder_Id
 * condition taken from DALEngine.CurrentContext. Public writes run reflected hook methods on the
 * DAO registered for the entity and then a CriteriaExecute action. The IWriterDAO members build
 * one ActionQueue per entity, walk its mapping items and attach child queues before or after it,
 * sending each child to the DAO of its own runtime type. GetInsertOrUpdateParams fills a
 * CriteriaParams with columns, values, conditions, audit, folder and localized data. Each
 * CreateCriteria call replaces the shared _criteria field, which the parameterless Insert, Update
 * and Delete, SetBulkCopyCriteria and the JSON methods then read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Tous les créateurs de DAO doivent dériver de cette classe et ensuite 'overrider' les méthodes nécessaires pour la manipulation et la consultation des tables
    /// </summary>
    /// <typeparam name="T">
    /// type de DAO 
    /// </typeparam>
    public class BaseDAO<T> : IObdalinDAO, IWriterDAO
    {
        /// <summary>
        /// The critera instance
        /// </summary>
        private ICriteria _criteria;

        /// <summary>
        /// Gets the critera instance.
        /// </summary>
        public ICriteria CriteriaInstance
        {
            // The setter is internal and is used by JsonCriteriaDeserialize; every CreateCriteria
            // overload also overwrites the backing field, so this holds the criteria created most
            // recently by this DAO instance.
            get { return _criteria; }
            internal set { _criteria = value; }
        }

        /// <summary>
        /// Order matters here: AddDefaultBehaviors reads IsCustomization from the criteria, so the
        /// flag is set before it runs. With isCustomization true, neither the DAO default filter
        /// nor the Folder_Id condition is added. DAOType records this DAO's runtime type, which may
        /// be a subclass of BaseDAO&lt;T&gt;.
        /// </summary>
        internal CriteriaExecute<T> CreateCriteriaExecute(bool isCustomization = false)
        {
            CriteriaExecute<T> result = new CriteriaExecute<T>();
            result.IWriterCriteria.IsCustomization = isCustomization;
            result.IWriterCriteria.DAOType = this.GetType();
            _criteria = result;

            this.AddDefaultBehaviors(_criteria);
            return result;
        }

        /// <summary>
        /// Creates the criteria.
        /// </summary>
        /// <returns></returns>
        public ICriteria CreateCriteria()
        {
            // Equivalent to CreateCriteria(false), so default filters and folder scoping apply.
            return this.CreateCriteriaExecute();
        }

        public ICriteria CreateCriteria(bool isCustomization)
        {
            return this.CreateCriteriaExecute(isCustomization);
        }

        /// <summary>
        /// Creates the criteria.
        /// </summary>
        /// <returns></returns>
        public ICriteria CreateCriteria(ICriteria subCriteria)
        {
            // A null sub-criteria is accepted; a non-null one must target T, otherwise a plain
            // Exception is thrown. This overload adds no default conditions and sets neither
            // IsCustomization nor DAOType. Seek uses it to wrap the caller's criteria inside a new
            // one.
            if (subCriteria != null)
            {
                if (subCriteria.EntityType != typeof(T))
                {
                    throw new Exception("The sub criteria should have the same entity type as main criteria");
                }
            }

            CriteriaExecute<T> result = new CriteriaExecute<T>();
            result.IWriterCriteria.SubCriteria = subCriteria;

            _criteria = result;
            return result;
        }

        /// <summary>
        /// Only IWriterCriteria instances are changed. Past that check, DefaultConditions is always
        /// replaced, even with an empty array, so running it twice does not stack conditions.
        /// Example: the entity implements IHasFolderId but not IObdalinGlobal, there is no shared
        /// connection, the criteria is not customized and the DAO filter is [A]. The result is then
        /// [Folder_Id = current folder, A].
        /// </summary>
        protected void AddDefaultBehaviors(ICriteria criteria)
        {
            if (criteria == null || !(criteria is IWriterCriteria))
            {
                return;
            }

            IWriterCriteria iwriterCriteria = criteria as IWriterCriteria;

            var lstDefaultFilter = criteria.IsCustomization ? null : this.GetDefaultFilter();
            if (lstDefaultFilter == null)
            {
                lstDefaultFilter = new List<Condition>();
            }

            if (DALEngine.CurrentContext != null && !DALEngine.CurrentContext.IsActivedSharedConnection)
            {
                // Interfaces are matched by simple name through GetInterface, not by type
                // identity. The folder condition goes to index 0, so it comes before the DAO's own
                // default conditions.
                if (!criteria.IsCustomization && typeof(T).GetInterface(typeof(IObdalinGlobal).Name) == null && typeof(T).GetInterface(typeof(IHasFolderId).Name) != null)
                {
                    lstDefaultFilter.Insert(0, Condition.Eq("Folder_Id", DALEngine.CurrentContext.FolderId));
                }
            }

            iwriterCriteria.DefaultConditions = lstDefaultFilter.ToArray();
        }

        /// <summary>
        /// Custom-field entities get no filter. Otherwise it looks up the DAO registered for T and
        /// uses reflection to find a non-public instance GetDefaultFilter declared directly on that
        /// DAO's class, because of DeclaredOnly. An override inherited from an intermediate base
        /// class is not found and gives null. A result that is not an IList&lt;Condition&gt; also
        /// becomes null, and AddDefaultBehaviors turns null into an empty list.
        /// </summary>
        protected virtual IList<Condition> GetDefaultFilter()
        {
            if (CriteriaUtility.IsCustomField(typeof(T)))
            {
                return null;
            }

            var daoInstance = CriteriaUtility.GetDAOInstanceByEntityType(typeof(T));
            if (daoInstance == null)
            {
                return null;
            }

            MethodInfo mi = daoInstance.GetType().GetMethod("GetDefaultFilter", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (mi == null)
            {
                return null;
            }

            var result = mi.Invoke(daoInstance, null) as IList<Condition>;

            return result;
        }

        /// <summary>
        /// Entity types that implement IObdalinGlobal, matched by name, commit through a
        /// DALGlobalTransaction; all others use a DALTransaction. The commit methods below wrap
        /// their work in the returned object with a using block.
        /// </summary>
        private IDbTransaction CreateTransaction<T>()
        {
            if (typeof(T).GetInterface(typeof(IObdalinGlobal).Name) != null)
            {
                return new DALGlobalTransaction();
            }

            return new DALTransaction();
        }

        /// <summary>
        /// Sets the bulk copy criteria
        /// </summary>
        /// <param name="bulkCopyCriteria">
        /// The bulk copy criteria.
        /// </param>
        public virtual ICriteria SetBulkCopyCriteria(ICriteria bulkCopyCriteria)
        {
            // Reuses the current criteria when there is one; otherwise it creates one with default
            // filters. The bulk-copy criteria is attached only when the criteria implements
            // IWriterCriteria, and the criteria is returned in both cases.
            var criteria = this.CriteriaInstance;
            if (criteria == null)
            {
                criteria = this.CreateCriteria();
            }

            IWriterCriteria iwriterCriteria = criteria as IWriterCriteria;
            if (iwriterCriteria != null)
            {
                iwriterCriteria.BulkCopyCriteria = bulkCopyCriteria;
            }

            return criteria;
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        public virtual int GetCount()
        {
            // Counts rows through a Count projection on Id over a criteria that carries the
            // default conditions, so folder scoping and DAO filters limit the count.
            return this.CreateCriteriaExecute().SetProjection(Projections.Count("Id")).UniqueResult<int>();
        }

        /// <summary>
        /// Retourne le type de l'objet principale associé au DAO
        /// </summary>
        protected virtual T GetObject(DataRow row, ResultState state)
        {
            // The default gives null for reference types. DAOs that turn rows into entities
            // through GetData must override it.
            return default(T);
        }

        /// <summary>
        /// Gets all.
        /// </summary>
        public virtual IList<T> GetAll()
        {
            // Lists every row of T that passes the default conditions. Because CreateCriteria
            // replaces CriteriaInstance, any criteria prepared earlier on this DAO is no longer
            // current afterwards.
            return this.CreateCriteria().List<T>();
        }

        /// <summary>
        /// Gets all.
        /// </summary>
        public virtual IList<T> GetAll(ResultState state)
        {
            return this.CreateCriteria().SetResultState(state).List<T>();
        }

        /// <summary>
        /// Loads the specified id.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        public virtual T Load(Guid id)
        {
            // The Id condition is added to a criteria that already carries the default conditions,
            // including a Folder_Id condition for folder-scoped entities. What happens with zero
            // or several matches is up to UniqueResult.
            return this.CreateCriteriaExecute().Add(Condition.Eq("Id", id)).UniqueResult<T>();
        }

        /// <summary>
        /// Loads the specified id.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        public virtual T Load(Guid id, ResultState state)
        {
            return this.CreateCriteriaExecute().Add(Condition.Eq("Id", id)).SetResultState(state).UniqueResult<T>();
        }

        // The code column of the entity: its RealNameInDB when it has one (Global Currency: CodeISO).
        static readonly string CodeName = typeof(T).GetProperties().FirstOrDefault(p => p.Name == "Code")?.GetAttribute<RealNameInDB>()?.Name ?? "Code";

        /// <summary>
        /// Loads the specified code.
        /// </summary>
        /// <param name="code">
        /// The code.
        /// </param>
        /// <returns>
        /// </returns>
        public virtual T LoadByCode(string code)
        {
            // Filters on CodeName. That is the column named by the RealNameInDB attribute on T's
            // Code property, or "Code" when the property or the attribute is missing. It is
            // resolved once per closed generic type in a static initializer.
            return this.CreateCriteriaExecute().Add(Condition.Eq(CodeName, code)).UniqueResult<T>();
        }

        /// <summary>
        /// Same code lookup, with a ResultState handed to the criteria before the unique result is
        /// read.
        /// </summary>
        public virtual T LoadByCode(string code, ResultState state)
        {
            return this.CreateCriteriaExecute().Add(Condition.Eq(CodeName, code)).SetResultState(state).UniqueResult<T>();
        }
        #region Writer

        /// <summary>
        /// Fills critParams first; it is passed by ref because GetInsertOrUpdateParams creates it
        /// when null. The command is then built from it by the DbCommandFactory singleton. The
        /// return value of GetInsertOrUpdateParams is not used, and for a null savedObject
        /// critParams is passed on unchanged.
        /// </summary>
        protected virtual IDbCommandPhase GetInsertOrUpdateCommand(object savedObject, ref CriteriaParams critParams, ActionState state)
        {
            this.GetInsertOrUpdateParams(savedObject, ref critParams, state);
            return DbCommandFactory.Instance.GetFullInsertOrUpdateCommand(critParams);
        }

        /// <summary>
        /// Collects everything needed to write one entity. It returns null for null input and
        /// throws unless the object derives from BaseOM. The steps run in a fixed order: related
        /// new entities are handled first, then the state is resolved, then audit and folder fields
        /// are stamped on the object. Only after that are property values read, so on inserts the
        /// stamped values reach the column list. Updates take conditions plus only the changed
        /// properties, unless the state is InsertOrUpdate.
        /// </summary>
        protected virtual CriteriaParams GetInsertOrUpdateParams(object savedObject, ref CriteriaParams critParams, ActionState state)
        {
            if (savedObject == null)
            {
                return null;
            }

            if (!(savedObject is BaseOM))
            {
                throw new InvalidOperationException("The insert/update objects should be inherited from BaseOM");
            }

            BaseOM baseOM = savedObject as BaseOM;

            if (critParams == null)
            {
                critParams = new CriteriaParams();
            }

            // Related entities are processed for None, Insert, Update and InsertOrUpdate only. A
            // Delete state skips this and then throws in ParseExecuteActionState.
            switch (state)
            {
                case ActionState.None:
                case ActionState.Insert:
                case ActionState.Update:
                case ActionState.InsertOrUpdate:
                    ProcessAfterSaveOrUpdate(ref critParams, baseOM);
                    break;
            }

            critParams.Id = baseOM.Id;
            critParams.Entity = savedObject;

            // None is resolved here to Insert or Update. The state is assigned before the IsInsert
            // checks that follow.
            critParams.State = ParseExecuteActionState(baseOM.Id, baseOM.IsSpecifiedId, state);
            critParams.EntityType = savedObject.GetType();

            ProcessAuditLog(savedObject, critParams.IsInsert);

            // Folder stamping is skipped on a shared connection. AddDefaultBehaviors adds no
            // Folder_Id condition in that case either.
            if (!DALEngine.CurrentContext.IsActivedSharedConnection)
            {
                ProcessFolderId(savedObject);
            }

            // MetaModel returns a name-to-PropertyInfo dictionary, and an entity with no editable
            // property cannot be written. Fields listed in critParams.AutoIncrementDb are removed
            // from it. As a result they are never written with the full column list, and an update
            // that tracks a change to one of them fails the editable check further down.
            var editableProps = MetaModel.GetEditableProperties(critParams.EntityType);

            if (editableProps.IsNullOrEmpty())
            {
                throw new Exception("Can't find any editable property");
            }
            // ignore import id
            foreach (var item in critParams.AutoIncrementDb.Select(r => r.Field))
            {
                editableProps.Remove(item);
            }

            if (critParams.IsInsert)
            {
                this.GetInsertUpdatePropertiesValues(savedObject, critParams, editableProps);
            }
            else
            {
                // Composite-key entities are updated by matching all their key columns instead of
                // Id. IsValidKey false aborts with an exception. Any conditions already on
                // critParams are replaced.
                if (savedObject is ICompositeKey)
                {
                    ICompositeKey iKey = baseOM as ICompositeKey;
                    if (iKey != null)
                    {
                        if (iKey.IsValidKey == false)
                        {
                            throw new Exception("Update failed: The keys is invalid");
                        }

                        critParams.Conditions = new List<Condition>();
                        foreach (var item in iKey.KeysValues)
                        {
                            critParams.Conditions.Add(Condition.Eq(item.Key, item.Value));
                        }
                    }
                }
                else
                {
                    // An empty Id is allowed only when the caller put conditions on critParams
                    // beforehand. With a non-empty Id, earlier conditions are discarded and only
                    // Id equality is used.
                    if (critParams.Id == Guid.Empty)
                    {
                        if (critParams.Conditions.IsNULLOrEmpty())
                        {
                            throw new Exception("Update failed: Id can't be empty");
                        }
                    }
                    else
                    {
                        critParams.Conditions = new List<Condition>();
                        critParams.Conditions.Add(Condition.Eq("Id", critParams.Id));
                    }
                }

                // InsertOrUpdate writes every editable column, as an insert does. A plain Update
                // writes only what the entity tracked as changed.
                if (state == ActionState.InsertOrUpdate)
                {
                    this.GetInsertUpdatePropertiesValues(savedObject, critParams, editableProps);
                }
                else
                {
                    // get updated properties
                    critParams.Properties = baseOM.UpdatedProperties;
                    critParams.Values = baseOM.UpdatedValues;

                    // Each changed property must be editable. Its value is converted for the
                    // property's type in place, at the same index, so Properties and Values stay
                    // aligned. Example: with Properties [Name, Rate] and Rate not editable, Name
                    // is converted and then index 1 throws. A null or empty list leaves no columns
                    // to set.
                    if (!critParams.Properties.IsNULLOrEmpty())
                    {
                        string updatedProperty = string.Empty;
                        for (int i = 0; i < critParams.Properties.Length; i++)
                        {
                            updatedProperty = critParams.Properties[i];
                            if (!editableProps.ContainsKey(updatedProperty))
                            {
                                throw new Exception(string.Format("Updated property {0} isn't an editable property", updatedProperty));
                            }

                            critParams.Values[i] = CriteriaUtility.GetExecuteParamValue(editableProps[updatedProperty].PropertyType, critParams.Values[i]);
                        }
                    }
                }
            }

            // Copied back so the entity reports the state actually used. ProcessLocalized, which
            // comes next, reads critParams.IsInsert to decide whether stored translations need to
            // be loaded for comparison.
            baseOM.ActionState = critParams.State;

            this.ProcessLocalized(savedObject, critParams);

            CriteriaUtility.SetIdWithoutSpecifiedId(savedObject, critParams.Id);

            // Custom data is attached only when the entity reports customization.
            // AddExecutionEntities records the entity; ProcessAfterSaveOrUpdate checks
            // ExecutionEntities so that it does not build a second insert for an entity already in
            // this parameter set.
            if (baseOM.HasCustomized())
            {
                critParams.CustomId = baseOM.CustomId;
                critParams.Custom = baseOM.Custom;
            }

            critParams.AddExecutionEntities(baseOM);

            return critParams;
        }

        /// <summary>
        /// Reads every editable property in the dictionary's enumeration order and converts it for
        /// its declared type. The Id column takes critParams.Id rather than the property value.
        /// Properties and Values come from the same unmodified dictionary, so index i of one
        /// belongs to index i of the other.
        /// </summary>
        private void GetInsertUpdatePropertiesValues(object savedObject, CriteriaParams critParams, Dictionary<string, PropertyInfo> editableProperties)
        {
            IList<object> lstExecuteParams = new List<object>();
            object value = null;
            foreach (var item in editableProperties)
            {
                if (item.Key == "Id")
                {
                    value = critParams.Id;
                }
                else
                {
                    value = item.Value.GetValue(savedObject, null);
                }

                lstExecuteParams.Add(CriteriaUtility.GetExecuteParamValue(item.Value.PropertyType, value));
            }

            critParams.Properties = editableProperties.Keys.ToArray();
            critParams.Values = lstExecuteParams.ToArray();
        }

        /// <summary>
        /// Only None and Delete are handled; Insert, Update, InsertOrUpdate and any other value
        /// pass through unchanged. None with an empty Id gives Insert. None with an Id and
        /// IsSpecifiedId true also gives Insert, since a caller-chosen id does not mean the row
        /// exists. None with an Id and IsSpecifiedId false gives Update.
        /// </summary>
        protected virtual ActionState ParseExecuteActionState(Guid id, bool isSpecifiedId, ActionState state)
        {
            var newState = state;
            switch (state)
            {
                case ActionState.None:
                    if (id == Guid.Empty || isSpecifiedId)
                    {
                        newState = ActionState.Insert;
                    }
                    else
                    {
                        newState = ActionState.Update;
                    }

                    break;
                case ActionState.Delete:
                    throw new InvalidOperationException("Can't save or update with delete state");
            }

            return newState;
        }
        /// <summary>
        /// Handles entities assigned to reference properties of baseOM; UpdatedEntities is keyed by
        /// property name. An entry is used only if the session already has an action queue for that
        /// entity and the owner type has the named property. When the related entity resolves to
        /// Insert and is not yet in this parameter set, its insert command is built on the same
        /// critParams and added to BeforeCommands.
        /// </summary>
        protected virtual void ProcessAfterSaveOrUpdate(ref CriteriaParams critParams, BaseOM baseOM)
        {
            if (baseOM == null)
            {
                return;
            }

            if (baseOM.UpdatedEntities.IsNULLOrEmpty())
            {
                return;
            }

            var session = DALEngine.CurrentContext;
            PropertyInfo property = null;
            ActionQueue actionQueue = null;
            var ownerType = baseOM.GetType();
            foreach (var item in baseOM.UpdatedEntities)
            {
                actionQueue = session.GetActionQueue(item.Value);

                if (actionQueue == null)
                {
                    continue;
                }

                property = ReflectionHelper.GetPropertyInfo(ownerType, item.Key);
                if (property == null)
                {
                    continue;
                }

                var newBaseOM = item.Value as BaseOM;
                var hanldeAction = this.ParseExecuteActionState(newBaseOM.Id, newBaseOM.IsSpecifiedId, actionQueue.State);
                // after process this will work for other action 
                if (hanldeAction == ActionState.Insert && !critParams.ExecutionEntities.Contains(newBaseOM))
                {
                    // The recursive call goes through GetInsertOrUpdateParams again on the shared
                    // critParams, so the related entity's own new related entities are handled
                    // before it.
                    var cmd = this.GetInsertOrUpdateCommand(newBaseOM, ref critParams, hanldeAction);
                    if (cmd != null)
                    {
                        // change to update because this wil be insert
                        actionQueue.State = ActionState.Update;
                        critParams.BeforeCommands.Add(cmd);
                    }
                }

                // The property is assigned back on every entry that passes the two checks above,
                // whether or not a command was built.
                property.SetValue(baseOM, newBaseOM, null);
            }
        }

        /// <summary>
        /// Version is incremented for any IVersionOM on each call, before the session checks, so it
        /// also happens in the default session. Audit columns are set only outside the default
        /// session, with the UTC time and the session's GlobalUserId. Created and CreatedBy are set
        /// on insert, Modified and ModifiedBy otherwise, so an update never changes the creation
        /// fields.
        /// </summary>
        protected virtual void ProcessAuditLog(object savedObject, bool isNew)
        {
            if (savedObject == null)
            {
                return;
            }

            if (savedObject is IVersionOM)
            {
                var iVersion = savedObject as IVersionOM;
                iVersion.Version++;
            }

            var session = DALEngine.CurrentContext;
            if (session == null || session.IsDefaultSession)
            {
                return;
            }

            if (!(savedObject is IAuditLog))
            {
                return;
            }

            IAuditLog iaudit = savedObject as IAuditLog;

            if (iaudit == null)
            {
                return;
            }

            var utc = DateTime.UtcNow;

            if (isNew)
            {
                iaudit.Created = utc;
                iaudit.CreatedBy = DALEngine.CurrentContext.GlobalUserId;
            }
            else
            {
                iaudit.Modified = utc;
                iaudit.ModifiedBy = DALEngine.CurrentContext.GlobalUserId;
            }
        }

        /// <summary>
        /// Writes the session's FolderId into a Folder_Id property found by reflection on the
        /// runtime type. A global entity is left alone when there is no session. A type
        /// implementing IHasFolderId without a Folder_Id property is skipped, and an empty FolderId
        /// never overwrites the entity's current value.
        /// </summary>
        protected virtual void ProcessFolderId(object savedObject)
        {
            if (savedObject == null)
            {
                return;
            }

            if (savedObject is IObdalinGlobal)
            {
                if (DALEngine.CurrentContext == null)
                {
                    return;
                }
            }

            if (!(savedObject is IHasFolderId))
            {
                return;
            }

            IHasFolderId iLoc = savedObject as IHasFolderId;
            if (iLoc == null)
            {
                return;
            }

            PropertyInfo property = iLoc.GetType().GetProperty("Folder_Id");
            if (property == null)
            {
                return;
            }

            if (DALEngine.CurrentContext.FolderId != Guid.Empty)
            {
                property.SetValue(iLoc, DALEngine.CurrentContext.FolderId, null);
            }
        }

        /// <summary>
        /// Produces one LocalizedParams per language for translatable entities. It requires
        /// ILocalized, BaseOM and IHasId, a session with a LocalFolder, and that the Localized
        /// member was accessed. The schema lists properties and columns matched by index.
        /// ILocReporting is checked before ILocThird, so an entity implementing both uses the
        /// reporting codes; any other ILocalized entity gets no language list and nothing is
        /// written.
        /// </summary>
        protected virtual void ProcessLocalized(object savedObject, CriteriaParams critParams)
        {
            if (savedObject == null)
            {
                return;
            }

            if (!(savedObject is ILocalized))
            {
                return;
            }

            if (!(savedObject is BaseOM) || !(savedObject is IHasId))
            {
                return;
            }

            if (DALEngine.CurrentContext == null || DALEngine.CurrentContext.LocalFolder == null)
            {
                return;
            }

            ILocalized iLocalized = savedObject as ILocalized;
            if (iLocalized == null)
            {
                return;
            }

            // These schema checks run before the IsAccessed check, so a misconfigured entity
            // throws even when its translations were never touched.
            if (iLocalized.LocalizedProperties.IsNULLOrEmpty() || iLocalized.LocalizedColumns.IsNULLOrEmpty())
            {
                throw new InvalidOperationException("Can't find the localized schemas of object");
            }

            if (iLocalized.LocalizedColumns.Length != iLocalized.LocalizedProperties.Length)
            {
                throw new InvalidOperationException("The localized schemas invalid!");
            }
            BaseOM baseOM = savedObject as BaseOM;
            if (baseOM == null)
            {
                return;
            }

            if (!baseOM.IsAccessed("Localized"))
            {
                return;
            }

            string[] lanCodes = null;
            if (baseOM is ILocReporting)
            {
                lanCodes = DALEngine.CurrentContext.LanguageReportingCodes;
            }
            else if (baseOM is ILocThird)
            {
                // for third languages
                if (DALEngine.CurrentContext.LocalFolder.LanguagesThird != null)
                {
                    lanCodes = DALEngine.CurrentContext.LanguageThirdCodes;
                }
            }

            if (lanCodes == null || lanCodes.Length == 0)
            {
                return;
            }

            // LocalizedParams is reset on each call. On insert there are no stored translations to
            // compare with, so oldLocalized is null and every current language in the code list
            // becomes an Insert.
            var id = ((IHasId)savedObject).Id;

            critParams.LocalizedParams = new List<LocalizedParams>();
            var oldLocalized = !(critParams.IsInsert) ? baseOM.GetLocalized() : null;
            var currLocalized = baseOM.HasLocalizedInstance() ? baseOM.Localized : null;

            // Maps each property name to its column by position. A duplicate property name throws
            // in Dictionary.Add. GetLocalizedParams uses this map to name each value by its
            // column.
            IDictionary<string, string> dicPropertyAndColumn = new Dictionary<string, string>();
            for (int i = 0; i < iLocalized.LocalizedProperties.Length; i++)
            {
                dicPropertyAndColumn.Add(iLocalized.LocalizedProperties[i], iLocalized.LocalizedColumns[i]);
            }

            // The branch depends on counts. When there are more old translations than current
            // ones, the old languages are walked: a language still present becomes an Update, a
            // missing one a Delete. Otherwise the current languages are walked: a known one
            // becomes an Update, a new one an Insert. Example with codes [en, fr, de]: old {en,
            // fr, de} and current {en} give en Update, fr Delete, de Delete. Old {en} and current
            // {en, fr} give en Update, fr Insert.
            if (currLocalized != null && currLocalized.Count > 0)
            {
                if (oldLocalized == null)
                {
                    foreach (var itemNow in currLocalized)
                    {
                        if (lanCodes.Contains(itemNow.Key))
                        {
                            critParams.LocalizedParams.Add(this.GetLocalizedParams(critParams, dicPropertyAndColumn, itemNow, LocalizedParams.CommandType.Insert));
                        }
                    }
                }
                else if (oldLocalized.Count > currLocalized.Count)
                {
                    foreach (var itemOld in oldLocalized)
                    {
                        if (lanCodes.Contains(itemOld.Key))
                        {
                            if (currLocalized.ContainsKey(itemOld.Key))
                            {
                                critParams.LocalizedParams.Add(this.GetLocalizedParams(critParams, dicPropertyAndColumn, new KeyValuePair<string, IDictionary<string, string>>(itemOld.Key, currLocalized[itemOld.Key]), LocalizedParams.CommandType.Update));
                            }
                            else
                            {
                                critParams.LocalizedParams.Add(this.GetLocalizedParams(critParams, dicPropertyAndColumn, itemOld, LocalizedParams.CommandType.Delete));
                            }
                        }
                    }
                }
                else
                {
                    foreach (var itemNow in currLocalized)
                    {
                        if (lanCodes.Contains(itemNow.Key))
                        {
                            if (oldLocalized.ContainsKey(itemNow.Key))
                            {
                                critParams.LocalizedParams.Add(this.GetLocalizedParams(critParams, dicPropertyAndColumn, itemNow, LocalizedParams.CommandType.Update));
                            }
                            else
                            {
                                critParams.LocalizedParams.Add(this.GetLocalizedParams(critParams, dicPropertyAndColumn, itemNow, LocalizedParams.CommandType.Insert));
                            }
                        }
                    }
                }

            }
            else if (oldLocalized != null && oldLocalized.Count > 0)
            {
                // The entity now has no translations, so every stored language that is in the code
                // list is deleted.
                foreach (var itemOld in oldLocalized)
                {
                    if (lanCodes.Contains(itemOld.Key))
                    {
                        critParams.LocalizedParams.Add(this.GetLocalizedParams(critParams, dicPropertyAndColumn, itemOld, LocalizedParams.CommandType.Delete));
                    }
                }
            }
        }

        /// <summary>
        /// Attaches delete queues for rows tied to a deleted entity, one mapping item at a time. An
        /// item is handled only when it allows delete or delete-orphan, or when it has an
        /// intermediate type. Intermediate rows are removed in either case; the mapped rows only
        /// for delete or delete-orphan items. Each row is deleted through the DAO for its own type,
        /// which cascades further.
        /// </summary>
        protected virtual void InvokeCascadeDelete(ActionQueue parentQueue, object entity, IList<MapItem> lstMapItem, ExecuteParams executeParams)
        {
            if (entity == null || lstMapItem.IsNULLOrEmpty())
            {
                return;
            }

            IList lstData = null;
            ActionQueue tmpQueue = null;
            DataProvider dataProvider = new DataProvider();

            bool isKeyDictionary = false;
            bool isDeleteOrphan_Delete = false;

            foreach (var item in lstMapItem)
            {
                isKeyDictionary = item.IntermediateType != null;
                isDeleteOrphan_Delete = item.IsDelete || item.IsDeleteOrphan;

                if (!isDeleteOrphan_Delete && !isKeyDictionary)
                {
                    continue;
                }

                if (isKeyDictionary)
                {
                    IList intermediateEntities = null;
                    // DismissFilters on the parent queue drops the mapping's ConditionExpress, so
                    // every intermediate row whose root column equals the parent id is deleted.
                    if (!parentQueue.DismissFilters)
                    {
                        intermediateEntities = dataProvider.GetEntities(item.IntermediateType, Condition.Eq(item.Intermediate_RootColumn, parentQueue.Id), item.ConditionExpress);
                    }
                    else
                    {
                        // by pass 
                        intermediateEntities = dataProvider.GetEntities(item.IntermediateType, Condition.Eq(item.Intermediate_RootColumn, parentQueue.Id), null);
                    }

                    if (!(intermediateEntities.IsNullOrEmpty()))
                    {
                        foreach (var inter in intermediateEntities)
                        {
                            tmpQueue = this.InvokeDeleteByEntity(inter, executeParams);
                            if (tmpQueue != null)
                            {
                                parentQueue.AddPrevious(tmpQueue);
                            }
                        }
                    }

                    if (!isDeleteOrphan_Delete)
                    {
                        continue;
                    }
                }

                // With filters active and a condition present, the children are queried by
                // ResultColumn equal to the parent id. Otherwise the list is read from the
                // entity's property, so only items held in memory are deleted.
                if (item.IsList)
                {
                    if (!parentQueue.DismissFilters && item.ConditionExpress != null)
                    {
                        lstData = dataProvider.GetEntities(item.ResultType, Condition.Eq(item.ResultColumn, parentQueue.Id), item.ConditionExpress);
                    }
                    else
                    {
                        lstData = (IList)entity.GetPropertyValue(item.Name);
                    }

                    if (lstData.IsNullOrEmpty())
                    {
                        continue;
                    }
                }

                // Only three cases add queues: backward lists, backward dictionaries and forward
                // single references. Other combinations, such as a forward list or a backward
                // single entity, add nothing.
                if (item.IsBackward)
                {
                    if (item.IsList)
                    {
                        // with one to many - the main will identity key 
                        foreach (var lastDataItem in lstData)
                        {
                            tmpQueue = this.InvokeDeleteByEntity(lastDataItem, executeParams);
                            if (tmpQueue != null)
                            {
                                parentQueue.AddPrevious(tmpQueue);
                            }
                        }
                    }
                    else if (item.IsDictionary)
                    {
                        // for one to many, on the many items they contain a foreign key column
                        IList lstResult = dataProvider.GetEntities(item.ResultType, Condition.Eq(item.ResultColumn, parentQueue.Id), item.ConditionExpress);
                        if (lstResult.IsNullOrEmpty())
                        {
                            continue;
                        }

                        // delete sub item of dictionary
                        foreach (var itemValue in lstResult)
                        {
                            tmpQueue = this.InvokeDeleteByEntity(itemValue, executeParams);
                            if (tmpQueue != null)
                            {
                                parentQueue.AddPrevious(tmpQueue);
                            }
                        }
                    }
                }
                else if (!item.IsList)
                {
                    // option one to one (has a reference key)
                    var tmpId = (Guid)entity.GetPropertyValue(item.ResultColumn); // this is the reference object id
                    // The entity's reference column must hold a Guid, because unboxing null or
                    // another type throws. If GetEntity returns null, no queue is added. Unlike
                    // the children above, this queue goes after the parent through AddNext.
                    var tmpEntity = dataProvider.GetEntity(item.ResultType, tmpId);

                    tmpQueue = this.InvokeDeleteByEntity(tmpEntity, executeParams);
                    if (tmpQueue != null)
                    {
                        // will delete in the main object in forward mode
                        parentQueue.AddNext(tmpQueue);
                    }
                }
            }
        }

        /// <summary>
        /// BaseOM values without tracked changes are skipped. The others get the owner id in
        /// ResultColumn and are saved by their own DAO. Scalar values are wrapped into a new row
        /// entity holding the owner id, key and value. Every resulting queue is attached after the
        /// owner through AddNext.
        /// </summary>
        private void InvokeInsertDictionary(ActionQueue parentQueue, IDictionary dicData, MapItem mapItem, ExecuteParams executeParams)
        {
            object valueItem = null;

            object keyItem = null;

            ActionQueue actionQueue = null;
            foreach (var item in dicData.Keys)
            {
                keyItem = item;
                valueItem = dicData[item];

                if (valueItem is BaseOM)
                {
                    if (!((BaseOM)valueItem).HasUpdatedProperty())
                    {
                        continue;
                    }

                    // set root value before update

                    valueItem.SetPropertyValue(mapItem.ResultColumn, parentQueue.Id);

                    actionQueue = this.InvokeInsertOrUpdateByEntity(valueItem, mapItem, executeParams);
                }
                else
                {
                    actionQueue = this.InvokeInsertDictionaryValuesMap(parentQueue.Id, keyItem, valueItem, mapItem, executeParams);
                }

                if (actionQueue != null)
                {
                    parentQueue.AddNext(actionQueue);
                }
            }
        }

        /// <summary>
        /// Used for backward lists that are now empty while cached ids remain. It loads all cached
        /// rows in one query and attaches a delete for each through AddPrevious.
        /// </summary>
        private void InvokeDeleteDictionary(DataProvider dataProvider, ActionQueue parentQueue, IList<Guid> lstCachedId, MapItem mapItem, ExecuteParams executeParams)
        {
            IList entities = dataProvider.GetEntities(mapItem.ResultType, lstCachedId);
            if (entities == null || entities.Count == 0)
            {
                return;
            }

            ActionQueue tmpQueue = null;
            foreach (var entity in entities)
            {
                tmpQueue = this.InvokeDeleteByEntity(entity, executeParams);
                if (tmpQueue != null)
                {
                    parentQueue.AddPrevious(tmpQueue);
                }
            }
        }
        /// <summary>
        /// Saves every BaseOM item of a new list. Other items are skipped but still use up an
        /// index. With an order column, each item's position is written into it, so [a, b, c] get
        /// 0, 1 and 2. ResultColumn is passed as ignoreProperties, which
        /// InvokeInsertOrUpdateByEntity applies only to an insert already queued for the same
        /// entity.
        /// </summary>
        private void InvokeInsertCollection(ActionQueue parentQueue, IList lstData, MapItem mapItem, ExecuteParams executeParams)
        {
            PropertyInfo prop = null;
            if (!string.IsNullOrEmpty(mapItem.OrderColumn))
            {
                // sync order column
                prop = mapItem.ResultType.GetProperty(mapItem.OrderColumn);
            }

            BaseOM baseOM = null;

            for (int i = 0; i < lstData.Count; i++)
            {
                baseOM = lstData[i] as BaseOM;
                if (baseOM == null)
                {
                    continue;
                }

                if (prop != null)
                {
                    prop.SetValue(baseOM, i, null);
                }

                baseOM.SetPropertyValue(mapItem.ResultColumn, parentQueue.Id);

                var tmpQueue = this.InvokeInsertOrUpdateByEntity(baseOM, mapItem, executeParams, new string[] { mapItem.ResultColumn });
                if (tmpQueue != null)
                {
                    parentQueue.AddNext(tmpQueue);
                }
            }
        }

        /// <summary>
        /// Decides whether a single related entity should be saved and returns it through entity.
        /// IsInsert takes priority: on such a mapping a null value means there is nothing to do. On
        /// an update mapping, a changed owner foreign key means save. Otherwise only a BaseOM with
        /// its own tracked changes is saved; for example, an unchanged Country_Id with an unchanged
        /// Country entity returns false. With neither flag set, the method returns true without
        /// assigning entity.
        /// </summary>
        private bool TryGetSingleEntity(BaseOM paremt, ref object entity, string[] updatedProperties, MapItem mapItem)
        {
            if (mapItem.IsInsert)
            {
                entity = paremt.GetPropertyValue(mapItem.Name);
                if (entity == null)
                {
                    return false;
                }
            }
            else if (mapItem.IsUpdate)
            {
                entity = paremt.GetPropertyValue(mapItem.Name);

                // check the forign key of entity is updated flag - scan in update properties
                if (!updatedProperties.Contains(mapItem.ResultColumn))
                {
                    if (entity != null && entity is BaseOM)
                    {
                        BaseOM baseOM = entity as BaseOM;
                        if (baseOM != null)
                        {
                            if (baseOM.UpdatedProperties.IsNULLOrEmpty())
                            {
                                return false;
                            }

                            // check cascading save or update 
                            return true;
                        }
                    }

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads a collection property and the ids cached for it. The cache is either an
        /// IList&lt;Guid&gt; or a HashSet&lt;Guid&gt; and comes back in the matching ref parameter.
        /// It returns false only when the property is null and the cache is empty or absent. A null
        /// property with cached ids returns true with lstData null, which the caller treats as a
        /// cleared collection.
        /// </summary>
        private bool TryGetCollection(BaseOM parent, ref IList lstData, ref IList<Guid> lstCachedId, ref HashSet<Guid> hashSetCachedId, MapItem mapItem)
        {
            var tmpVal = parent.GetPropertyValue(mapItem.Name);

            bool hasValueEmpty = tmpVal == null;
            lstData = tmpVal as IList;
            
            bool isListCachedInstance = false;
            if (parent.CachedCollection.ContainsKey(mapItem.Name))
            {
                var cachedId = parent.CachedCollection[mapItem.Name];
                if (cachedId != null)
                {
                    isListCachedInstance = cachedId is IList<Guid>;
                    if (isListCachedInstance)
                    {
                        lstCachedId = cachedId as IList<Guid>;
                    }
                    else
                    {
                        hashSetCachedId = cachedId as HashSet<Guid>;    
                    }
                    
                }
            }

            if (hasValueEmpty)
            {
                if ((isListCachedInstance && lstCachedId.IsNULLOrEmpty()) || (!isListCachedInstance && hashSetCachedId.IsNULLOrEmpty()))
                {
                    return false;
                }
                else
                {
                    lstData = null;

                    // set flag the value was set empty
                }
            }

            return true;
        }

        /// <summary>
        /// Dictionary version of TryGetCollection. A null property returns false unless a non-empty
        /// cached dictionary exists, in which case dicData is null and dicCached holds the cache.
        /// With a value present the result is always true, and dicCached is set only when a cache
        /// entry exists.
        /// </summary>
        private bool TryGetDictionary(BaseOM parent, ref IDictionary dicData, ref IDictionary dicCached, MapItem mapItem)
        {
            var tmpVal = parent.GetPropertyValue(mapItem.Name);
            if (tmpVal == null)
            {
                if (parent.CachedCollection.ContainsKey(mapItem.Name))
                {
                    dicCached = parent.CachedCollection[mapItem.Name] as IDictionary;
                }

                if (dicCached == null || dicCached.Count == 0)
                {
                    return false;
                }
                else
                {
                    dicData = null;

                    // set flag the value was set empty
                }
            }
            else
            {
                dicData = tmpVal as IDictionary;

                // get cached id 
                if (parent.CachedCollection.ContainsKey(mapItem.Name))
                {
                    dicCached = parent.CachedCollection[mapItem.Name] as IDictionary;
                }
            }

            return true;
        }

        /// <summary>
        /// Saves the items of a changed list and keeps its order column in step with the stored
        /// rows. When there is an order column and no more cached ids than ListIndexLimit, the
        /// stored rows are read in order. Stored rows the client never loaded are spliced into
        /// lstData, and every item is renumbered 0..n-1 and saved even if unchanged. Otherwise only
        /// items with tracked changes are saved; they get their index only when the ordered read
        /// ran but returned nothing.
        /// </summary>
        private void InvokeInsertOrUpdateCollection(DataProvider dataProvider, ActionQueue parentQueue, IList<Guid> lstCachedId, IList lstData, MapItem mapItem, ExecuteParams executeParams)
        {
            IList dbInfo = null;
            PropertyInfo prop = null;
            var count = lstCachedId == null ? 0 : lstCachedId.Count;

            // set invariant ids with redundant
            if (!string.IsNullOrEmpty(mapItem.OrderColumn) && count <= DALEngine.Configuration.Settings.ListIndexLimit)
            {
                dbInfo = dataProvider.List(mapItem.ResultType, mapItem.ResultColumn, parentQueue.Id, mapItem.OrderColumn, mapItem.ConditionExpress);
                prop = mapItem.ResultType.GetProperty(mapItem.OrderColumn);
            }

            // sync dbInfo to lstData (scan and add invariant row of server with the current row)            
            if (prop != null && !dbInfo.IsNullOrEmpty())
            {
                // first will in to sync dbinfo with lstdata
                var index = -1;
                var cachedIndex = -1;
                // cachedIndex marks the cached position of the last stored row already known; an
                // unknown stored row is inserted into lstData just after it. Example: cached ids
                // [A, B], stored order [A, X, B], lstData [A, B]. A sets the mark to 0, X is
                // inserted at position 1, B sets the mark to 1, and lstData becomes [A, X, B].
                foreach (var item in dbInfo)
                {
                    var baseOM = item as BaseOM;
                    if (baseOM == null)
                    {
                        continue;
                    }

                    // set value in db
                    index = lstCachedId.IndexOf(baseOM.Id);

                    if (index >= 0)
                    {
                        cachedIndex = index;
                    }
                    else
                    {
                        // if not found need to insert on the order postion
                        lstData.Insert(++cachedIndex, item);
                    }
                }

                // sync order
                BaseOM tmp = null;
                // setSameId skips a later occurrence of an id already saved in this pass, so one
                // row is not written twice. The skipped entry still uses up its index, which
                // leaves a gap in the numbering. Items with an empty Id are never recorded, so
                // each of them is saved.
                HashSet<Guid> setSameId = new HashSet<Guid>();

                for (int i = 0; i < lstData.Count; i++)
                {
                    tmp = lstData[i] as BaseOM;
                    if (tmp == null)
                    {
                        continue;
                    }

                    // check to not insert or update with same id
                    if (setSameId.Contains(tmp.Id))
                    {
                        continue;
                    }

                    prop.SetValue(tmp, i, null);

                    this.InvokeInsertOrUpdateEntity(parentQueue, mapItem, executeParams, tmp);

                    if (tmp.Id != Guid.Empty && !setSameId.Contains(tmp.Id))
                    {
                        setSameId.Add(tmp.Id);
                    }
                }
            }
            else
            {
                BaseOM tmp = null;

                for (int i = 0; i < lstData.Count; i++)
                {
                    tmp = lstData[i] as BaseOM;
                    if (tmp == null)
                    {
                        continue;
                    }

                    if (!tmp.HasUpdatedProperty())
                    {
                        continue;
                    }

                    if (prop != null)
                    {
                        prop.SetValue(tmp, i, null);
                    }

                    this.InvokeInsertOrUpdateEntity(parentQueue, mapItem, executeParams, tmp);
                }
            }
        }

        /// <summary>
        /// Sets the owner id into ResultColumn before saving, so the child's DAO sees the foreign
        /// key. The child's queue is attached after the owner through AddNext.
        /// </summary>
        private void InvokeInsertOrUpdateEntity(ActionQueue parentQueue, MapItem mapItem, ExecuteParams executeParams, BaseOM entity)
        {
            entity.SetPropertyValue(mapItem.ResultColumn, parentQueue.Id);
            var tmpQueue = this.InvokeInsertOrUpdateByEntity(entity, mapItem, executeParams);
            if (tmpQueue != null)
            {
                parentQueue.AddNext(tmpQueue);
            }
        }
        /// <summary>
        /// Deletes each cached child whose id no longer appears in lstData, loading it by id first.
        /// Every element of lstData must be a BaseOM or null, because the inner foreach casts it.
        /// The search is a nested scan: cached count times list length.
        /// </summary>
        private void InvokeDeleteCollection(DataProvider dataProvider, ActionQueue parentQueue, IDbCommandGenerator commandGenerator, IList<Guid> lstCachedId, IList lstData, MapItem mapItem, ExecuteParams executeParams)
        {
            bool isFound = false;
            foreach (var cachedId in lstCachedId)
            {
                isFound = false;
                foreach (BaseOM baseOM in lstData)
                {
                    if (baseOM != null)
                    {
                        if (baseOM.Id == cachedId)
                        {
                            isFound = true;
                            break;
                        }
                    }
                }

                if (!isFound)
                {
                    var tmpEntity = dataProvider.GetEntity(mapItem.ResultType, cachedId);
                    var queue = this.InvokeDeleteByEntity(tmpEntity, executeParams);
                    if (queue != null)
                    {
                        parentQueue.AddPrevious(queue);
                    }
                }
            }
        }

        /// <summary>
        /// Runs when a cached list was emptied on an update. It loads all cached ids in one query
        /// and attaches a delete for each row through AddPrevious.
        /// </summary>
        private void InvokeDeleteAllCollection(DataProvider dataProvider, ActionQueue parentQueue, IDbCommandGenerator commandGenerator, IList<Guid> lstCachedId, MapItem mapItem, ExecuteParams executeParams)
        {
            if (lstCachedId.IsNULLOrEmpty())
            {
                return;
            }

            IList lstData = dataProvider.GetEntities(mapItem.ResultType, lstCachedId);
            if (lstData.IsNullOrEmpty())
            {
                return;
            }

            ActionQueue tmpQueue = null;
            foreach (var entity in lstData)
            {
                tmpQueue = this.InvokeDeleteByEntity(entity, executeParams);
                if (tmpQueue != null)
                {
                    parentQueue.AddPrevious(tmpQueue);
                }
            }
        }

        /// <summary>
        /// Creates an intermediate row for each BaseOM item whose Id is not in the cached set. The
        /// row is created through the type's public parameterless constructor and gets the item's
        /// ResultColumn value and the owner id. Each row's queue goes after the owner. Non-BaseOM
        /// items are ignored.
        /// </summary>
        private void InvokeInsertIntermediaEntities(ActionQueue parentQueue, HashSet<Guid> hashSetCachedId, IList lstData, MapItem mapItem, ExecuteParams executeParams)
        {
            object intermediateEntity = null;
            BaseOM data = null;
            ActionQueue tmpQueue = null;
            foreach (var item in lstData)
            {
                data = item as BaseOM;
                if (data != null)
                {
                    // check exist cached
                    if (hashSetCachedId.IsNULLOrEmpty() || !hashSetCachedId.Contains(data.Id))
                    {
                        intermediateEntity = Activator.CreateInstance(mapItem.IntermediateType);
                        intermediateEntity.SetPropertyValue(mapItem.Intermediate_ResultColumn, data.GetPropertyValue(mapItem.ResultColumn));
                        intermediateEntity.SetPropertyValue(mapItem.Intermediate_RootColumn, parentQueue.Id);

                        tmpQueue = this.InvokeInsertOrUpdateByEntity(intermediateEntity, mapItem, executeParams);
                        if (tmpQueue != null)
                        {
                            parentQueue.AddNext(tmpQueue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A BaseOM value is updated as itself. A scalar value is wrapped in a new ResultType
        /// instance that holds only the value column and is forced to Update. Its queue gets
        /// conditions on owner id and key, so the row is located by that pair instead of by the new
        /// instance's Id.
        /// </summary>
        private ActionQueue InvokeUpdateDictionaryValuesMap(Guid parentId, object keyItem, object valueItem, MapItem mapItem, ExecuteParams executeParams)
        {
            // key_map 
            ActionQueue cQueue = null;
            if (valueItem is BaseOM)
            {
                cQueue = this.InvokeInsertOrUpdateByEntity(valueItem, ActionState.Update, mapItem, executeParams);
            }
            else
            {
                // convert to inner object
                var tmpEntity = Activator.CreateInstance(mapItem.ResultType);
                tmpEntity.SetPropertyValue(mapItem.ValueColumn, valueItem);

                cQueue = this.InvokeInsertOrUpdateByEntity(tmpEntity, ActionState.Update, mapItem, executeParams);
                if (cQueue != null)
                {
                    cQueue.Conditions = new List<Condition>() { Condition.Eq(mapItem.ResultColumn, parentId), Condition.Eq(mapItem.KeyColumn, keyItem) };
                }
            }

            return cQueue;
        }

        /// <summary>
        /// For each cached id not matched by an Id in lstData, loads the one intermediate row that
        /// joins that id to the owner and deletes it before the owner. The caller passes an empty
        /// lstData, so every cached link is removed. Non-null elements must be BaseOM because of
        /// the cast in the predicate.
        /// </summary>
        private void InvokeDeleteAllIntermediateEntities(DataProvider dataProvider, ActionQueue parentQueue, IDbCommandGenerator commandGenerator, HashSet<Guid> lstCachedId, IList lstData, MapItem mapItem, ExecuteParams executeParams)
        {
            object intermediateEntity = null;
            Condition[] cons = null;
            ActionQueue tmpQueue = null;

            foreach (var cachedId in lstCachedId)
            {
                if (lstData.Any<object>(c => c != null && ((BaseOM)c).Id == cachedId))
                {
                    continue;
                }

                // delete 
                cons = new Condition[]
                {
                    Condition.Eq(mapItem.Intermediate_ResultColumn, cachedId),
                    Condition.Eq(mapItem.Intermediate_RootColumn, parentQueue.Id)
                };

                intermediateEntity = dataProvider.GetEntity(mapItem.IntermediateType, cons);
                tmpQueue = this.InvokeDeleteByEntity(intermediateEntity, executeParams);
                if (tmpQueue != null)
                {
                    parentQueue.AddPrevious(tmpQueue);
                }
            }
        }

        /// <summary>
        /// Leaves the state as None, so the target DAO decides between insert and update from the
        /// entity's id.
        /// </summary>
        private ActionQueue InvokeInsertOrUpdateByEntity(object entity, MapItem mapItem, ExecuteParams executeParams, string[] ignoreProperties = null)
        {
            return this.InvokeInsertOrUpdateByEntity(entity, ActionState.None, mapItem, executeParams, ignoreProperties);
        }

        /// <summary>
        /// Sends a save to the DAO registered for the entity's runtime type, which may differ from
        /// T. If the session already holds a queued Insert for this entity and both states are save
        /// states, only that queue's IgnoreProperties are replaced. The target DAO's
        /// ExistActionQueue check then decides whether another queue is created. A null entity or
        /// no registered DAO gives null.
        /// </summary>
        private ActionQueue InvokeInsertOrUpdateByEntity(object entity, ActionState state, MapItem mapItem, ExecuteParams executeParams, string[] ignoreProperties = null)
        {
            if (entity == null)
            {
                return null;
            }
            bool isGlobalEntity = CriteriaUtility.IsGlobalEntity(entity);

            // will batch duplicate insert (when insertor update also different of update this can check if has a delete action also)
            ActionQueue tmpQueue = DALEngine.CurrentContext.GetActionQueue(entity);
            if (tmpQueue != null && tmpQueue.State.IsSaveOrUpdateState() && state.IsSaveOrUpdateState())
            {
                if (tmpQueue.State == ActionState.Insert)
                {
                    tmpQueue.IgnoreProperties = ignoreProperties;
                }
            }

            IWriterDAO dao = (IWriterDAO)CriteriaUtility.GetDAOInstanceByEntityType(entity.GetType());
            if (dao == null)
            {
                return null;
            }
            return dao.InvokeInsertOrUpdate(entity, state, mapItem, executeParams);
        }

        /// <summary>
        /// Deletes through the entity's own DAO with filters kept and validation on, so that DAO's
        /// OnBeforeDelete hook can cancel the child delete. In that case null comes back and
        /// nothing is attached.
        /// </summary>
        private ActionQueue InvokeDeleteByEntity(object deletedObject, ExecuteParams executeParams)
        {
            if (deletedObject == null)
            {
                return null;
            }

            IWriterDAO dao = (IWriterDAO)CriteriaUtility.GetDAOInstanceByEntityType(deletedObject.GetType());
            if (dao == null)
            {
                return null;
            }

            return dao.InvokeDelete(deletedObject, executeParams, false);
        }

        /// <summary>
        /// Loads every map row for this owner and key and deletes each one before the owner.
        /// </summary>
        private void InvokeDeleteDictionaryValuesMap(DataProvider dataProvider, ActionQueue parentQueue, object keyItem, MapItem item, ExecuteParams executeParams)
        {
            var lstEntity = dataProvider.GetEntities(item.ResultType, new Condition[] { Condition.Eq(item.ResultColumn, parentQueue.Id), Condition.Eq(item.KeyColumn, keyItem) });
            if (lstEntity.IsNullOrEmpty())
            {
                return;
            }

            ActionQueue tmpQueue = null;
            foreach (var entity in lstEntity)
            {
                tmpQueue = this.InvokeDeleteByEntity(entity, executeParams);
                if (tmpQueue != null)
                {
                    parentQueue.AddPrevious(tmpQueue);
                }
            }
        }
        /// <summary>
        /// BaseOM values are saved as themselves. A scalar value becomes a new ResultType row with
        /// owner, key and value columns set and state None, so the target DAO resolves insert or
        /// update itself.
        /// </summary>
        private ActionQueue InvokeInsertDictionaryValuesMap(Guid parentId, object keyItem, object valueItem, MapItem mapItem, ExecuteParams executeParams)
        {
            // key_map 
            // dict_value
            if (valueItem is BaseOM)
            {
                return this.InvokeInsertOrUpdateByEntity(valueItem, mapItem, executeParams);
            }
            else
            {
                // convert to inner object
                var tmpEntity = Activator.CreateInstance(mapItem.ResultType);

                tmpEntity.SetPropertyValue(mapItem.ResultColumn, parentId);
                tmpEntity.SetPropertyValue(mapItem.KeyColumn, keyItem);
                tmpEntity.SetPropertyValue(mapItem.ValueColumn, valueItem);

                return this.InvokeInsertOrUpdateByEntity(tmpEntity, mapItem, executeParams);
            }
        }

        /// <summary>
        /// Language codes are lower-cased. The first Insert for a given id and language within one
        /// critParams is kept; a repeat, tracked under the id, "#" and the code, becomes an Update,
        /// so the same translation is not inserted twice. Every property name must exist in
        /// dicPropertyAndColumn, or the dictionary indexer throws KeyNotFoundException. Null values
        /// become DBNull.Value.
        /// </summary>
        protected LocalizedParams GetLocalizedParams(CriteriaParams critParams, IDictionary<string, string> dicPropertyAndColumn, KeyValuePair<string, IDictionary<string, string>> kvPair, LocalizedParams.CommandType commandType)
        {
            if (critParams == null)
            {
                return null;
            }

            LocalizedParams locParams = new LocalizedParams();
            locParams.LanguageCode = kvPair.Key.ToLower();

            if (commandType == LocalizedParams.CommandType.Insert)
            {
                string key = string.Concat(critParams.Id.ToString(), "#", locParams.LanguageCode);
                if (!critParams.LocalizedInsertKeys.Contains(key))
                {
                    critParams.LocalizedInsertKeys.Add(key);
                    locParams.Command = commandType;
                }
                else
                {
                    // already inserted for this id and language: switch to update
                    locParams.Command = LocalizedParams.CommandType.Update;
                }
            }
            else
            {
                locParams.Command = commandType;
            }

            locParams.Values = new Dictionary<string, object>();
            foreach (var item in kvPair.Value)
            {
                if (item.Value == null)
                {
                    locParams.Values.Add(dicPropertyAndColumn[item.Key], DBNull.Value);
                }
                else
                {
                    // add param to command 
                    locParams.Values.Add(dicPropertyAndColumn[item.Key], item.Value);
                }
            }

            return locParams;
        }

        /// <summary>
        /// The lambda defers creating the criteria until after OnBeforeSaveOrUpdate, so a cancelled
        /// insert leaves CriteriaInstance unchanged.
        /// </summary>
        public virtual void Insert(T insertObject)
        {
            this.InvokeInsertOrUpdate(insertObject, () => { return this.CreateCriteriaExecute().Insert(insertObject); });
        }

        public virtual void Update(T updateObject)
        {
            this.InvokeInsertOrUpdate(updateObject, () => { return this.CreateCriteriaExecute().Update(updateObject); });
        }

        /// <summary>
        /// Internal variant that calls UpdateFull on the criteria; hooks and cancellation work as
        /// in Update.
        /// </summary>
        internal void UpdateFull(T updateObject)
        {
            this.InvokeInsertOrUpdate(updateObject, () => { return this.CreateCriteriaExecute().UpdateFull(updateObject); });
        }

        /// <summary>
        /// The queue returned by the criteria delete is passed to OnAfterDelete as its second
        /// argument.
        /// </summary>
        public virtual void Delete(T deletedObject)
        {
            this.InvokeDelete(deletedObject, () => { return this.CreateCriteriaExecute().Delete(deletedObject); });
        }

        /// <summary>
        /// A before-hook returning true cancels both the write and the after-hook. The after-hook's
        /// result is ignored.
        /// </summary>
        internal void InvokeInsertOrUpdate(T saveObject, Func<ActionQueue> mainAction)
        {
            if (this.InvokeMethod(saveObject, "OnBeforeSaveOrUpdate"))
            {
                return;
            }

            mainAction.Invoke();

            this.InvokeMethod(saveObject, "OnAfterSaveOrUpdate");
        }

        /// <summary>
        /// Same cancellation rule as InvokeInsertOrUpdate. The after-hook also receives the delete
        /// queue.
        /// </summary>
        internal void InvokeDelete(T deletedObject, Func<ActionQueue> mainAction)
        {
            if (this.InvokeMethod(deletedObject, "OnBeforeDelete"))
            {
                return;
            }

            var queue = mainAction.Invoke();
            this.InvokeMethod(deletedObject, "OnAfterDelete", queue);
        }

        public virtual void SaveOrUpdate(T savedObject)
        {
            this.InvokeInsertOrUpdate(savedObject, () => { return this.CreateCriteriaExecute().SaveOrUpdate(savedObject); });
        }

        /// <summary>
        /// The commit-level hook runs outside the transaction and can prevent it from opening.
        /// Inside, SaveOrUpdate still runs the per-save hooks. OnAfterSaveOrUpdateCommit has no
        /// default in this class, so it runs only where the entity's DAO declares it, and only
        /// after the transaction has been disposed.
        /// </summary>
        public virtual void SaveOrUpdateCommit(T savedObject)
        {
            if (this.InvokeMethod(savedObject, "OnBeforeSaveOrUpdateCommit"))
            {
                return;
            }

            using (var dbTran = CreateTransaction<T>())
            {
                this.SaveOrUpdate(savedObject);
                dbTran.Commit();
            }

            this.InvokeMethod(savedObject, "OnAfterSaveOrUpdateCommit");
        }

        /// <summary>
        /// Uses the same OnBeforeSaveOrUpdateCommit hook as SaveOrUpdateCommit and UpdateCommit. No
        /// after-commit hook is called here.
        /// </summary>
        public virtual void InsertCommit(T savedObject)
        {
            if (this.InvokeMethod(savedObject, "OnBeforeSaveOrUpdateCommit"))
            {
                return;
            }

            using (var dbTran = CreateTransaction<T>())
            {
                this.Insert(savedObject);
                dbTran.Commit();
            }
        }

        /// <summary>
        /// Same flow as InsertCommit, with Update inside the transaction, so only tracked changes
        /// are written.
        /// </summary>
        public virtual void UpdateCommit(T savedObject)
        {
            if (this.InvokeMethod(savedObject, "OnBeforeSaveOrUpdateCommit"))
            {
                return;
            }

            using (var dbTran = CreateTransaction<T>())
            {
                this.Update(savedObject);
                dbTran.Commit();
            }
        }

        /// <summary>
        /// Returns true both when OnBeforeDeleteCommit cancels and after a commit. Failures come
        /// out as exceptions, not as false.
        /// </summary>
        public virtual bool DeleteCommit(T deletedObject)
        {
            if (this.InvokeMethod(deletedObject, "OnBeforeDeleteCommit"))
            {
                return true;
            }

            using (var dbTran = CreateTransaction<T>())
            {
                this.Delete(deletedObject);
                dbTran.Commit();
            }

            return true;
        }

        /// <summary>
        /// Queues a criteria-based delete in the session instead of running it. The current
        /// criteria is what gets queued, so it must be created and given its conditions first.
        /// </summary>
        public virtual void Delete()
        {
            if (this.CriteriaInstance == null)
            {
                throw new InvalidOperationException("The DAO instance should intialize the criteria before execute delete");
            }

            this.AddActionQueue<T>(this.CriteriaInstance, ActionState.Delete);
        }

        /// <summary>
        /// Same as the parameterless Delete, queued with the Insert state.
        /// </summary>
        public virtual void Insert()
        {
            if (this.CriteriaInstance == null)
            {
                throw new InvalidOperationException("The DAO instance should intialize the criteria before execute insert");
            }

            this.AddActionQueue<T>(this.CriteriaInstance, ActionState.Insert);
        }

        public virtual void Update()
        {
            if (this.CriteriaInstance == null)
            {
                throw new InvalidOperationException("The DAO instance should intialize the criteria before execute update");
            }

            this.AddActionQueue<T>(this.CriteriaInstance, ActionState.Update);
        }

        /// <summary>
        /// Global entity types, which implement IObdalinGlobal matched by name, go to the session's
        /// global queue; all others go to the local queue. DALEngine.IsValidContext supplies the
        /// session.
        /// </summary>
        private void AddActionQueue<U>(ICriteria criteria, ActionState state)
        {
            var session = DALEngine.IsValidContext();

            var actionQueue = new ActionQueue()
            {
                Criteria = criteria,
                State = state,
                CriteriaType = typeof(U)
            };

            if (typeof(U).GetInterface(typeof(IObdalinGlobal).Name) != null)
            {
                session.AddGlobalActionQueue(actionQueue);
            }
            else
            {
                session.AddLocalActionQueue(actionQueue);
            }
        }
        #endregion

        #region Seek


        /// <summary>
        /// Finds the first row of the criteria whose search column matches searchPropertyValue
        /// under matchMode. It returns that row's return column, its row number in searchIndex and,
        /// when identifyPropertyName differs from returnPropertyName, the identify column in
        /// identifyValue. A row-number projection is added to the caller's criteria, which is then
        /// wrapped as the sub-criteria of a new criteria that applies the Like filter and keeps one
        /// row. With no match the outputs stay null and -1.
        /// </summary>
        public virtual object Seek(ICriteria criteria, string searchPropertyName, string searchPropertyValue
            , string returnPropertyName, string identifyPropertyName
            , MatchMode matchMode, out object identifyValue, out int searchIndex)
        {
            identifyValue = null;
            searchIndex = -1;

            object result = null;

            if (criteria == null)
            {
                throw new Exception("The criteria can't be null");
            }

            // The original projection count is saved before anything is added, so the finally
            // block can trim back to exactly that count. A criteria that has projections must name
            // the search, return and identify columns among them.
            int definedProjectionsCount = criteria.ProjectionsList != null ? criteria.ProjectionsList.Count : 0;
            bool isUsedProjection = definedProjectionsCount > 0;
            try
            {
                if (string.IsNullOrWhiteSpace(searchPropertyName) || string.IsNullOrEmpty(searchPropertyValue))
                {
                    return null;
                }

                var daoInstanse = CriteriaUtility.GetDAOInstance<T>();

                ICriteria tmpCriteria = daoInstanse.CreateCriteria(criteria);

                tmpCriteria.SetFirstResult(0).SetMaxResults(1);
                // The row number's alias comes from the projection itself. The result array is
                // laid out as return value, row number, then the identify value when it differs.
                Projections prowNumberProp = Projections.RowNumber(string.Empty, string.Empty);

                // add rowIndex as return by default
                string rowNumberAlias = prowNumberProp.Alias;

                // check if idenitfy column and return value column are the same, then don't need to identify the return id
                bool isReturnedId = returnPropertyName == identifyPropertyName;

                // implement for projections
                IList<Projections> lstProps = new List<Projections>();

                if (isUsedProjection)
                {
                    // check valid property names are containted in projection lists
                    Projections searchProp = null;
                    Projections returnProp = null;
                    Projections identifyProp = null;

                    Projections tmpProp = null;
                    // Any projection can fill any of the three roles, matched by PropertyName or
                    // Alias. The first match for each role wins, and the scan stops once every
                    // needed role is filled.
                    for (int i = 0; i < criteria.ProjectionsList.Count; i++)
                    {
                        tmpProp = criteria.ProjectionsList[i];
                        if (tmpProp == null)
                        {
                            continue;
                        }

                        if (searchProp == null)
                        {
                            // check propertyName or alias name to validate
                            if (tmpProp.PropertyName == searchPropertyName || tmpProp.Alias == searchPropertyName)
                            {
                                searchProp = tmpProp;
                            }
                        }

                        if (returnProp == null)
                        {
                            if (tmpProp.PropertyName == returnPropertyName || tmpProp.Alias == returnPropertyName)
                            {
                                returnProp = tmpProp;
                            }
                        }

                        if (!isReturnedId && identifyProp == null)
                        {
                            if (tmpProp.PropertyName == identifyPropertyName || tmpProp.Alias == identifyPropertyName)
                            {
                                identifyProp = tmpProp;
                            }
                        }

                        if (searchProp != null && returnProp != null && (isReturnedId || (!isReturnedId && identifyProp != null)))
                        {
                            break;
                        }
                    }

                    // When return and identify are the same column, identifyProp takes searchProp
                    // only to pass the null check below. The identify value is then taken from the
                    // return column.
                    if (isReturnedId)
                    {
                        identifyProp = searchProp;
                    }

                    if (searchProp == null)
                    {
                        throw new Exception(string.Format("The '{0} : {1}' should added as a projections in 'criteria'", "searchPropertyName", searchPropertyName));
                    }

                    if (returnProp == null)
                    {
                        throw new Exception(string.Format("The '{0} : {1}' should added as a projections in 'criteria'", "returnPropertyName", returnPropertyName));
                    }

                    if (identifyProp == null)
                    {
                        throw new Exception(string.Format("The '{0} : {1}' should added as a projections in 'criteria'", "identifyPropertyName", identifyPropertyName));
                    }

                    // add parameter to current projection 
                    criteria.ProjectionsList.Add(prowNumberProp);

                    // Aliased projections are referred to by alias in the outer criteria, plain
                    // ones by the property name that was passed in.
                    var rPropName = returnProp.HasAlias() ? returnProp.Alias : returnPropertyName;
                    var sPropName = searchProp.HasAlias() ? searchProp.Alias : searchPropertyName;

                    lstProps.Add(Projections.Property(rPropName));
                    lstProps.Add(Projections.Property(rowNumberAlias));

                    if (!isReturnedId)
                    {
                        var iPropName = identifyProp.HasAlias() ? identifyProp.Alias : identifyPropertyName;
                        lstProps.Add(Projections.Property(iPropName));
                    }

                    // create temp criteria to check valid subCriteria (search criteria)
                    tmpCriteria.Add(Condition.Like(sPropName, searchPropertyValue, matchMode));
                    tmpCriteria.SetProjection(lstProps);
                }
                else
                {
                    // Without projections, the caller's criteria selects all columns plus the row
                    // number, and the outer criteria uses the property names as given.
                    criteria.ProjectionsList.Add(Projections.All());
                    criteria.ProjectionsList.Add(prowNumberProp);

                    lstProps.Add(Projections.Property(returnPropertyName));
                    lstProps.Add(Projections.Property(rowNumberAlias));
                    if (!isReturnedId)
                    {
                        lstProps.Add(Projections.Property(identifyPropertyName));
                    }

                    tmpCriteria.Add(Condition.Like(searchPropertyName, searchPropertyValue, matchMode));
                    tmpCriteria.SetProjection(lstProps);
                }

                object[] tmpOut = tmpCriteria.UniqueResult<object[]>();
                // The array needs at least the return value and the row number. A third element is
                // the identify value; otherwise identifyValue repeats the result.
                if (tmpOut != null && tmpOut.Length >= 2)
                {
                    result = tmpOut[0];
                    searchIndex = Convert.ToInt32(tmpOut[1]);

                    // if has identifyValues defind
                    if (!isReturnedId && tmpOut.Length > 2)
                    {
                        identifyValue = tmpOut[2];
                    }
                    else
                    {
                        identifyValue = result;
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // remove return rowNumber
                if (criteria.ProjectionsList != null)
                {
                    // Removes from the end down to the saved count, so projections the caller
                    // defined stay and only those added here go. Example: two caller projections
                    // plus the row number give count 3 and remove index 2. With none defined, All
                    // and the row number are added, and indexes 1 and 0 are removed.
                    var count = criteria.ProjectionsList.Count;
                    for (int i = count - 1; i >= definedProjectionsCount; i--)
                    {
                        criteria.ProjectionsList.RemoveAt(i);
                    }
                }
            }

            return result;
        }

        public virtual object Seek(string searchPropertyName, string searchPropertyValue, out int searchIndex)
        {
            // The search column is also returned, and matching is by prefix through
            // MatchMode.Start.
            return this.Seek(searchPropertyName, searchPropertyValue, searchPropertyName, MatchMode.Start, out searchIndex);
        }

        public virtual object Seek(string searchPropertyName, string searchPropertyValue, string returnPropertyName, out int searchIndex)
        {
            return this.Seek(searchPropertyName, searchPropertyValue, returnPropertyName, MatchMode.Start, out searchIndex);
        }

        public virtual object Seek(string searchPropertyName, string searchPropertyValue, MatchMode matchMode, out int searchIndex)
        {
            return this.Seek(searchPropertyName, searchPropertyValue, searchPropertyName, matchMode, out searchIndex);
        }

        /// <summary>
        /// Builds a new criteria from the DAO registered for T, so that DAO's default filters
        /// apply, instead of reusing CriteriaInstance.
        /// </summary>
        public virtual object Seek(string searchPropertyName, string searchPropertyValue, string returnPropertyName, MatchMode matchMode, out int searchIndex)
        {
            var criteria = CriteriaUtility.GetDAOInstance<T>().CreateCriteria();

            return this.Seek(criteria, searchPropertyName, searchPropertyValue, returnPropertyName, matchMode, out searchIndex);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="criteria"></param>
        /// <param name="searchPropertyName"></param>
        /// <param name="searchPropertyValue"></param>
        /// <param name="returnPropertyName">property to return</param>
        /// <param name="matchMode"></param>
        /// <param name="searchIndex">position</param>
        /// <returns></returns>
        public virtual object Seek(ICriteria criteria, string searchPropertyName, string searchPropertyValue, string returnPropertyName, MatchMode matchMode, out int searchIndex)
        {
            // Passing returnPropertyName as identify makes Seek treat them as one column; the
            // identify value is discarded.
            object identifyValue;

            return this.Seek(criteria, searchPropertyName, searchPropertyValue, returnPropertyName, returnPropertyName, matchMode, out identifyValue, out searchIndex);
        }

        /// <summary>
        /// Deserialize dataRow to obj
        /// </summary>
        /// <param name="state"> result state to keep loaded properties.</param>
        /// <param name="row">The data row.</param>
        public object GetData(DataRow row, ResultState state)
        {
            // Delegates to GetObject, whose default returns default(T).
            return this.GetObject(row, state);
        }

        #endregion

        #region Json Serialize

        /// <summary>
        /// Gives an empty string when no criteria has been created on this DAO yet.
        /// </summary>
        public string JsonCriteriaSerialize()
        {
            if (this.CriteriaInstance != null)
            {
                return this.CriteriaInstance.JsonCriteriaSerialize();
            }

            return string.Empty;
        }

        /// <summary>
        /// A new criteria is created first; this also stores it and applies default filters, and
        /// its runtime type is the target of deserialization. The JSON is read twice: first by
        /// Json.NET into that type, with ISO dates, non-public default constructors allowed and
        /// nulls ignored, then through CriteriaConverter.ReadJson with the first result as the
        /// existing value. The result must be a Criteria for the casts and becomes the current
        /// criteria.
        /// </summary>
        public ICriteria JsonCriteriaDeserialize(string jsonString)
        {
            var ICriteria = this.CreateCriteria();

            var settings = new Newtonsoft.Json.JsonSerializerSettings();
            settings.DateFormatHandling = Newtonsoft.Json.DateFormatHandling.IsoDateFormat;
            settings.ConstructorHandling = Newtonsoft.Json.ConstructorHandling.AllowNonPublicDefaultConstructor;
            settings.Formatting = Newtonsoft.Json.Formatting.None;
            settings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;

            var obj = Newtonsoft.Json.JsonConvert.DeserializeObject(jsonString, ICriteria.GetType(), settings);
            var jobj = Newtonsoft.Json.Linq.JObject.Parse(jsonString);
            var reader = jobj.CreateReader();

            obj = new CriteriaConverter().ReadJson(reader, ICriteria.GetType(), obj, new Newtonsoft.Json.JsonSerializer() { });

            this.CriteriaInstance = (Criteria)obj;
            return (Criteria)obj;
        }

        #endregion

        #region Invoke Message

        /// <summary>
        /// Invokes the method.
        /// </summary>
        /// <param name="savedObject">the entity concerned
        /// </param>
        /// <param name="methodName">name of the handler method
        /// </param>
        private bool InvokeMethod(T savedObject, string methodName, ActionQueue actionQueue = null)
        {
            // Calls a hook by name on the DAO registered for the entity's runtime type, not
            // necessarily on this instance. It returns false, meaning go ahead, when the entity is
            // null, lacks IHasEvent (matched by name) or has no DAO. It also returns false when
            // that DAO's own class declares no non-public instance method of that name; methods
            // inherited from a base class are not found. The queue argument is added only when
            // non-null, and the hook must return a bool.
            if (savedObject == null)
            {
                return false;
            }

            var savedType = savedObject.GetType();
            if (savedType.GetInterface(typeof(IHasEvent).Name) == null)
            {
                return false;
            }

            var daoInstance = CriteriaUtility.GetDAOInstanceByEntityType(savedType);
            if (daoInstance == null)
            {
                return false;
            }

            MethodInfo mi = daoInstance.GetType().GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (mi != null)
            {
                object[] lstPrm = actionQueue != null ? new object[] { savedObject, actionQueue } : new object[] { savedObject };
                return (bool)mi.Invoke(daoInstance, lstPrm); // save or update method must included event before return
            }

            return false;
        }

        /// <summary>
        /// Called when [before save or update].
        /// </summary>
        /// <param name="savedObject">The saved object.
        /// </param>
        protected virtual bool OnBeforeSaveOrUpdate(T savedObject)
        {
            // Returning true cancels the save; the default lets it go ahead.
            return false;
        }

        /// <summary>
        /// Called when [after save or update].
        /// </summary>
        /// <param name="savedObject">The saved object.</param>
        protected virtual bool OnAfterSaveOrUpdate(T savedObject)
        {
            // Its result is not used by either caller.
            return false;
        }
        /// <summary>
        /// Called when [before save or update commit].
        /// </summary>
        /// <param name="savedObject">The saved object.
        /// </param>
        protected virtual bool OnBeforeSaveOrUpdateCommit(T savedObject)
        {
            // Used by SaveOrUpdateCommit, InsertCommit and UpdateCommit; true skips the
            // transaction entirely.
            return false;
        }

        /// <summary>
        /// Called when [before delete].
        /// </summary>
        /// <param name="deletedObject">The saved object.
        /// </param>
        protected virtual bool OnBeforeDelete(T deletedObject)
        {
            // True cancels the delete. For a cascaded child delete, the parent then attaches
            // nothing for that child.
            return false;
        }

        /// <summary>
        /// Called when [after delete].
        /// </summary>
        /// <param name="deletedObject">The deleted object.</param>
        /// <param name="actionQueue"></param>
        protected virtual bool OnAfterDelete(T deletedObject, ActionQueue actionQueue)
        {
            // Receives the queue created by the criteria delete; the return value is ignored.
            return false;
        }

        /// <summary>
        /// Called when [before delete commit commit].
        /// </summary>
        /// <param name="deletedObject">deleted object
        /// </param>
        /// <returns>
        /// </returns>
        protected virtual bool OnBeforeDeleteCommit(T deletedObject)
        {
            // True makes DeleteCommit return true without opening a transaction.
            return false;
        }

        #endregion

        #region Writer

        #region Provider
        /// <summary>
        /// Gets or sets the auto increment dal.
        /// </summary>
        /// <value>
        /// The auto increment dal.
        /// </value>
        IAutoIncrement IWriterDAO.AutoIncrementDal { get; set; }

        /// <summary>
        /// Gets or sets the automatic increment DB.
        /// </summary>
        /// <value>
        /// The automatic increment DB.
        /// </value>
        public System.Collections.Generic.List<AutoIncrement> AutoIncrementDb { get; set; }

        /// <summary>
        /// Stores the new criteria like the public overloads do, but sets neither IsCustomization
        /// nor DAOType. Default conditions, including folder scoping, are added only when
        /// withDefaultFilter is true.
        /// </summary>
        ICriteria IWriterDAO.CreateCriteria(bool withDefaultFilter)
        {
            CriteriaExecute<T> result = new CriteriaExecute<T>();
            _criteria = result;
            if (withDefaultFilter)
            {
                this.AddDefaultBehaviors(_criteria);
            }

            return result;
        }

        DetachedCriteria IWriterDAO.CreateDetachedCriteria(string alias)
        {
            // A detached criteria for T under the given alias, always with default conditions,
            // folder scoping included.
            var result = new DetachedCriteria(false);

            result.SetEntityType(typeof(T));
            result.SetAlias(alias);

            this.AddDefaultBehaviors(result);

            return result;
        }
        #endregion

        #region Writter Phase
        /// <summary>
        /// The validate flag is not passed on, so insert and update commands are built the same way
        /// either way.
        /// </summary>
        IDbCommandPhase IWriterDAO.GetInsertOrUpdateCommand(object savedObject, ref CriteriaParams critParams, ActionState state, bool validate)
        {
            return this.GetInsertOrUpdateCommand(savedObject, ref critParams, state);
        }

        IDbCommandPhase IWriterDAO.GetDeleteCommand(object deletedObject, ref CriteriaParams critParams, bool validate)
        {
            // A null object yields no command. Otherwise the factory builds the delete from the
            // object's runtime type and critParams.
            if (deletedObject == null)
            {
                return null;
            }

            return DbCommandFactory.Instance.GetDeleteCommand(deletedObject, deletedObject.GetType(), critParams);
        }
        #endregion

        #region Invoke
        ActionQueue IWriterDAO.InvokeDelete(object deletedObject, ExecuteParams executeParams, bool dismissFilters)
        {
            // Delegates with validation on, so the entity's OnBeforeDelete hook can cancel.
            return ((IWriterDAO)this).InvokeDelete(deletedObject, executeParams, true, dismissFilters);
        }

        ActionQueue IWriterDAO.InvokeDelete(object deletedObject, ExecuteParams executeParams, bool validate, bool dismissFilters)
        {
            // Non-BaseOM objects give null. With validate, the object is cast to T for the hook,
            // so it must be a T; a hook returning true gives null.
            if (deletedObject == null || !(deletedObject is BaseOM))
            {
                return null;
            }

            if (validate)
            {
                if (this.InvokeMethod((T)deletedObject, "OnBeforeDelete"))
                {
                    return null;
                }
            }

            var baseOM = deletedObject as BaseOM;

            // The queue carries the entity id and DismissFilters before the cascade reads them:
            // InvokeCascadeDelete uses Id to find dependent rows and DismissFilters to drop
            // mapping conditions.
            ActionQueue actionQueue = new ActionQueue() { Id = baseOM.Id, Entity = deletedObject, State = ActionState.Delete, DismissFilters = dismissFilters };
            baseOM.ActionState = ActionState.Delete;

            // cascade delete
            // remove forign key on another table

            ((IWriterDAO)this).InvokeProcessCascade(actionQueue, deletedObject, executeParams);

            return actionQueue;
        }

        ActionQueue IWriterDAO.InvokeInsertOrUpdate(object savedObject, ActionState state, MapItem mapItem, ExecuteParams executeParams)
        {
            return ((IWriterDAO)this).InvokeInsertOrUpdate(savedObject, state, mapItem, executeParams, true);
        }

        /// <summary>
        /// Resolves None into Insert or Update for IHasId entities, with the same rule as
        /// ParseExecuteActionState; it rejects Delete and unknown states. It returns null when the
        /// session already has a queue for this entity in the resolved state, or when
        /// OnBeforeSaveOrUpdate cancels.
        /// </summary>
        ActionQueue IWriterDAO.InvokeInsertOrUpdate(object savedObject, ActionState state, MapItem mapItem, ExecuteParams executeParams, bool validate)
        {
            if (!(savedObject is BaseOM))
            {
                throw new InvalidOperationException("The insert/update objects should be inherited from BaseOM");
            }

            BaseOM baseOM = savedObject as BaseOM;

            // set state to corlect insert or update for 
            switch (state)
            {
                case ActionState.None:
                    if (baseOM is IHasId)
                    {
                        if (baseOM.Id == Guid.Empty || baseOM.IsSpecifiedId)
                        {
                            // insert
                            state = ActionState.Insert;
                        }
                        else
                        {
                            // update
                            state = ActionState.Update;
                        }
                    }
                    else
                    {

                        throw new InvalidOperationException("This entity don't support for 'SaveOrUpdate'. Please explicit call 'Insert' or 'Update'");
                    }

                    break;
                case ActionState.Insert:
                case ActionState.Update:
                case ActionState.InsertOrUpdate:
                    // for insert or update state 
                    break;
                case ActionState.Delete:
                    throw new InvalidOperationException("Can't save or update with delete state");
                default:
                    throw new NotImplementedException("Not implemented this transaction state");
            }

            if(DALEngine.CurrentContext.ExistActionQueue(savedObject, state) == true)
            {
                return null;
            }

            if (validate && this.InvokeMethod((T)savedObject, "OnBeforeSaveOrUpdate"))
            {
                return null;
            }

            var actionQueue = this.GetInsertOrUpdateAction(baseOM, state, mapItem, executeParams, validate);

            // The after-hook runs only with validation, once the queue and its cascade have been
            // built; this path itself writes nothing to the database.
            if (validate)
            {
                this.InvokeMethod((T)savedObject, "OnAfterSaveOrUpdate");
                return actionQueue;
            }
            else
            {
                return actionQueue;
            }
        }

        /// <summary>
        /// A mapping that permits update, delete or delete-orphan but not insert drops new entities
        /// by returning null; a mapping with none of those flags lets them through. For inserts, an
        /// IHasId entity with an empty Id gets a generated one. The key, either the composite key
        /// or the Id, is recorded per entity type in executeParams.InsertIds, so a second insert of
        /// the same key in one execution becomes an Update. Example: two objects of one type
        /// carrying Guid G give Insert, then Update.
        /// </summary>
        protected virtual ActionQueue GetInsertOrUpdateAction(BaseOM baseOM, ActionState state, MapItem mapItem, ExecuteParams executeParams, bool validate)
        {
            if (baseOM == null)
            {
                return null;
            }

            ActionQueue actionQueue = new ActionQueue();
            actionQueue.State = state;

            if (mapItem != null)
            {
                if (mapItem.IsUpdate || mapItem.IsDelete || mapItem.IsDeleteOrphan)
                {
                    if (actionQueue.IsInsert && !mapItem.IsInsert)
                    {
                        return null;
                    }
                }
            }

            actionQueue.Entity = baseOM;
            actionQueue.EntityType = baseOM.GetType();

            // hande for insert by object 
            var isHasId = baseOM is IHasId; // table has a key column indentifier

            var isCompositeKey = baseOM is ICompositeKey;

            if (actionQueue.IsInsert)
            {
                if (isHasId)
                {
                    if (baseOM.Id == Guid.Empty)
                    {
                        CriteriaUtility.SetIdWithoutSpecifiedId(baseOM, IdentifierGenerator.NewGuids());
                    }
                }

                if (!executeParams.InsertIds.ContainsKey(actionQueue.EntityType))
                {
                    executeParams.InsertIds.Add(actionQueue.EntityType, new HashSet<object>());
                }

                HashSet<object> hashSetId = executeParams.InsertIds[actionQueue.EntityType];

                object key = null;
                if (isCompositeKey)
                {
                    key = (baseOM as ICompositeKey).CompositeKey;
                }
                else
                {
                    key = baseOM.Id;
                }

                // Only a composite key can be null here, since a boxed Guid never is.
                if (key == null)
                {
                    throw new InvalidOperationException("Invalid key : entity's key shouldn't be null");
                }

                // scan entity with same id;
                if (!hashSetId.Contains(key))
                {
                    hashSetId.Add(key);
                }
                else
                {
                    // if found this  will insert state to update  
                    actionQueue.State = ActionState.Update;
                }
            }

            // Id and the final state are set before cascading, because the cascade writes
            // parentQueue.Id into children and checks parentQueue.IsInsert.
            actionQueue.Id = baseOM.Id;
            baseOM.ActionState = actionQueue.State;

            ((IWriterDAO)this).InvokeProcessCascade(actionQueue, baseOM, executeParams);

            return actionQueue;
        }

        /// <summary>
        /// Cascades only for entities that have mapping items. Delete queues go to
        /// InvokeCascadeDelete; every other state goes to InvokeInsertOrUpdateCascade.
        /// </summary>
        void IWriterDAO.InvokeProcessCascade(ActionQueue actionQueue, object entity, ExecuteParams executeParams)
        {
            // this process afte invoke insert or update 
            var listMapItemInfo = MappingContext.GetMapping(entity);
            if (listMapItemInfo == null || listMapItemInfo.Count <= 0)
            {
                return;
            }

            // cascade delete 
            if (!actionQueue.IsDelete)
            {
                this.InvokeInsertOrUpdateCascade(actionQueue, entity, listMapItemInfo, executeParams);
                return;
            }
            else
            {
                this.InvokeCascadeDelete(actionQueue, entity, listMapItemInfo, executeParams);
            }
        }

        /// <summary>
        /// Walks the entity's mapping items in order and attaches child queues to parentQueue.
        /// Items whose member was never accessed are skipped, so untouched relations are not
        /// written. Backward lists and dictionaries are compared with the ids or entries cached
        /// when they were loaded, to decide inserts, updates and deletes. Other items are single
        /// references saved through their own DAO.
        /// </summary>
        private void InvokeInsertOrUpdateCascade(ActionQueue parentQueue, object entity, IList<MapItem> lstMapItem, ExecuteParams executeParams)
        {
            BaseOM tmpBaseOM = (BaseOM)entity;
            MapItem mapItem = null;

            IList<Guid> lstCachedId = null;
            HashSet<Guid> hashSetCachedId = null;

            IDictionary dicData = null;
            IList lstData = null;
            IDictionary dicCached = null;
            object tmpSingleEntity = null;

            DataProvider dataProvider = new DataProvider();
            IDbCommandGenerator commandGenerator = DbCommandFactory.Instance;

            ActionQueue tmpQueue = null;
            for (int i = 0; i < lstMapItem.Count; i++)
            {
                mapItem = lstMapItem[i];

                // check xmlMapping is accessed in other case dismissTable will clear 
                if (!tmpBaseOM.IsAccessed(mapItem.Name))
                {
                    continue;
                }

                // Cleared for every item, because the Try methods assign these only when a cache
                // entry exists.
                lstCachedId = null;
                dicCached = null;
                hashSetCachedId = null;
                if (mapItem.IsList)
                {
                    if (!this.TryGetCollection(tmpBaseOM, ref lstData, ref lstCachedId, ref hashSetCachedId, mapItem))
                    {
                        continue;
                    }
                }
                else if (mapItem.IsDictionary)
                {
                    if (!this.TryGetDictionary(tmpBaseOM, ref dicData, ref dicCached, mapItem))
                    {
                        continue;
                    }
                }
                else if (!this.TryGetSingleEntity(tmpBaseOM, ref tmpSingleEntity, tmpBaseOM.UpdatedProperties, mapItem))
                {
                    continue;
                }

                if (mapItem.IsBackward)
                {
                    if (mapItem.IsList)
                    {
                        // for list insert order_diff
                        if (!lstData.IsNullOrEmpty() && lstCachedId == null && mapItem.IsInsert)
                        {
                            // A non-empty list with no cached id list on an insert mapping is new
                            // as a whole, so every item is saved. A null or empty list with cached
                            // ids on a delete mapping deletes every cached row instead.
                            this.InvokeInsertCollection(parentQueue, lstData, mapItem, executeParams);
                        }
                        else if (lstData.IsNullOrEmpty() && !lstCachedId.IsNULLOrEmpty() && mapItem.IsDelete)
                        {
                            // delete all
                            this.InvokeDeleteDictionary(dataProvider, parentQueue, lstCachedId, mapItem, executeParams);
                        }
                        else if (lstData != null)
                        {
                            // With cached ids and insert or update allowed, a non-empty list is
                            // reconciled: removed ids are deleted first, then items are saved and
                            // renumbered.
                            if (lstCachedId != null && (mapItem.IsInsert || mapItem.IsUpdate))
                            {
                                // sync content sort
                                if (lstData.Count > 0)
                                {
                                    this.InvokeDeleteCollection(dataProvider, parentQueue, commandGenerator, lstCachedId, lstData, mapItem, executeParams);
                                    this.InvokeInsertOrUpdateCollection(dataProvider, parentQueue, lstCachedId, lstData, mapItem, executeParams);
                                }
                                else
                                {
                                    // the client emptied the list: delete all cached items
                                    this.InvokeDeleteAllCollection(dataProvider, parentQueue, commandGenerator, lstCachedId, mapItem, executeParams);
                                }
                            }
                            else if (mapItem.IntermediateType != null)
                            {
                                // Lists with an intermediate type compare counts only. More items
                                // than cached links adds links for the uncached items; an empty
                                // list with cached links removes them all. Any other case, such as
                                // dropping one of three items, changes nothing. Example: cached
                                // {a, b} and list [a, b, c] add a link for c only.
                                int cachedCount = hashSetCachedId == null ? 0 : hashSetCachedId.Count;
                                if (lstData.Count > 0 && cachedCount < lstData.Count)
                                {
                                    // insert new rows into the intermediate table
                                    this.InvokeInsertIntermediaEntities(parentQueue, hashSetCachedId, lstData, mapItem, executeParams);
                                }
                                else if (lstData.Count == 0 && cachedCount > 0)
                                {
                                    // delete all intermediate table
                                    this.InvokeDeleteAllIntermediateEntities(dataProvider, parentQueue, commandGenerator, hashSetCachedId, lstData, mapItem, executeParams);
                                }
                            }
                        }

                        continue;
                    }
                    else if (mapItem.IsDictionary)
                    {
                        // Same pattern for dictionaries: new with no cache inserts everything.
                        // Empty with a cache, on a delete mapping, deletes the map rows of each
                        // cached key, skipping cached values that are entities.
                        if (!dicData.IsNullOrEmpty() && dicCached == null && mapItem.IsInsert)
                        {
                            // insert all
                            this.InvokeInsertDictionary(parentQueue, dicData, mapItem, executeParams);
                        }
                        else if (dicData.IsNullOrEmpty() && !dicCached.IsNullOrEmpty() && mapItem.IsDelete)
                        {
                            foreach (var item in dicCached.Keys)
                            {
                                if (dicCached[item] is BaseOM)
                                {
                                    // bypass has to insert or update
                                    continue;
                                }

                                InvokeDeleteDictionaryValuesMap(dataProvider, parentQueue, item, mapItem, executeParams);
                            }
                        }
                        else if (!(dicData.IsNullOrEmpty() || dicCached == null))
                        {
                            // key_map
                            foreach (var item in dicCached.Keys)
                            {
                                // Keys missing from the current dictionary lose their map rows
                                // before any current key is written.
                                if (!dicData.Contains(item))
                                {
                                    // remove if not key contents
                                    this.InvokeDeleteDictionaryValuesMap(dataProvider, parentQueue, item, mapItem, executeParams);
                                }
                            }

                            // dict_value
                            var existItem = null as object;
                            var tmpQueue_0 = null as ActionQueue;
                            foreach (var item in dicData.Keys)
                            {
                                tmpQueue_0 = null;
                                existItem = dicData[item];
                                // A cached key is updated only when its entity value has tracked
                                // changes or, for other values, when it differs from the cached
                                // value under != on object, which compares references. Keys not in
                                // the cache are inserted.
                                if (dicCached.Contains(item))
                                {
                                    if (existItem != null && existItem is BaseOM)
                                    {
                                        var bsExisted = existItem as BaseOM;
                                        if (bsExisted != null)
                                        {
                                            if (bsExisted.HasUpdatedProperty())
                                            {
                                                tmpQueue_0 = this.InvokeUpdateDictionaryValuesMap(parentQueue.Id, item, existItem, mapItem, executeParams);
                                            }
                                        }
                                    }
                                    else if (dicCached[item] != existItem)
                                    {
                                        tmpQueue_0 = this.InvokeUpdateDictionaryValuesMap(parentQueue.Id, item, existItem, mapItem, executeParams);
                                    }
                                }
                                else
                                {
                                    tmpQueue_0 = this.InvokeInsertDictionaryValuesMap(parentQueue.Id, item, existItem, mapItem, executeParams);
                                }

                                if (tmpQueue_0 != null)
                                {
                                    parentQueue.AddNext(tmpQueue_0);
                                }
                            }
                        }

                        continue;
                    }
                    else
                    {
                        // insert or update
                        tmpQueue = this.InvokeInsertOrUpdateByEntity(tmpSingleEntity, mapItem, executeParams);
                    }
                }
                else
                {
                    // Forward references are saved the same way; only where the queue is attached
                    // differs.
                    tmpQueue = this.InvokeInsertOrUpdateByEntity(tmpSingleEntity, mapItem, executeParams);
                }

                // local update order
                if (tmpQueue != null)
                {
                    // The child's id is copied into the owner's ResultColumn when either side is
                    // new: a new child has just been given its id, and a new owner's insert needs
                    // the reference.
                    if (tmpQueue.IsInsert || parentQueue.IsInsert)
                    {
                        tmpBaseOM.SetPropertyValue(mapItem.ResultColumn, tmpQueue.Id);
                    }

                    // compose queue change order
                    if (mapItem.IsBackward)
                    {
                        // A backward child being inserted is attached after the owner. Backward
                        // updates and every forward reference are attached before the owner
                        // through AddPrevious.
                        if (tmpQueue.IsInsert)
                        {
                            // insert now does not have parent id
                            parentQueue.AddNext(tmpQueue);
                        }
                        else
                        {
                            parentQueue.AddPrevious(tmpQueue);
                        }
                    }
                    else
                    {
                        parentQueue.AddPrevious(tmpQueue);
                    }
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Needs a non-public instance constructor on T that takes a ResultState; without one,
        /// Activator throws MissingMethodException.
        /// </summary>
        internal T CreateInternalInstance(ResultState state)
        {
            return (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { state }, null);
        }
    }
}
