/*
 * Manages custom properties attached to entity classes in two stages. AddCustomProperty and
 * RemoveCustomProperty only validate and queue one ClassMetaAction per entity type in the active
 * DAL session (DALEngine.CurrentContext). CommitCustomizationChanges then applies the queue inside
 * one DALTransaction: it deletes and inserts CustomPropertyEntry rows, creates CustomClassEntry
 * rows, and queues client-side table scripts. After a successful commit, the session's
 * CustomizedClasses cache is reloaded from the database and handed to the other sessions in the
 * same folder. GetDbCustomColumnName and GetCustomValues read that cache to resolve column names
 * and to load typed values. Column indexes are allocated per property type by filling the lowest
 * free slot.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Linq;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>   
    /// Manipulating with the entities belonging to the <c>Customization Schema</c>.
    /// <para>Custom properties are registered per entity class and are shared by all sessions of the same folder.</para>
    /// </summary>
    public class CustomizationTools
    {
        /// <summary>
        /// Use this method to add a <b>new</b> Custom property.
        /// <para>Custom properties should depend on a parent that derived from <c>BaseOM</c> object.</para>
        /// </summary>
        /// <param name="parentType">Type of parent</param>
        /// <param name="propertyMeta">Information of custom property</param>
        public static void AddCustomProperty(Type parentType, PropertyMeta propertyMeta)
        {
            // Every public entry point except CommitCustomizationChanges throws when no session is
            // active, because pending actions and cached metadata live on the session.
            if (DALEngine.CurrentContext == null)
            {
                throw new NoActiveDALSessionException();
            }
            if (parentType == null)
            {
                throw new CustomizationException("The parent type can't empty");
            }
            if (propertyMeta == null)
            {
                throw new CustomizationException("Custom property meta can't empty");
            }
            if (string.IsNullOrEmpty(propertyMeta.PropertyName))
            {
                throw new CustomizationException("Custom property name can't empty");
            }
            // A reference type is optional and is validated only when given; the referenced type
            // must implement IObdalinOM so that list values can later be loaded through its DAO in
            // ConvertCustomValue.
            if (propertyMeta.ReferenceType != null)
            {
                if (propertyMeta.ReferenceType is IObdalinGlobal)
                {
                    throw new CustomizationException("'ReferenceType' is invalid. Only types has namespace 'Obdalin.CYTELIO.OM' can be used");
                }
                else if (propertyMeta.ReferenceType.GetInterface(typeof(IObdalinOM).Name) == null)
                {
                    throw new CustomizationException("'ReferenceType'is invalid. It should implement 'IObdalinOM' interface");
                }
            }
            // The attribute resolved from the property's Type is required here and is required
            // again at commit, where its DbColumnName becomes the stored column name.
            if (ReflectionHelper.GetAttribute<CustomAttribute>(propertyMeta.Type) == null)
            {
                throw new CustomizationException("The custom enum type missing define the database column name");
            }
            // At most one pending action is kept per entity type, so repeated calls for the same
            // type before a commit all accumulate on the same ClassMetaAction.
            ClassMetaAction action = (DALEngine.CurrentContext.CustomizedAction
                                      .FirstOrDefault(a => { return a != null && a.EntityType == parentType; }));
            // The flag is true when no pending action was found, which means the action created
            // below still has to be appended to the session queue at the end.
            bool exists = action == null;
            if (action == null)
            {
                action = new ClassMetaAction(parentType);
            }
            // The cached class meta holds the properties already committed to the database; it is
            // null when the type has never been customized or the cache was not loaded.
            ClassMeta parentClass = DALEngine.CurrentContext.CustomizedClasses
                                      .FirstOrDefault(c => { return c != null && c.ClassName == parentType.FullName; });
            // Rejects a name that is already queued for insertion on this type within the same
            // uncommitted batch.
            if (action.InsertProperties.Any(p => { return p != null && p.PropertyName == propertyMeta.PropertyName; }))
            {
                throw new CustomizationException(string.Format("The custom property with name {0} already registered", propertyMeta.PropertyName));
            }
            if (parentClass != null)
            {
                // Rejects a name that already exists among the committed properties of the class.
                if(parentClass.CustomProperties.Any(c=> { return c != null && c.PropertyName == propertyMeta.PropertyName; }))
                {
                    throw new CustomizationException(string.Format("The custom property with name {0} already registered", propertyMeta.PropertyName));
                }
                // Committed properties are copied into CurrentProperties so that, at commit,
                // InsertCustomProperties can reject duplicates and the delete step has something
                // to compare against.
                action.CurrentProperties.AddRange(parentClass.CustomProperties);
            }
            else
            {
                parentClass = new ClassMeta { ClassName = parentType.FullName };
            }
            // Nothing is written to the database here; the property waits in InsertProperties
            // until CommitCustomizationChanges runs.
            action.InsertProperties.Add(propertyMeta);
            if (exists)
            {
                DALEngine.CurrentContext.CustomizedAction.Add(action);
            }
        }

        /// <summary>
        /// Use this method to remove an existing Custom property.
        /// </summary>
        /// <param name="parentType">Type of parent</param>
        /// <param name="propertyName">Name of custom property to be removed</param>
        public static void RemoveCustomProperty(Type parentType, string propertyName)
        {
            // Removal also only queues work; the database rows are deleted at commit by
            // DeleteCustomProperties.
            if (DALEngine.CurrentContext == null)
            {
                throw new NoActiveDALSessionException();
            }
            // Null type or empty name fail before any lookup.
            ValidateCustomProperty(parentType, propertyName);
            ClassMetaAction action = DALEngine.CurrentContext.CustomizedAction
                                      .FirstOrDefault(a => { return a != null && a.EntityType == parentType; });
            bool exists = action == null;
            if (action == null)
            {
                action = new ClassMetaAction(parentType);
            }
            ClassMeta parentClass = DALEngine.CurrentContext.CustomizedClasses
                                      .FirstOrDefault(c => { return c != null && c.ClassName == parentType.FullName; });
            PropertyMeta propMeta = null;
            // Removal is possible only for properties already present in the cached committed
            // metadata; properties that are merely queued for insertion are not found here.
            bool exists2 = parentClass != null;
            if(parentClass != null)
            {
                // The lookup is made against the committed properties, and the result is queued
                // for deletion before its existence is checked below.
                action.CurrentProperties.AddRange(parentClass.CustomProperties);
                propMeta = parentClass.CustomProperties.FirstOrDefault(p => { return p != null && p.PropertyName == propertyName; });
                action.DeleteProperties.Add(propMeta);
            }
            // Throws when the class has no cached meta or the name is not among its committed
            // properties.
            if (!exists2 || propMeta == null)
            {
                throw new CustomizationException(string.Format("Custom property '{0}' does not exists on class '{1}'", propertyName, parentType.FullName));
            }
            // The new action is appended only when it was created in this call; an existing
            // pending action is already in the queue.
            if (exists)
            {
                DALEngine.CurrentContext.CustomizedAction.Add(action);
            }
        }

        /// <summary>
        /// Is a Custom property existing
        /// </summary>
        /// <param name="parentType">Type of parent</param>
        /// <param name="propertyName">Name of custom property</param>
        /// <returns>Boolean value that indicates whether the custom property exists</returns>
        public static bool ExistsCustomProperty(Type parentType, string propertyName)
        {
            if (DALEngine.CurrentContext == null)
            {
                throw new NoActiveDALSessionException();
            }
            // With no loaded customization cache, nothing counts as existing; pending, uncommitted
            // additions are never consulted.
            if (DALEngine.CurrentContext.CustomizedClasses == null)
            {
                return false;
            }
            // The match requires both the class full name and the property name, so an identically
            // named property on another class gives false.
            return DALEngine.CurrentContext.CustomizedClasses
                .Any(c => {
                    return c != null && c.ClassName == parentType.FullName
                            && c.CustomProperties != null
                            && c.CustomProperties.Any(p=> { return p != null && p.PropertyName == propertyName; });
                });
        }

        /// <summary>
        /// Commits to actions on the current customization related to the TSession context.
        /// </summary>
        public static void CommitCustomizationChanges()
        {
            // Unlike the other public methods, committing with no session or with an empty queue
            // silently does nothing.
            if (DALEngine.CurrentContext == null)
            {
                return;
            }
            IList<ClassMetaAction> customized = DALEngine.CurrentContext.CustomizedAction;
            if(customized.IsNullOrEmpty())
            {
                return;
            }
            try
            {
                // All queued actions for all types share one transaction, so a failure on any type
                // rolls back every type.
                using (DALTransaction tx = new DALTransaction())
                {
                    ClassMetaAction action;
                    for (int i = 0; i < customized.Count; i++)
                    {
                        action = customized[i];
                        // Deletes run before inserts for each action, and run only when committed
                        // properties were recorded, since deletion targets rows that already
                        // exist.
                        if (action.DeleteProperties.Count > 0 && action.CurrentProperties.Count > 0)
                        {
                            DeleteCustomProperties(action);
                        }
                        if (action.InsertProperties.Count > 0)
                        {
                            InsertCustomProperties(action);
                        }
                    }
                    // Commit is reached only if every delete and insert above succeeded.
                    tx.Commit();
                }
            }
            catch 
            {
                // On failure the pending queue is discarded before rethrowing, so the caller must
                // re-queue its changes to try again.
                DALEngine.CurrentContext.CustomizedAction.Clear();
                throw;
            }    
            // After success, the queue is cleared so the same actions are not applied again on the
            // next commit.
            DALEngine.CurrentContext.CustomizedAction.Clear();
            // The cache is rebuilt from the database instead of being patched, so it reflects the
            // new column indexes assigned at insert time.
            DALEngine.CurrentContext.CustomizedClasses = GetAllCustomizedClasses();
            // This must follow the reload, because other sessions receive whatever
            // CustomizedClasses the current session holds at this point.
            RefreshCustomizationMetaAllSessionInFolder();
        }

        /// <summary>
        /// Update <see cref="TSession.CustomizedClasses"/> on all alive session in the same folder
        /// </summary>
        internal static void RefreshCustomizationMetaAllSessionInFolder()
        {
            // Update customization meta for all session in the same folder
            IList<TSession> lstSession = TSessionManager.GetAllSessionInFolder(DALEngine.CurrentContext.FolderId);
            // The current context is used without a null check, so callers must have an active
            // session; CommitCustomizationChanges ensures this.
            if (lstSession.IsNullOrEmpty())
            {
                return;
            }
            foreach (TSession session in lstSession)
            {
                // The current session is skipped because it already holds the freshly loaded
                // metadata.
                if (session == null|| session.Id == DALEngine.CurrentContext.Id)
                {
                    continue;
                }
                // Each other live session in the folder receives the current session's
                // CustomizedClasses value.
                session.CustomizedClasses = DALEngine.CurrentContext.CustomizedClasses;
            }
        }

        /// <summary>
        /// Get current custom column name
        /// </summary>
        /// <param name="entityType">Type of entity</param>
        /// <param name="propertyName">Custom property name</param>
        /// <returns>Column name of custom property</returns>
        internal static string GetDbCustomColumnName(Type entityType, string propertyName)
        {
            // An empty string, rather than null, signals that no custom column is known.
            if (DALEngine.CurrentContext == null || DALEngine.CurrentContext.CustomizedClasses == null)
            {
                return string.Empty;
            }
            string typeName = entityType.FullName;
            // For component: Use custom propertyMeta is UserDefine
            if (MappingContext.Components.ContainsKey(typeName))
            {
                Type type = MappingContext.Components[typeName].BaseType;
                if (type != null)
                {
                    typeName = type.FullName;
                }
            }
            ClassMeta classMeta = DALEngine.CurrentContext.CustomizedClasses
                                    .FirstOrDefault(c => { return c != null && c.ClassName == typeName; });
            // Returns an empty string when the class has no custom properties.
            if (classMeta == null || classMeta.CustomProperties.IsNullOrEmpty())
            {
                return string.Empty;
            }
            PropertyMeta propertyMeta = classMeta.CustomProperties
                                    .FirstOrDefault(p => { return p != null && p.PropertyName == propertyName; });
            if (propertyMeta == null)
            {
                return string.Empty;
            }
            // The stored column name already includes the per-type index appended in
            // GetAllCustomizedClasses.
            return propertyMeta.ColumnName;
        }

        /// <summary>
        /// Get all custom class from DB
        /// </summary>
        /// <returns>List class meta</returns>
        internal static IList<ClassMeta> GetAllCustomizedClasses()
        {
            // Returns null rather than an empty list when no folder is set or no classes exist, so
            // callers must handle null.
            if (DALEngine.CurrentContext.FolderId.IsNotSet())
            {
                return null;
            }
            // All class entries are loaded first, and each becomes a ClassMeta that keeps its
            // database Id for matching properties.
            IList<CustomClassEntry> lstClass = new CustomClassEntryDAO().GetAll();
            if (lstClass.IsNullOrEmpty())
            {
                return null;
            }
            var lstClassMeta = new List<ClassMeta>();
            foreach (CustomClassEntry customClass in lstClass)
            {
                lstClassMeta.Add(new ClassMeta { ClassName = customClass.ClassName, Id = customClass.Id});
            }

            // Classes with no properties are still returned, each with an empty CustomProperties
            // list.
            IList<CustomPropertyEntry> lstProperty = new CustomPropertyEntryDAO().GetAll();
            if (lstProperty.IsNullOrEmpty())
            {
                return lstClassMeta;
            }
            PropertyMeta propertyMeta = null;
            ClassMeta classMeta = null;
            string assemblyName = DALUtility.GetOMAssemblyName();
            foreach (CustomPropertyEntry customProperty in lstProperty)
            { 
                // A property is attached to its class by CustomClassEntry_Id; a property whose
                // class id matches no loaded class is dropped.
                classMeta = lstClassMeta.FirstOrDefault(c => { return c != null && c.Id == customProperty.CustomClassEntry_Id; });
                if (classMeta != null)
                {
                    // ColumnName joins the attribute column name with the index, for example
                    // "Text" and 3 give "Text3". The reference type is resolved by its full name
                    // inside the OM assembly, and Type.GetType returns null when the name cannot
                    // be resolved.
                    propertyMeta = new PropertyMeta
                    {
                        PropertyName = customProperty.PropertyName,
                        Type = customProperty.Type,
                        ColumnName = customProperty.ColumnName + customProperty.ColumnIndex,
                        ReferenceType = Type.GetType(customProperty.ReferencedTypeName + ", " + assemblyName)
                    };
                    classMeta.CustomProperties.Add(propertyMeta);
                }
            }
            // The list can contain classes with empty property lists.
            return lstClassMeta;
        }

        /// <summary>
        /// Get current customization value
        /// </summary>
        /// <param name="entityType">Type of entity</param>
        /// <param name="id">Id of entity</param>
        /// <param name="customId">Custom id, return to AfterLoad method</param>
        /// <returns>Custom values</returns>
        internal static IDictionary<string,object> GetCustomValues(Type entityType, Guid id, ref Guid customId)
        {
            // An empty dictionary is returned in every case where there is no session, no cache,
            // or no custom property for the type.
            Dictionary<string, object> customValues = new Dictionary<string, object>();
            if (DALEngine.CurrentContext == null)
            {
                return customValues;
            }
            IList<ClassMeta> lstClass = DALEngine.CurrentContext.CustomizedClasses;
            if (lstClass.IsNullOrEmpty())
            {
                return customValues;
            }
            ClassMeta classMeta = lstClass.FirstOrDefault(c => { return c != null && c.ClassName == entityType.FullName; });
            if (classMeta == null || classMeta.CustomProperties.IsNullOrEmpty())
            {
                return customValues;
            }
            // A Guid.Empty id marks an entity that has not been saved; no query is run and every
            // property maps to null.
            bool isNewEntity = id == Guid.Empty;
            PropertyMeta propertyMeta = null;
            if (isNewEntity)
            {
                for (int i = 0; i < classMeta.CustomProperties.Count; i++)
                {
                    propertyMeta = classMeta.CustomProperties[i];
                    if (propertyMeta != null)
                    {
                        customValues.Add(propertyMeta.PropertyName, null);
                    }
                }
            }
            else 
            {
                // For saved entities, one projection is built per non-null property, and
                // mapProperty records which property sits at which position.
                List<Projections> lstProjection = new List<Projections>();
                Dictionary<int, PropertyMeta> mapProperty = new Dictionary<int, PropertyMeta>();
                for (int i = 0; i < classMeta.CustomProperties.Count; i++)
                {
                    propertyMeta = classMeta.CustomProperties[i];
                    if (propertyMeta != null)
                    {
                        // The dictionary value temporarily holds the property's Type, which is
                        // read back below to choose the conversion and is then replaced by the
                        // converted value.
                        customValues.Add(propertyMeta.PropertyName, propertyMeta.Type);
                        lstProjection.Add(Projections.Property(propertyMeta.ColumnName));
                        mapProperty.Add(i, propertyMeta);
                    }
                }
                // The value query and the row-count query both filter the customization rows by
                // Parent_Id equal to the entity id.
                ICriteria criteria = CriteriaUtility.GetDAOInstanceByEntityType(entityType).CreateCriteria(true)
                        .Add(Condition.Eq("Parent_Id", id))
                        .SetProjection(lstProjection);
                // A separate row count tells whether a customization row exists at all,
                // independently of whether its values are null.
                bool hasCustomId = CriteriaUtility.GetDAOInstanceByEntityType(entityType).CreateCriteria(true)
                        .Add(Condition.Eq("Parent_Id", id))
                        .SetProjection(Projections.RowCount())
                        .UniqueResult<Int32>() > 0;
                // With a single projection the result is a scalar rather than an array, so the two
                // cases are read differently.
                if (lstProjection.Count == 1)
                {
                    object returnValue = criteria.UniqueResult<object>();
                    if (mapProperty.ContainsKey(0))
                    {
                        propertyMeta = mapProperty[0];
                        CustomPropertyType customType = DbConverter.ToEnum<CustomPropertyType>(DbConverter.ToString(customValues[propertyMeta.PropertyName]));
                        customValues[propertyMeta.PropertyName] = ConvertCustomValue(propertyMeta, customType, returnValue);
                    }
                }
                else
                {
                    // When an array comes back, each element is matched by position to the
                    // property recorded at the same index.
                    object[] returnValues = criteria.UniqueResult<object[]>();
                    if (!returnValues.IsNullOrEmpty())
                    {
                        for (int i = 0; i < returnValues.Length; i++)
                        {
                            if (mapProperty.ContainsKey(i))
                            {
                                propertyMeta = mapProperty[i];
                                CustomPropertyType customType = DbConverter.ToEnum<CustomPropertyType>(DbConverter.ToString(customValues[propertyMeta.PropertyName]));
                                customValues[propertyMeta.PropertyName] = ConvertCustomValue(propertyMeta, customType, returnValues[i]);
                            }
                        }
                    }
                    else
                    {
                        // When no row is returned, every property is still converted from null, so
                        // each key ends with a typed default instead of its placeholder Type.
                        for (int i = 0; i < lstProjection.Count; i++)
                        {
                            if (mapProperty.ContainsKey(i))
                            {
                                propertyMeta = mapProperty[i];
                                CustomPropertyType customType = DbConverter.ToEnum<CustomPropertyType>(DbConverter.ToString(customValues[propertyMeta.PropertyName]));
                                customValues[propertyMeta.PropertyName] = ConvertCustomValue(propertyMeta, customType, null);
                            }
                        }
                    }
                }
                // customId is set only when a customization row exists; otherwise the caller's
                // value is left unchanged.
                if (hasCustomId)
                {
                    customId = id;
                }
            }
            return customValues;
        }

        /// <summary>
        /// Returns the short type name, not the full name, as the table name; registered components
        /// use their base type's name so they share its table.
        /// </summary>
        internal static string GetCustomizeTable(Type entityType)
        {
            string entityName = entityType.Name;
            if (MappingContext.Components.ContainsKey(entityType.FullName))
            {
                Type type = MappingContext.Components[entityType.FullName].BaseType;
                if (type != null)
                {
                    entityName = type.Name;
                }
            }
            return entityName;
        }
        /// <summary>
        /// Converts a raw database value according to the property's custom type. Types not listed
        /// in the switch return the value unchanged.
        /// </summary>
        private static object ConvertCustomValue(PropertyMeta propertyMeta, CustomPropertyType customType, object value)
        {
            switch (customType)
            {
                case CustomPropertyType.Text:
                case CustomPropertyType.ComboBox:
                case CustomPropertyType.Object:
                    value = DbConverter.ToString(value);
                    break;
                case CustomPropertyType.CheckBox:
                    value = DbConverter.ToBool(value);
                    break;
                case CustomPropertyType.Integer:
                    value = DbConverter.ToInt32(value);
                    break;
                case CustomPropertyType.Amount:
                    value = DbConverter.ToDecimal(value);
                    break;
                case CustomPropertyType.Date:
                    value = DbConverter.ToDateTime(value);
                    break;
                // List properties store the Guid of a referenced entity, and that entity is loaded
                // through the DAO of the property's ReferenceType.
                case CustomPropertyType.List:
                    if (value == DBNull.Value)
                    {
                        value = null;
                    }
                    else
                    {
                        // When no DAO is found or the Guid is empty, the raw value is returned as
                        // is rather than a loaded entity.
                        Guid customId = DbConverter.ToGuid(value);
                        IObdalinDAO dao = CriteriaUtility.GetDAOInstanceByEntityType(propertyMeta.ReferenceType);
                        if (dao != null && customId != Guid.Empty)
                        {
                            value = dao.CreateCriteria().Add(Condition.Eq("Id", customId))
                                .UniqueResult(propertyMeta.ReferenceType);
                        }
                    }
                    break;
            }
            return value;
        }

        /// <summary>
        /// Create custom field table
        /// </summary>
        /// <param name="entityType">Type of entity</param>
        private static void CreateCustomFieldTable(Type entityType)
        {
            if (DALEngine.CurrentContext == null)
            {
                throw new NoActiveDALSessionException();
            }
            // The table name comes from GetCustomizeTable, so a component gets its base type's
            // table.
            string tableName = GetCustomizeTable(entityType);
            if (string.IsNullOrEmpty(tableName))
            {
                throw new CustomizationException("Table name cannot be empty");
            }
            Configuration configuration = new Configuration();
            // The SQL resource is a template whose SchemaName and TableName placeholders are
            // filled in before it is queued.
            ScriptProcess scriptProcess = new ScriptProcess(DatabaseUtility.GetResourceFromPartialName("Customization.CreateCustomDataTable.sql"));
            scriptProcess.SetValue("SchemaName", "x");
            scriptProcess.SetValue("TableName", tableName);
            // The script is not run here; it is added to the session's local action queue as a
            // batch query for later execution.
            TSession ctx = DALEngine.IsValidContext();
            ActionQueue actionQueue = new ActionQueue { BatchQuery = scriptProcess.ScriptContent };
            ctx.AddLocalActionQueue(actionQueue);
        }

        /// <summary>
        /// Get criteria with custom property entry
        /// </summary>
        /// <param name="parentFullName">The parent full name</param>
        /// <param name="propertyName">Name of custom file</param>
        /// <returns></returns>
        private static ICriteria GetCriteriaGetCustomPropertyEntry(string parentFullName, string propertyName)
        {
            // Builds a query for the first property entry that matches both a class name and a
            // property name.
            return new CustomPropertyEntryDAO().CreateCriteria()
                                               .Add(Condition.Eq(CustomClassEntry.Names.ClassName,parentFullName))
                                               .Add(Condition.Eq(CustomPropertyEntry.Names.PropertyName, propertyName))
                                               .SetFirstResult(0)
                                               .SetMaxResults(1);
        }

        /// <summary>
        /// Validate custom property
        /// </summary>
        /// <param name="parentType">The parent full name</param>
        /// <param name="propertyName">Name of custom file</param>
        private static void ValidateCustomProperty(Type parentType, string propertyName)
        {
            // Only the inputs are checked here; whether the property exists is checked by the
            // caller against cached metadata.
            if (parentType == null)
            {
                throw new CustomizationException("The parent type can't be empty");
            }
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new CustomizationException("Custom property name can't be empty");
            }
        }

        /// <summary>
        /// Insert custom class/properties
        /// </summary>
        /// <param name="action">Class customization</param>
        private static void InsertCustomProperties(ClassMetaAction action)
        {
            CustomClassEntryDAO customClass = new CustomClassEntryDAO();
            CustomPropertyEntryDAO customProperty = new CustomPropertyEntryDAO();
            // The class entry is looked up in the database by full class name, not in the session
            // cache.
            CustomClassEntry ccEntry = GetCustomClass(action.ClassName);

            // The first custom property for a class also queues creation of its customization
            // table and saves the class entry that maps it to the entity's SQL table.
            if (ccEntry == null)
            {
                CreateCustomFieldTable(action.EntityType);
                ccEntry = new CustomClassEntry();
                ccEntry.ClassName = action.ClassName;
                ccEntry.SqlTableName = SqlBuilder.GetTableName(action.EntityType, false);
                customClass.SaveOrUpdate(ccEntry);
            }
            if (ccEntry == null)
            {
                return;
            }
            // Index pairs already used by this class, ordered by type and then index, are the
            // basis for choosing new column indexes.
            IList<PropertyOrder> lstCurrentOrder = GetAllColumnIndex(ccEntry);
            // Sorted used indexes are cached per property type, so several properties of the same
            // type in one action see each other's allocations.
            Dictionary<short, List<int>> mapMissingColumnIndex = new Dictionary<short, List<int>>();
            List<int> lstMissingColumnIndex = new List<int>();
            int missingColumnIndex = 0;
            int lastColumnIndex = -1;
            // Each queued property gets a column index within its own type's numbering, so
            // different types can reuse the same index numbers.
            foreach (PropertyMeta insertProperty in action.InsertProperties)
            {
                // The property's type is converted to its numeric value, which keys both the index
                // map and the stored Type.
                short type = Convert.ToInt16(insertProperty.Type);
                if (ccEntry.Id != Guid.Empty)
                {
                    if (mapMissingColumnIndex.ContainsKey(type))
                    {
                        lstMissingColumnIndex = mapMissingColumnIndex[type];
                        missingColumnIndex = GetMissingColumnIndex(lstMissingColumnIndex);
                    }
                    else
                    {
                        // The first time a type is seen, its used indexes are extracted from the
                        // database ordering and the lowest gap is computed.
                        GetMissingColumnIndex(lstCurrentOrder, type, ref lstMissingColumnIndex);
                        missingColumnIndex = GetMissingColumnIndex(lstMissingColumnIndex);
                        mapMissingColumnIndex.Add(type, lstMissingColumnIndex);
                    }
                    // lastColumnIndex is the largest used index of this type, or -1 when none
                    // exist, so appending starts at 0.
                    if (lstMissingColumnIndex != null && lstMissingColumnIndex.Count > 0)
                    {
                        lastColumnIndex = lstMissingColumnIndex[lstMissingColumnIndex.Count - 1];
                    }
                    else
                    {
                        lastColumnIndex = -1;
                    }
                }
                // A name already among the committed properties aborts the whole commit, and the
                // enclosing transaction is not committed.
                PropertyMeta existProperty = action.CurrentProperties.FirstOrDefault(p => { return p != null && p.PropertyName == insertProperty.PropertyName; });
                if (existProperty != null)
                {
                    throw new CustomizationException(string.Format("Custom property '{0}' does not exists on class '{1}'", insertProperty.PropertyName, action.ClassName));
                }
                CustomAttribute customAttribute = ReflectionHelper.GetAttribute<CustomAttribute>(insertProperty.Type);
                if (customAttribute == null)
                {
                    throw new CustomizationException("The custom enum type missing define the database column name");
                }
                // A free gap is reused when one exists; otherwise the index is one past the
                // largest. For example, used indexes 0, 1 and 2 give no gap, so the new index is
                // 3, while 0, 1 and 3 give 2.
                CustomPropertyEntry property = new CustomPropertyEntry
                {
                    CustomClassEntry_Id = ccEntry.Id,
                    PropertyName = insertProperty.PropertyName,
                    Type = DbConverter.ToEnum<CustomPropertyType>(Convert.ToString(type)),
                    ColumnIndex = missingColumnIndex < 0 ? ++lastColumnIndex : missingColumnIndex,
                    ColumnName = customAttribute.DbColumnName
                };
                if (insertProperty.ReferenceType != null)
                {
                    property.ReferencedTypeName = insertProperty.ReferenceType.FullName;
                }
                if (lstCurrentOrder == null)
                {
                    lstCurrentOrder = new List<PropertyOrder>();
                }
                // The new allocation is recorded in memory so later properties in this loop do not
                // reuse it.
                lstCurrentOrder.Add(new PropertyOrder { Type = (short)property.Type, ColumnIndex = property.ColumnIndex });
                // The per-type list is kept sorted because the gap search assumes ascending order.
                if (lstMissingColumnIndex != null && !lstMissingColumnIndex.Contains(property.ColumnIndex))
                {
                    lstMissingColumnIndex.Add(property.ColumnIndex);
                    lstMissingColumnIndex.Sort();
                }
                // Each property row is saved as soon as it is built, inside the caller's
                // transaction.
                customProperty.SaveOrUpdate(property);
            }
        }

        /// <summary>
        /// Delete custom class/properties
        /// </summary>
        /// <param name="action">Class customization</param>
        private static void DeleteCustomProperties(ClassMetaAction action)
        {
            CustomClassEntryDAO customClass = new CustomClassEntryDAO();
            // Counts the property rows joined to this class name, which gives the number of
            // committed properties of the class.
            int existsClass = customClass
                                    .CreateCriteria()
                                    .CreateAlias("customProperty", typeof(CustomPropertyEntry), CustomPropertyEntry.Names.CustomClassEntry_Id, CustomClassEntry.Names.Id)
                                    .Add(Condition.Eq(CustomClassEntry.Names.ClassName, action.ClassName))
                                    .SetProjection(Projections.Count(CustomClassEntry.Names.Id))
                                    .UniqueResult<Int32>();
            // When the class has no property rows, there is nothing to delete.
            if (existsClass <= 0)
            {
                return;
            }
            CustomPropertyEntryDAO customProperty = new CustomPropertyEntryDAO();
            // Null entries in DeleteProperties are ignored; only names are used to match database
            // rows.
            var propertiesDelete = action.DeleteProperties.Where(p => { return p != null; });
            List<string> listPropertyName = propertiesDelete.Select(p => { return p.PropertyName; }).ToList();
            // Loads the rows whose class name and property name match the pending deletions.
            IList<CustomPropertyEntry> properties = customProperty.CreateCriteria()
                                .CreateAlias("customClass", typeof(CustomClassEntry), CustomClassEntry.Names.Id, CustomPropertyEntry.Names.CustomClassEntry_Id)
                                .Add(Condition.Eq("customClass." + CustomClassEntry.Names.ClassName, action.ClassName))
                                .Add(Condition.In(CustomPropertyEntry.Names.PropertyName, listPropertyName))
                                .List<CustomPropertyEntry>();
            int propertiesDeleteCount = 0;
            if (properties != null && properties.Count > 0)
            {
                propertiesDeleteCount = properties.Count;
                // If the deletion removes every property of the class, for example 3 of 3, the
                // client-side customization is dropped; otherwise, for example 1 of 3, only the
                // removed columns are updated.
                if (existsClass - propertiesDeleteCount == 0)
                {
                    DeleteCustomize(action.EntityType);
                }
                else
                {
                    UpdateCustomize(action.EntityType, properties);
                }              
                // Database rows are deleted after the client-side action is queued, all inside the
                // caller's transaction.
                foreach (CustomPropertyEntry customPropery in properties)
                {
                    customProperty.Delete(customPropery);
                }
            }
        }

        /// <summary>
        /// Update tables has custom at client side
        /// </summary>
        /// <param name="entityType">Type of entity</param>
        /// <param name="lstProperty">List custom property</param>
        private static void UpdateCustomize(Type entityType, IList<CustomPropertyEntry> lstProperty)
        {
            TSession ctx = DALEngine.IsValidContext();
            // Each removed property name is mapped to null, which is the value the queued
            // client-cache update carries for those columns.
            var customizePram = new CriteriaParams() { EntityType = entityType, Custom = new Dictionary<String, Object>() };
            foreach (CustomPropertyEntry customProperty in lstProperty)
            {
                customizePram.Custom.Add(customProperty.PropertyName, null);
            }
            // The update is only queued on the session and is applied later by whatever processes
            // the local action queue.
            ActionQueue locAction = new ActionQueue
            {
                CustomizeParam = customizePram,
                State = ActionState.UpdateOnClientCache
            };
            ctx.AddLocalActionQueue(locAction);
        }

        /// <summary>
        /// Drop customize columns of tables at client side
        /// </summary>
        /// <param name="entityType">Type of entity</param>
        private static void DeleteCustomize(Type entityType)
        {
            TSession ctx = DALEngine.IsValidContext();
            // Dropping needs only the entity type, since the whole customization for that type is
            // removed.
            var customizePram = new CriteriaParams() { EntityType = entityType };
            ActionQueue locAction = new ActionQueue
            {
                CustomizeParam = customizePram,
                State = ActionState.DropOnClientCache
            };
            ctx.AddLocalActionQueue(locAction);
        }

        /// <summary>
        /// Get all Column index
        /// </summary>
        /// <param name="customClass">Instance of custom class entry</param>
        /// <returns>List column index</returns>
        private static IList<PropertyOrder> GetAllColumnIndex(CustomClassEntry customClass)
        {
            // Returns (ColumnIndex, Type) pairs for one class, ordered by type and then by index,
            // projected into PropertyOrder objects.
            return new CustomPropertyEntryDAO().CreateCriteria()
                                                .Add(Condition.Eq(CustomPropertyEntry.Names.CustomClassEntry_Id, customClass.Id))
                                                .Order(CustomPropertyEntry.Names.Type)
                                                .Order(CustomPropertyEntry.Names.ColumnIndex)
                                                .SetProjection(Projections.Property(CustomPropertyEntry.Names.ColumnIndex, CustomPropertyEntry.Names.ColumnIndex),
                                                               Projections.Property(CustomPropertyEntry.Names.Type, CustomPropertyEntry.Names.Type))
                                                .SetResultTransformer(typeof(PropertyOrder))
                                                .List<PropertyOrder>();
        }

        /// <summary>
        /// Finding the missing number in a sequence
        /// </summary>
        /// <param name="lstOrder">List order</param>
        /// <param name="propertyType">Property type</param>
        /// <param name="lstColumnIndex">Sorted column indexes of the property type</param>
        /// <returns>The missing column index</returns>
        private static int GetMissingColumnIndex(IList<PropertyOrder> lstOrder, short propertyType, ref List<int> lstColumnIndex)
        {
            // On empty input, -1 is returned and the caller's list is left unchanged.
            if (lstOrder.IsNullOrEmpty())
            {
                return -1;
            }
            // The caller's list is replaced with this type's indexes in ascending order, which the
            // gap search requires.
            lstColumnIndex = lstOrder.Where(p => { return p != null && p.Type == propertyType; })
                           .OrderBy(p => { return p.ColumnIndex; }).Select(p => { return p.ColumnIndex; })
                           .ToList();
            return GetMissingColumnIndex(lstColumnIndex);
        }

        /// <summary>
        /// Finding the missing number in a sequence
        /// </summary>
        /// <param name="lstColumnIndex">List column index</param>
        /// <returns>The missing column index</returns>
        private static int GetMissingColumnIndex(List<int> lstColumnIndex)
        {
            if (lstColumnIndex.IsNullOrEmpty())
            {
                return -1;
            }
            // Walks the sorted indexes against the counter 0, 1, 2 and so on. The first index
            // larger than the counter reveals the gap, so [0, 1, 3] gives 2 and [2, 5] gives 0.
            int input = -1;
            int missingNo = -1;
            foreach (int child in lstColumnIndex)
            {
                input++;
                if (child > input)
                {
                    missingNo = input;
                    break;
                }
            }
            // -1 means the sequence has no gap, as with [0, 1, 2], or the list is empty.
            return missingNo;
        }

        /// <summary>
        /// Get custom class
        /// </summary>
        /// <param name="className">Class name</param>
        /// <returns>Instance of CustomClassEntry</returns>
        private static CustomClassEntry GetCustomClass(string className)
        {
            // Expects at most one class entry per class name, since a unique result is requested.
            return new CustomClassEntryDAO().CreateCriteria()
                        .Add(Condition.Eq(CustomClassEntry.Names.ClassName, className))
                        .UniqueResult<CustomClassEntry>();
        }

        /// <summary>
        /// Check if the custom class exists
        /// </summary>
        /// <param name="className">Class name</param>
        /// <returns>Boolean value that indicates whether the custom class exists</returns>
        private static bool ExistsCustomClass(string className)
        {
            // Reports whether any class entry with this name exists by counting matching ids.
            return new CustomClassEntryDAO().CreateCriteria()
                                            .Add(Condition.Eq(CustomClassEntry.Names.ClassName, className))
                                            .SetProjection(Projections.Count(CustomClassEntry.Names.Id))
                                            .SetFirstResult(0).SetMaxResults(1)
                                            .UniqueResult<Int32>() > 0;
        }

        /// <summary>
        /// Column index of a custom property per data type
        /// </summary>
        private class PropertyOrder
        {
            /// <summary>
            /// Holds one used column slot: the numeric property type and its index within that
            /// type's numbering.
            /// </summary>
            public short Type { get; set; }
            public int ColumnIndex { get; set; }
        }
    }
}
