/*
 * Generates SQL Server T-SQL for inserts, updates, deletes and selects, along with the parameter
 * values that text refers to, from criteria objects, parameter bundles and queued entity actions.
 * Each generator method returns a SqlCommandPhase whose Command text refers to parameters that
 * CriteriaUtility.AddParam places in its Params dictionary. Its BeforeCommands and AfterCommands
 * lists carry dependent statements for localized text and custom-field tables. GetBatchCommands
 * and GetCommands walk an action queue depth first and turn each action into a phase through a DAO
 * or this generator. They then flatten every phase, with its before and after phases, into
 * SqlCommand objects, either one by one or grouped into command sets. Several methods read and
 * write shared state on DALEngine.CurrentContext: the folder and user ids, the list of customized
 * classes and a cache of ids that already have a custom-field row.
 */
using System.Text;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Data.SqlClient;
using System.Data;
using Obdalin.CYTELIO.OM;
using System.Linq;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Builds phases only; nothing here opens a connection or executes SQL. Callers execute each
    /// phase's BeforeCommands first, then its Command, then its AfterCommands, and the batch and
    /// command builders at the bottom of the class keep exactly that order when they flatten
    /// phases.
    /// </summary>
    internal class SqlCommandGenerator : IDbCommandGenerator
    {
        private const int LIMIT_PARAM_SAFE = 1800;
        /// <summary>
        /// Upper bound on the number of SqlCommand objects placed in one SqlClientSqlCommandSet by
        /// AppendSingleBatchCommand; when a set reaches it, a new set is started.
        /// </summary>
        private const int ADO_BATCH_SIZE = 500;

        #region Public methods

        /// <summary>
        /// Criteria-level insert used for queued criteria actions: it passes the criteria's bulk
        /// copy criteria and alias through with endWithSelect false, so no transaction wrapper and
        /// no trailing SELECT are produced. The cast to Criteria means a different ICriteria
        /// implementation throws InvalidCastException here, and the aliases collected by the select
        /// builder are discarded.
        /// </summary>
        public IDbCommandPhase GetInsertCommand(ICriteria criteria)
        {
            IList<ProjectionAlias> aliases = null;
            return GetInsertCommand(criteria.EntityType, criteria.BulkCopyCriteria
                , criteria.Alias, ((Criteria)criteria).Params, false, ref aliases);
        }

        /// <summary>
        /// Produces an INSERT INTO table (columns) SELECT ... statement whose column list comes
        /// from the aliases of the bulk criteria's projections and whose rows come from the select
        /// generated for that same criteria. The column at each position therefore lines up with
        /// the value the select yields at that position. The three checks below reject a null
        /// criteria, an empty projection list and a list in which no projection has an alias.
        /// </summary>
        public IDbCommandPhase GetInsertCommand(Type mainType
            , ICriteria bulkCriteria, string ownerAlias
            , IDictionary<string, object> paramList, bool endWithSelect
            , ref IList<ProjectionAlias> aliases)
        {         
            if (bulkCriteria == null)
            {
                throw new InvalidOperationException("The bulk copy criteria is null");
            }

            // projectionList is the same list object as bulkCriteria.ProjectionsList, so the
            // constant projections added below for folder, version and audit fields also show up
            // in the column loop further down and in the generated select.
            IList<Projections> projectionList = bulkCriteria.ProjectionsList;
            if (projectionList.IsNULLOrEmpty())
            {
                throw new InvalidOperationException("The bulk copy criteria should contains at least one projection");
            }

            bool sqlProjection = projectionList.Any(p => p != null && !string.IsNullOrWhiteSpace(p.Alias));
            if (!sqlProjection)
            {
                throw new InvalidOperationException("The bulk copy criteria should contains at least one projection with alias");
            }            

            SqlCommandPhase commandPhase = new SqlCommandPhase();
            commandPhase.Params = paramList;

            // Interfaces are matched by simple name through GetInterface. Each match appends a
            // constant projection with the alias of the system column it fills, so those columns
            // are set for every copied row without the caller listing them.
            if (mainType.GetInterface(typeof(IHasFolderId).Name) != null)
            {
                bulkCriteria.ProjectionsList.Add(Projections.Constant(DALEngine.CurrentContext.FolderId, DataType.Guid).As("Folder_Id"));
            }

            if (mainType.GetInterface(typeof(IVersionOM).Name) != null)
            {
                bulkCriteria.ProjectionsList.Add(Projections.Constant(0, DataType.Int32).As("Version"));
            }

            if (mainType.GetInterface(typeof(IAuditLog).Name) != null)
            {
                // Both audit values are fixed when the command is built: DateTime.Now gives the
                // local time on this machine, and CreatedBy comes from the current context's
                // GlobalUserId.
                bulkCriteria.ProjectionsList.Add(Projections.Constant(DateTime.Now, DataType.DateTime).As("Created"));
                bulkCriteria.ProjectionsList.Add(Projections.Constant(DALEngine.CurrentContext.GlobalUserId, DataType.Guid).As("CreatedBy"));
            }

            // The select is built with isNonQueryStatement true and with the same paramList, so
            // parameters created for the select and for the added constants end up in
            // commandPhase.Params, which is the same dictionary.
            IDbCommandPhase selectCommandPhase = GetSelectCommand(ownerAlias, bulkCriteria, paramList, true, ref aliases);
            if (selectCommandPhase == null)
            {
                throw new Exception("Unexpected error: can't generate bulk criteria command");
            }

            string tableName = SqlBuilder.GetTableName(mainType, true);
            StringBuilder strBuilder = GetStringBuilder();
            // With endWithSelect the INSERT runs inside BEGIN TRY and BEGIN TRANSACTION. The CATCH
            // block rolls back any open transaction and rethrows with THROW, and only after the
            // committed insert does SELECT * FROM the target table run and return its rows.
            if (endWithSelect)
            {
                strBuilder.Append("BEGIN TRY BEGIN TRANSACTION ");
            }

            strBuilder.Append("INSERT INTO ");
            strBuilder.Append(tableName);
            Projections projection = null;
            // The opening parenthesis is written at index 0 and the closing one at the last index.
            // A comma goes before an aliased column only when the builder does not already end in
            // '(', so the first aliased column gets no leading comma. Projections without an alias
            // add no column. Example: aliases A, none, B give "([A], [B])".
            for (int i = 0, iLen = projectionList.Count; i < iLen; i++)
            {
                projection = projectionList[i];
                if (projection != null)
                {
                    if (i == 0)
                    {
                        strBuilder.Append("(");
                    }

                    if (!string.IsNullOrWhiteSpace(projection.Alias))
                    {
                        if (strBuilder[strBuilder.Length - 1] != '(')
                        {
                            strBuilder.Append(", ");
                        }

                        strBuilder.Append("[");
                        strBuilder.Append(projection.Alias);
                        strBuilder.Append("]");
                    }

                    if (i == iLen - 1)
                    {
                        strBuilder.Append(")");
                    }
                }              
            }

            strBuilder.AppendLine();
            strBuilder.Append(selectCommandPhase.Command);
            if (endWithSelect)
            {
                strBuilder.Append(" COMMIT END TRY BEGIN CATCH  IF @@TRANCOUNT > 0 ROLLBACK; THROW; END CATCH ");
                strBuilder.AppendLine().AppendLine();
                strBuilder.Append("SELECT * FROM ");
                strBuilder.Append(tableName);
            }

            commandPhase.Command = strBuilder.ToString();

            return commandPhase;
        }

        /// <summary>
        /// Builds a single-row INSERT ... VALUES from parallel Properties and Values arrays. A null
        /// bundle or an empty array yields null instead of a phase. Arrays of different lengths
        /// throw InvalidProgramException, because values are matched to columns by index.
        /// </summary>
        public IDbCommandPhase GetInsertCommand(CriteriaParams critParams)
        {
            if (critParams == null)
            {
                return null;
            }

            var properties = critParams.Properties;
            var values = critParams.Values;
            if (properties.IsNULLOrEmpty())
            {
                return null;
            }

            if (values.IsNULLOrEmpty())
            {
                return null;
            }

            if (properties.Length != values.Length)
            {
                throw new InvalidProgramException();
            }

            SqlCommandPhase commandPhase = new SqlCommandPhase();

            IAutoIncrement autoIncrementDAL = critParams.AutoIncrementDal;
            commandPhase.AutoIncrement = autoIncrementDAL;
            var isAutoIncrement = autoIncrementDAL != null;
            // tableName is the qualified form used in the INSERT target. modelName is the
            // unqualified form, and it is the name handed to the number-increment procedure.
            string tableName = SqlBuilder.GetTableName(critParams.EntityType, true);            
            string modelName = SqlBuilder.GetTableName(critParams.EntityType, false);                    

            // When a parent id is set, the column named after the parent type plus "_Id" gets the
            // parent id instead of whatever the values array holds. Example: a ParentType named
            // Order gives the column Order_Id. With Guid.Empty the field name is empty and the
            // substitution is off.
            string parentIdField = (critParams.ParentId != Guid.Empty ? critParams.ParentType.Name + "_Id" : string.Empty);
            bool isGuidRef = !string.IsNullOrEmpty(parentIdField);

            string currentProperty = string.Empty;
            bool hasIgnoredProperties = !critParams.IgnoreProperties.IsNULLOrEmpty();
            
            StringBuilder str = GetStringBuilder();
            // The DECLARE and EXEC for the increment are written into the same text ahead of the
            // INSERT, so @INCREMENTED_NUMBER already holds the new number when the VALUES list
            // refers to it. The current value of the increment field, found by its index in
            // properties, is passed to the procedure; it stays null when the field is absent.
            if (isAutoIncrement)
            {
                object currentValue = null;
                int indexIncrement = Array.IndexOf(properties, autoIncrementDAL.IncrementField);
                if (indexIncrement >= 0)
                {
                    currentValue = values[indexIncrement];
                }

                AppendIncrementCommand(str
                    , modelName
                    , autoIncrementDAL
                    , currentValue                    
                    , commandPhase.Params);             
            }

            str.Append("INSERT INTO ");
            str.Append(tableName);
            str.Append(" (");            

            StringBuilder strParams = GetStringBuilder();
            strParams.Append("VALUES (");
            object currentValueProject = null;
            bool hasColumn = false;

            for (int i = 0; i < properties.Length; i++)
            {
                currentProperty = properties[i];
                currentValueProject = values[i];

                // Ignored properties are skipped before the comma logic runs, so they leave no
                // gap. hasColumn puts a separator in both the column list and the VALUES list
                // together, which keeps the two lists the same length and in the same order.
                if (hasIgnoredProperties && critParams.IgnoreProperties.Contains(currentProperty))
                {
                    continue;
                }

                if (hasColumn)
                {
                    str.Append(", ");
                    strParams.Append(", ");
                }

                hasColumn = true;
                str.AppendSquare(currentProperty);
                // The increment variable replaces the value only when the increment field's
                // supplied value is not null. A null value for that field falls through to the
                // last branch and is added as an ordinary parameter.
                if (isAutoIncrement && currentValueProject != null && currentProperty == autoIncrementDAL.IncrementField)
                {
                    strParams.Append("@INCREMENTED_NUMBER");                    
                }                                                
                else if (isGuidRef && currentProperty == parentIdField)
                {
                    CriteriaUtility.AddParam(strParams, commandPhase.Params, critParams.ParentId);
                }
                else
                {                   
                    CriteriaUtility.AddParam(strParams, commandPhase.Params, currentValueProject);
                }                


            }

            str.Append(")");
            strParams.Append(")");

            str.Append(" ");
            str.Append(strParams.ToString());

            commandPhase.Command = str.ToString();

            // Custom-field values go into their own table through an after-command. That command
            // runs only after the main row has been inserted, and it is omitted when there is no
            // id, no custom data or no matching customized class.
            IDbCommandPhase customizeCommandPhase = GetInsertCustomizeCommand(critParams.EntityType            
                , critParams.Id
                , critParams.Custom);
            if (customizeCommandPhase != null)
            {
                commandPhase.AfterCommands.Add(customizeCommandPhase);
            }

            return commandPhase;
        }

        /// <summary>
        /// Builds the INSERT for an entity's custom-field table: Parent_Id holds the entity id,
        /// followed by one column per custom entry. It returns null when the id is empty, the
        /// custom dictionary is empty, the context has no customized classes or none matches the
        /// entity's full type name. It throws when the matching class has no custom properties, or
        /// when a key has no matching property.
        /// </summary>
        public IDbCommandPhase GetInsertCustomizeCommand(Type entityType                                    
                                            , Guid id
                                            , IDictionary<string, object> custom)
        {
            if (id == Guid.Empty)
            {
                return null;
            }

            if (custom.IsNULLOrEmpty())
            {
                return null;
            }

            IList<ClassMeta> customClasses = DALEngine.CurrentContext.CustomizedClasses;
            if (customClasses.IsNULLOrEmpty())
            {
                return null;
            }

            string entityFullName = entityType.FullName;
            ClassMeta customClass = customClasses.FirstOrDefault(c => c != null && c.ClassName == entityFullName);
            if (customClass == null)
            {
                return null;
            }

            if (customClass.CustomProperties.IsNullOrEmpty())
            {
                throw new CustomizationException(string.Format("Can't find out any custom properties of entity {0}", entityFullName)); 
            }

            SqlCommandPhase commandPhase = new SqlCommandPhase();
            StringBuilder strCustomize = GetStringBuilder();
            strCustomize.Append("INSERT INTO ");
            strCustomize.Append(SqlBuilder.GetCustomizeTable(entityType)); 
            strCustomize.Append(" ("); 
            
            // The VALUES list starts with its own StringBuilder rather than GetStringBuilder, so
            // the 40000-character cap of GetStringBuilder does not apply to it.
            var customValueBuilder = new StringBuilder("VALUES (");
            strCustomize.Append("[").Append("Parent_Id").Append("]");
            CriteriaUtility.AddParam(customValueBuilder, commandPhase.Params, id);
            strCustomize.Append(", ");
            customValueBuilder.Append(", ");

            PropertyMeta custProperty = null;

            // Each key is looked up by PropertyName, but the SQL uses the property's ColumnName.
            // Every entry writes "column, " and "value, ", and the last two characters are cut
            // from both builders afterwards. Example: two entries give "([Parent_Id], [C1], [C2])"
            // and three matching parameters.
            foreach (var customItem in custom)
            {
                custProperty = customClass.CustomProperties.FirstOrDefault(p => p != null && p.PropertyName == customItem.Key);
                if (custProperty == null)
                {
                    throw new CustomizationException(string.Format("Can't find out the custom property {0} of entity {1}"
                        , customItem.Key, entityFullName)); 
                }

                strCustomize.Append("[");
                strCustomize.Append(custProperty.ColumnName);
                strCustomize.Append("], ");
                AddCustomizeParam(commandPhase, customValueBuilder, custProperty, customItem.Value);
                customValueBuilder.Append(", ");
            }

            strCustomize.Remove(strCustomize.Length - 2, 2);
            customValueBuilder.Remove(customValueBuilder.Length - 2, 2);
            strCustomize.Append(")");
            customValueBuilder.Append(")");
            strCustomize.Append(" ");
            strCustomize.Append(customValueBuilder.ToString());

            // Besides building text, this records the id as inserted in the context's
            // ExecuteParams and stores the entity type name in CustomCache.
            // GetInsertOrUpdateCustomizeCommand reads that cache, so a later save of the same id
            // in the same context turns into an UPDATE of the custom row instead of a second
            // INSERT.
            DALEngine.CurrentContext.ExecuteParams.AddInsertId(entityType, id);
            commandPhase.Command = strCustomize.ToString();
            DALEngine.CurrentContext.CustomCache[id] = entityType.Name;

            return commandPhase;
        }

        /// <summary>
        /// Builds an UPDATE from criteria, with two sources of assignments: plain property/value
        /// pairs, which become parameters, and projections, which become SQL expressions in
        /// parentheses. Every target property must be in the entity's editable-property map,
        /// otherwise an exception is thrown. The criteria's default and ordinary conditions form
        /// the WHERE clause.
        /// </summary>
        public IDbCommandPhase GetUpdateCommand(ICriteria criteria)
        {
            if (criteria == null)
            {
                return null;
            }

            string alias = criteria.Alias;
            var entityType = criteria.EntityType;
            var updateProjections = criteria.UpdateProjections;
            var updateProperties = criteria.UpdateProperties;
            var updateValues = criteria.UpdateValues;
            var conditions = criteria.Conditions;
            var editablePropertyInfos = MetaModel.GetEditableProperties(entityType);

            // Both flags are true when their collection is empty. The exception is thrown only
            // when there are no update projections and the entity also has no editable properties.
            // Further down, !hasUpdateProjection means projections exist.
            var hasUpdateProjection = updateProjections.IsNULLOrEmpty();
            var hasUpdateValue = editablePropertyInfos.IsNullOrEmpty();
            if (hasUpdateProjection && hasUpdateValue)
            {
                throw new InvalidOperationException("Update fields or projections is empty");
            }

            SqlCommandPhase commandPhase = new SqlCommandPhase();
            StringBuilder strBuilder = GetStringBuilder();
            string tableAlias = SqlBuilder.GetTableName(entityType, true);
            strBuilder.Append("UPDATE ");
            strBuilder.Append(tableAlias);
            strBuilder.Append(" SET ");

            bool hasValue = false;
            // Each value goes through GetExecuteParamValue with the editable property's declared
            // type before it becomes a parameter, so it reaches the database converted for that
            // property type. Every assignment ends with ", ".
            if (!hasUpdateValue && updateValues != null)
            {
                string currentUpdateProperty = string.Empty;
                for (int i = 0; i < updateProperties.Length; i++)
                {
                    currentUpdateProperty = updateProperties[i];
                    if (!editablePropertyInfos.ContainsKey(currentUpdateProperty))
                    {
                        throw new Exception(string.Format("Updated property {0} isn't an editable property", currentUpdateProperty));
                    }

                    var updateValue = CriteriaUtility.GetExecuteParamValue(editablePropertyInfos[currentUpdateProperty].PropertyType, updateValues[i]);
                    if (i < updateProperties.Length)
                    {
                        AppendLeftEqExpression(strBuilder, tableAlias, currentUpdateProperty);
                        CriteriaUtility.AddParam(strBuilder, commandPhase.Params, updateValue);
                        strBuilder.Append(", ");
                        hasValue = true;
                    }
                }
            }

            if (!hasUpdateProjection)
            {
                int aliasIndex = -1;               
                // Projection strings are generated with tableAlias as the table reference, so an
                // assignment such as [T].[Total] = ([T].[Price] * [T].[Qty]) can refer to the row
                // being updated. aliasIndex starts at -1 and is advanced through the ref argument
                // by GetProjectionString. A null projection value throws.
                foreach (var updateProjection in updateProjections)
                {
                    if (!editablePropertyInfos.ContainsKey(updateProjection.Key))
                    {
                        throw new Exception(string.Format("Updated property {0} isn't an editable property", updateProjection.Key));
                    }                   

                    if (updateProjection.Value != null)
                    {
                        AppendLeftEqExpression(strBuilder, tableAlias, updateProjection.Key);
                        strBuilder.Append(" (");
                        strBuilder.Append(SqlBuilder.GetProjectionString(entityType, null, tableAlias, null, updateProjection.Value, ref aliasIndex, null, commandPhase.Params, false, false, false, true));
                        strBuilder.Append(")");
                        strBuilder.Append(", ");
                        hasValue = true;
                    }
                    else
                    {
                        throw new Exception(string.Format("There are has once updated projection is null"));
                    }
                }
            }

            // The trailing ", " is removed only when at least one assignment was written; without
            // this check two characters of " SET " would be cut.
            if (hasValue)
            {
                strBuilder.Remove(strBuilder.Length - 2, 2);
            }

            SqlBuilder.AttachCondition(strBuilder, entityType, null, tableAlias, null,
               criteria.DefaultConditions,
               conditions, commandPhase.Params);           

            commandPhase.Command = strBuilder.ToString();

            return commandPhase;
        }

        /// <summary>
        /// Builds an UPDATE for one entity from parallel Properties and Values arrays. Blank and
        /// ignored property names are skipped, and every assignment is qualified with the table
        /// name. The WHERE clause comes only from critParams.Conditions, and no default conditions
        /// are passed. Null or empty arrays yield null, and arrays of different lengths throw
        /// InvalidParamNumbersException.
        /// </summary>
        public IDbCommandPhase GetUpdateCommand(CriteriaParams critParams)
        {
            if (critParams == null)
            {
                return null;
            }

            var properties = critParams.Properties;
            var values = critParams.Values;
            if (properties == null || properties.Length == 0)
            {
                return null;
            }

            if (values == null || values.Length == 0)
            {
                return null;
            }

            if (properties.Length != values.Length)
            {
                throw new InvalidParamNumbersException();   
            }

            string tableAlias = SqlBuilder.GetTableName(critParams.EntityType, true);
            
            SqlCommandPhase commandPhase = new SqlCommandPhase();
            StringBuilder str = GetStringBuilder();
            str.Append("UPDATE ");
            str.Append(tableAlias);
            str.Append(" SET ");
            bool hasAssignment = false;

            string currentProperty = string.Empty;
            bool hasIgnoredProperties = !critParams.IgnoreProperties.IsNULLOrEmpty();

            for (int i = 0; i < properties.Length; i++)
            {
                currentProperty = properties[i];

                if (string.IsNullOrWhiteSpace(currentProperty))
                {
                    continue;
                }

                if (hasIgnoredProperties && critParams.IgnoreProperties.Contains(currentProperty))
                {
                    continue;
                } 

                if (i < properties.Length)
                {
                    if (hasAssignment)
                    {
                        str.Append(", ");
                    }

                    str.Append(tableAlias);
                    str.Append(".");
                    str.AppendSquare(currentProperty);
                    str.Append(" = ");
                    CriteriaUtility.AddParam(str, commandPhase.Params, values[i]);
                    hasAssignment = true;
                }
            }

            SqlBuilder.AttachCondition(str, critParams.EntityType,  null, tableAlias, null, null, critParams.Conditions, null, commandPhase.Params, null, false, false);

            commandPhase.Command = str.ToString();

            // The custom-field statement runs after the main UPDATE. It is an UPDATE when the row
            // is known to exist, otherwise an INSERT, as GetInsertOrUpdateCustomizeCommand
            // decides.
            IDbCommandPhase afterCommand = GetInsertOrUpdateCustomizeCommand(critParams.EntityType, critParams.Id, critParams.CustomId, critParams.Custom);
            if (afterCommand != null)
            {
                commandPhase.AfterCommands.Add(afterCommand);
            }           

            return commandPhase;
        }

        /// <summary>
        /// Builds an UPDATE of the custom-field table. It returns null when there is no type, no
        /// context, no customized classes or no custom data, and it throws when the entity has no
        /// custom properties or a key has no property. Only a non-empty id adds WHERE Parent_Id =
        /// id; with Guid.Empty, as passed from AppendSingleCommand, no WHERE is written and the
        /// statement applies to every row of that table.
        /// </summary>
        public IDbCommandPhase GetUpdateCustomizeCommand(Type entityType
                                            , Guid id
                                            , IDictionary<string, object> custom)
        {
            if (entityType == null)
            {
                return null;
            }

            if (DALEngine.CurrentContext == null)
            {
                return null;
            }

            if (DALEngine.CurrentContext.CustomizedClasses.IsNullOrEmpty())
            {
                return null;
            }

            if (custom == null || custom.Count == 0)
            {
                return null;
            }
            
            string entityFullName = entityType.FullName;
            ClassMeta customClass = DALEngine.CurrentContext.CustomizedClasses.FirstOrDefault(c => c != null && c.ClassName == entityFullName);
            if (customClass == null || customClass.CustomProperties == null || customClass.CustomProperties.Count == 0)
            {
                throw new CustomizationException(string.Format("Can't find out any custom properties of entity {0}", entityFullName)); 
            }

            SqlCommandPhase commandPhase = new SqlCommandPhase();
            string customizeTable = SqlBuilder.GetCustomizeTable(entityType);

            StringBuilder str = GetStringBuilder();
            str.Append("UPDATE ");
            str.Append(customizeTable);
            str.Append(" SET ");

            PropertyMeta custProperty = null;           

            foreach (var customItem in custom)
            {
                custProperty = customClass.CustomProperties.FirstOrDefault(p => p != null && p.PropertyName == customItem.Key);
                if (custProperty == null)
                {
                    throw new CustomizationException(string.Format("Can't find out the custom property {0} of entity {1}"
                        , customItem.Key, entityFullName)); 
                }
                
                // Assignments are qualified with the custom table name and end with ", "; the last
                // separator is cut once the loop finishes. Values go through AddCustomizeParam, so
                // a referenced entity is stored as its Id.
                str.Append(customizeTable);
                str.Append(".[");
                str.Append(custProperty.ColumnName);
                str.Append("] = ");
                AddCustomizeParam(commandPhase, str, custProperty, customItem.Value);
                str.Append(", ");
            }
            
            str.Remove(str.Length - 2, 2);

            if (id != Guid.Empty)
            {
                List<Condition> priConditions =  new List<Condition>();
                priConditions.Add(Condition.Eq("Parent_Id", id));               
                string strWhere = SqlBuilder.GetWhereString(entityType, null, customizeTable, null, null, priConditions, commandPhase.Params, false);
                str.Append(" ");
                str.Append(strWhere);
            }

            commandPhase.Command = str.ToString();

            return commandPhase;
        }

        /// <summary>
        /// Convenience overload: deletes the rows whose relatedColumn equals relatedId, through the
        /// general overload with the alias "this".
        /// </summary>
        public IDbCommandPhase GetDeleteCommand(Type entityType, string relatedColumn, Guid relatedId)
        {
            List<Condition> listCondition =  new List<Condition>();
            listCondition.Add(Condition.Eq(relatedColumn, relatedId));
            return GetDeleteCommand(entityType, listCondition);
        }

        public IDbCommandPhase GetDeleteCommand(Type entityType, IList<Condition> listCondition)
        {
            return GetDeleteCommand(null, "this", entityType, null, null,
                listCondition, null, null, null);
        }

        /// <summary>
        /// Deletes one loaded object. It returns null for a null object. An object with an id adds
        /// Id = id and copies the id into critParams, so the localized and custom deletes can
        /// target that id. A composite-key object adds one equality per key. Anything else throws.
        /// </summary>
        public IDbCommandPhase GetDeleteCommand(object deletedObject, Type entityType, CriteriaParams critParams)
        {
            if (deletedObject == null)
            {
                return null;
            }               

            // When critParams.Conditions is not null, the conditions are added to that same list,
            // so the caller's list grows. When it is null, a new list is used and
            // critParams.Conditions stays null.
            IList<Condition> conditions = critParams.Conditions;
            if (critParams.Conditions == null)
            {
                conditions = new List<Condition>();
            }

            if (deletedObject is IHasId)
            {
                critParams.Id = ((IHasId)deletedObject).Id;
                conditions.Add(Condition.Eq("Id", critParams.Id));
            }
            else if (deletedObject is ICompositeKey)
            {
                ICompositeKey compositeKeys = deletedObject as ICompositeKey;
                if (compositeKeys != null)
                {
                    foreach (KeyValue keyValue in compositeKeys.KeysValues)
                    {
                        conditions.Add(Condition.Eq(keyValue.Key, keyValue.Value));
                    }
                }                
            }
            else
            {
                throw new InvalidOperationException("Can't delete the object that don't implement any identification methodology");
            }

            return GetDeleteCommand(deletedObject
                , "this"
                , entityType
                , null, null
                , conditions
                , null
                , null
                , critParams);
        }

        public IDbCommandPhase GetDeleteCommand(ICriteria criteria, CriteriaParams critParams)
        {
            return GetDeleteCommand(null
                , criteria.Alias
                , criteria.EntityType
                , criteria.Association
                , criteria.DefaultConditions
                , criteria.Conditions
                , criteria.Havings
                , criteria.Orders
                , critParams);
        }

        /// <summary>
        /// General DELETE builder: it writes "DELETE [T] FROM [T] alias", a T-SQL form that lets
        /// the WHERE clause use the alias and any association joins. Dependent rows are queued as
        /// before-commands: localized text first for ILocalized types, then custom-field rows. This
        /// keeps the id or the condition subquery usable while the main rows still exist.
        /// </summary>
        public IDbCommandPhase GetDeleteCommand(object deletedObject
            , string alias            
            , Type entityType
            , IDictionary<string, JoinAlias> association
            , Condition[] defaultConditions
            , IList<Condition> conditions
            , IList<Condition> havings
            , IList<OrderBy> orders
            , CriteriaParams critParams)
        {
            SqlCommandPhase commandPhase = new SqlCommandPhase();
            // With no parameter bundle, a new one is created and the deleted object's Id is copied
            // into it. That cast requires the object to implement IHasId whenever critParams is
            // null. EntityType is then set on the bundle either way, because the localized and
            // custom deletes read it.
            if (critParams == null)
            {
                critParams = new CriteriaParams();
                if (deletedObject != null)
                {
                    critParams.Id = ((IHasId)deletedObject).Id;
                }
            }

            critParams.EntityType = entityType;
            
            StringBuilder str = GetStringBuilder();
            if (entityType.GetInterface(typeof(ILocalized).Name) != null)
            {
                IDbCommandPhase localizedDeleteCommand = GetLocalizedDeleteCommand(critParams
                    , defaultConditions, conditions, string.Empty);
                if (localizedDeleteCommand != null)
                {
                    commandPhase.BeforeCommands.Add(localizedDeleteCommand);
                }
            }

            string tableName = SqlBuilder.GetTableName(entityType, true);
            str.Append("DELETE ");
            str.Append(tableName);
            str.Append(" FROM ");

            str.Append(tableName);
            str.Append(" ");           
            string tableAlias = SqlBuilder.GetAliasWithPrefix(alias);
            str.Append(tableAlias);

            SqlBuilder.AttachCondition(str, entityType, null
                 , tableAlias, association
                , defaultConditions
                , conditions, commandPhase.Params);

            commandPhase.Command = str.ToString();
            
            // Custom field rows are removed before the main DELETE, while the main rows still exist.
            IDbCommandPhase customizeCommand = GetDeleteCustomizeCommand(critParams, defaultConditions,
                conditions);
            if (customizeCommand != null)
            {
                commandPhase.BeforeCommands.Add(customizeCommand);
            }
            
            return commandPhase;
        }

        /// <summary>
        /// Deletes localized text rows for an entity. With a known id, the WHERE clause is written
        /// by AppendLocalizedWhere. Without one, rows whose parent guid is IN (SELECT Id FROM the
        /// entity table filtered by the same conditions as the main delete) are removed, optionally
        /// limited to one language code. Null params or a null entity type yield null.
        /// </summary>
        public IDbCommandPhase GetLocalizedDeleteCommand(CriteriaParams criteriaParams, Condition[] defaultConditions, IList<Condition> condition, string languageCode)
        {
            if (criteriaParams == null)
            {
                return null;
            }

            Guid id = criteriaParams.Id;
            Type entityType = criteriaParams.EntityType;
            if (entityType == null)
            {
                return null;
            }

            SqlCommandPhase commandPhase = new SqlCommandPhase();
            var strBuilder = GetStringBuilder();
            strBuilder.Append("DELETE FROM ");
            strBuilder.AppendSquare(typeof(LocData).Name);
            if (id != Guid.Empty)
            {
                SqlBuilder.AppendLocalizedWhere(strBuilder, id, languageCode, commandPhase.Params);
            }
            else
            {
                var tableName = SqlBuilder.GetTableName(entityType, true);
                var strWhereCondition = SqlBuilder.GetWhereString(entityType, null, null, null,
                    defaultConditions, condition , commandPhase.Params, false);
                var subQuery = "(SELECT Id FROM " + tableName + strWhereCondition + ")";
                strBuilder.Append(" WHERE ");
                strBuilder.AppendSquare(typeof(LocData).Name);
                strBuilder.Append(".[");
                strBuilder.Append(LocData.Names.Parent_Guid);
                strBuilder.Append("]");
                strBuilder.Append(" IN ");
                strBuilder.Append(subQuery);
                if (!string.IsNullOrEmpty(languageCode))
                {
                    strBuilder.Append(" AND ");
                    SqlBuilder.AppendEqualsExpression(strBuilder, LocData.Names.Language_Code, languageCode, commandPhase.Params);
                }
            }

            commandPhase.Command = strBuilder.ToString();
            return commandPhase;
        }

        /// <summary>
        /// Deletes custom-field rows for the entity in the params. It returns null when there are
        /// no customized classes or the entity has none. A known id deletes by Parent_Id. Otherwise
        /// the parent ids come from a subquery over the main table with the delete's own
        /// conditions. Because this runs before the main DELETE, the subquery still finds the rows.
        /// </summary>
        public IDbCommandPhase GetDeleteCustomizeCommand(CriteriaParams criteriaParams, Condition[] defaultConditions, IList<Condition> condition)
        {
            if (criteriaParams == null)
            {
                return null;
            }

            Type entityType = criteriaParams.EntityType;
            if (entityType == null)
            {
                return null;
            }

            if (DALEngine.CurrentContext.CustomizedClasses.IsNullOrEmpty())
            {
                return null;
            }

            var customClass = DALEngine.CurrentContext.CustomizedClasses.FirstOrDefault(c => c != null && c.ClassName == entityType.FullName);
            if (customClass == null || customClass.CustomProperties.IsNullOrEmpty())
            {
                return null;
            }

            SqlCommandPhase commandPhase = new SqlCommandPhase();
            StringBuilder strBuilder = GetStringBuilder();
            strBuilder.Append("DELETE FROM ");
            string customizeTable = SqlBuilder.GetCustomizeTable(entityType);
            strBuilder.Append(customizeTable);
            Guid id = criteriaParams.Id;
            if (id != Guid.Empty)
            {
                List<Condition> priConditions = new List<Condition>();
                priConditions.Add(Condition.Eq("Parent_Id", id));
                string whereString = SqlBuilder.GetWhereString(entityType, null,customizeTable, null, null, priConditions, commandPhase.Params, false);
                strBuilder.Append(" ");
                strBuilder.Append(whereString);
            }
            else
            {
                var tableName = SqlBuilder.GetTableName(entityType, true);
                var strWhereCondition = SqlBuilder.GetWhereString(entityType, null,null, null,
                    defaultConditions, condition, commandPhase.Params, false);
                var subQuery = "(SELECT Id FROM " + tableName + strWhereCondition + ")";
                strBuilder.Append(" WHERE ");
                strBuilder.Append(customizeTable);
                strBuilder.Append(".[");
                strBuilder.Append("Parent_Id");
                strBuilder.Append("]");
                strBuilder.Append(" IN ");
                strBuilder.Append(subQuery);
            }

            commandPhase.Command = strBuilder.ToString();

            return commandPhase;
        }

        /// <summary>
        /// Id-only variant of the custom-field delete. With Guid.Empty, as AppendSingleCommand
        /// passes it, no WHERE clause is written and the statement removes every row of the
        /// entity's custom table.
        /// </summary>
        public IDbCommandPhase GetDeleteCustomizeCommand(Type entityType, Guid id)
        {
            if (entityType == null)
            {
                return null;
            }

            if (DALEngine.CurrentContext.CustomizedClasses.IsNullOrEmpty())
            {
                return null;
            }

            var customClass = DALEngine.CurrentContext.CustomizedClasses.FirstOrDefault(c => c != null && c.ClassName == entityType.FullName);
            if (customClass == null || customClass.CustomProperties.IsNullOrEmpty())
            {
                return null;
            }

            SqlCommandPhase commandPhase = new SqlCommandPhase();
            StringBuilder strBuilder = GetStringBuilder();
            strBuilder.Append("DELETE FROM ");
            string customizeTable = SqlBuilder.GetCustomizeTable(entityType);
            strBuilder.Append(customizeTable);          
            if (id != Guid.Empty)
            {
                List<Condition> priConditions = new List<Condition>();
                priConditions.Add(Condition.Eq("Parent_Id", id));
                string whereString = SqlBuilder.GetWhereString(entityType, null, customizeTable, null, null, priConditions, commandPhase.Params, false);
                strBuilder.Append(" ");
                strBuilder.Append(whereString);
            }          

            commandPhase.Command = strBuilder.ToString();

            return commandPhase;
        }

        /// <summary>
        /// Dispatches to the insert or update builder according to IsInsert and returns null when
        /// that builder does. The localized-text statement is added as an after-command only when
        /// it has text. Any before-commands already on critParams are copied onto the phase so they
        /// run ahead of it.
        /// </summary>
        public IDbCommandPhase GetFullInsertOrUpdateCommand(CriteriaParams critParams)
        {
            if (critParams == null)
            {
                return null;
            }

            IDbCommandPhase processCommandPhase = null;
            if (critParams.IsInsert)
            {
                processCommandPhase = GetInsertCommand(critParams);
            }
            else
            {
                processCommandPhase = GetUpdateCommand(critParams);
            }

            if (processCommandPhase == null)
            {
                return null;
            }

            //Localized language if has            
            SqlCommandPhase localizedCommand = SqlBuilder.GetLocalizedCommandString(critParams);
            if (localizedCommand != null && !string.IsNullOrEmpty(localizedCommand.Command))
            {                
                processCommandPhase.AfterCommands.Add(localizedCommand);
            }

            if (!critParams.BeforeCommands.IsNULLOrEmpty())
            {
                foreach (IDbCommandPhase dbCommand in critParams.BeforeCommands)
                {
                    processCommandPhase.BeforeCommands.Add(dbCommand);
                }
            }

            return processCommandPhase;
        }

        /// <summary>
        /// Picks UPDATE or INSERT for the custom row; an empty parent id yields null. Because
        /// &amp;&amp; binds tighter than ||, an update is chosen when customId is set, or when
        /// CustomCache holds this parent id under the same entity type name. Example: an entity
        /// inserted earlier in this context has id X cached as "Order", so saving Order X again
        /// updates.
        /// </summary>
        public IDbCommandPhase GetInsertOrUpdateCustomizeCommand(Type entityType, Guid parentId, Guid customId, IDictionary<string, object> custom)
        {
            if (parentId == Guid.Empty)
            {
                return null;
            }

            if (customId != Guid.Empty || DALEngine.CurrentContext.CustomCache.Keys.Contains(parentId)
                && DALEngine.CurrentContext.CustomCache[parentId] == entityType.Name)
            {
                return GetUpdateCustomizeCommand(entityType, parentId, custom);
            }
            else
            {
                return GetInsertCustomizeCommand(entityType
                                        , parentId, custom);
            }
        }       

        /// <summary>
        /// Writes the text that draws a number before the INSERT: it declares a BIGINT variable,
        /// executes the NumberIncrement procedure with named arguments whose values are all
        /// parameters, and receives the result through an OUTPUT argument. The trailing SELECT of
        /// the variable makes the batch return the drawn number as a result set. The lock table
        /// name comes from LockTableType in unqualified form.
        /// </summary>
        private void AppendIncrementCommand(StringBuilder str 
                                            , string tableName
                                            , IAutoIncrement autoIncrement
                                            , object currentValue
                                            , IDictionary<string, object> paramList)
        {
            string lockTableName = SqlBuilder.GetTableName(autoIncrement.LockTableType, false);

            str.Append("DECLARE ").Append("@INCREMENTED_NUMBER").Append(" BIGINT ");

            str.Append("EXEC ").Append("NumberIncrement").Append(" ");
            str.Append("@TableName").Append(" = ");
            CriteriaUtility.AddParam(str, paramList, tableName);
            str.Append(", ");
            str.Append("@IncrementField").Append(" = ");
            CriteriaUtility.AddParam(str, paramList, autoIncrement.IncrementField);
            str.Append(", ");
            str.Append("@IncrementStep").Append(" = ");
            CriteriaUtility.AddParam(str, paramList, autoIncrement.IncrementStep);
            str.Append(", ");
            str.Append("@LockTableName").Append(" = ");
            CriteriaUtility.AddParam(str, paramList, lockTableName);
            str.Append(", ");
            str.Append("@LockKeyField").Append(" = ");
            CriteriaUtility.AddParam(str, paramList, autoIncrement.LockKeyField);
            str.Append(", ");
            str.Append("@LockKeyData").Append(" = ");
            CriteriaUtility.AddParam(str, paramList, autoIncrement.LockKeyData);
            str.Append(", ");
            str.Append("@LockDataField").Append(" = ");
            CriteriaUtility.AddParam(str, paramList, autoIncrement.LockDataField);
            str.Append(", ");
            str.Append("@CurrentValue").Append(" = ");

            CriteriaUtility.AddParam(str, paramList, currentValue);
            str.Append(", ");
            str.Append("@Increment").Append(" = ").Append("@INCREMENTED_NUMBER").Append(" OUTPUT ");

            str.Append("SELECT ").Append("@INCREMENTED_NUMBER").Append(" ");            
        }

        /// <summary>
        /// For a reference property, an entity value is stored as its Id rather than the object.
        /// The value is then converted to the system type derived from the property meta before it
        /// becomes a parameter.
        /// </summary>
        private void AddCustomizeParam(SqlCommandPhase commandPhase, StringBuilder strParams, PropertyMeta propertyMeta, object customValue)
        {
            object currentValue = null;
            if (propertyMeta.ReferenceType != null && customValue is IHasId)
            {
                currentValue = ((IHasId)customValue).Id;
            }
            else
            {
                currentValue = customValue;
            }

            var systemType = CriteriaUtility.GetSystemType(propertyMeta);
            CriteriaUtility.AddParam(strParams, commandPhase.Params, CriteriaUtility.GetExecuteParamValue(systemType, currentValue));
        }

        /// <summary>
        /// Writes "alias.[Property] = ", the left-hand side of one SET assignment; the caller
        /// appends the value.
        /// </summary>
        private void AppendLeftEqExpression(StringBuilder str, string tableAlias, string property)
        {
            str.Append(tableAlias);
            str.Append(".");
            str.AppendSquare(property);
            str.Append(" = ");
        }

        /// <summary>
        /// Entry point for a plain select: no owner alias, parameters taken from the concrete
        /// Criteria, which the cast requires, and not a non-query statement.
        /// </summary>
        public IDbCommandPhase GetSelectCommand(ICriteria criteria)
        {
            return GetSelectCommand(null, criteria, ((Criteria)criteria).Params, false);
        }

        public IDbCommandPhase GetSelectCommand(string ownerAlias
            , ICriteria criteria
            , IDictionary<string, object> paramList, bool isNonQueryStatement = false) 
        {
            IList<ProjectionAlias> aliases = null;
            return GetSelectCommand(ownerAlias, criteria, paramList, isNonQueryStatement, ref aliases);
        }

        /// <summary>
        /// Builds the full SELECT. A criteria with bulk copy criteria is handed to the insert
        /// builder instead. Otherwise the subquery is built first so its aliases are known, then
        /// the select list, FROM, WHERE, GROUP BY, HAVING and ORDER BY are added. Union branches
        /// follow. Paging wraps the result last. aliases is replaced with a new list and filled
        /// with the aliases the projections generate.
        /// </summary>
        public IDbCommandPhase GetSelectCommand(string ownerAlias
           , ICriteria criteria
           , IDictionary<string, object> paramList
           , bool isNonQueryStatement
           , ref IList<ProjectionAlias> aliases)
        {
            if (criteria.BulkCopyCriteria != null)
            {
                // The bulk copy route goes through the factory's generator with endWithSelect
                // true, so the statement runs the insert in a transaction and then returns the
                // target table's rows.
                return DbCommandFactory.Instance.GetInsertCommand(criteria.EntityType, criteria.BulkCopyCriteria
                                        , ownerAlias, paramList, true, ref aliases);
            }

            aliases = new List<ProjectionAlias>();

            int firstResult = criteria.FirstResult;
            int maxResult =  criteria.MaxResult;
            bool paging = false;
            // Paging is on only when rows are skipped. Example: FirstResult 20 with MaxResult 10
            // pages. FirstResult 20 with MaxResult 0 throws. FirstResult 0 never pages, and the
            // row limit is then left to AppendSelectTop.
            if (firstResult > 0)
            {
                if (maxResult <= 0)
                {
                    throw new Exception("The max result is invalid. It should be greater than or equals 1");
                }

                paging = true;
            }

            //Get current class metadata
            Type entityType = criteria.EntityType;
            string currentAlias = criteria.Alias;
            var defaultConditions = criteria.DefaultConditions;
            var projections = criteria.ProjectionsList;
            var conditions = criteria.Conditions;
            var havings = criteria.Havings;
            var orders = criteria.Orders;
            var subCriteria = criteria.SubCriteria;
            var association = criteria.Association;
            var paramDictionary = paramList;
            var isCustomization = criteria.IsCustomization;
            var isDetachedCriteria = criteria is DetachedCriteria;

            var hasUnion = criteria.UnionCriteria != null;
            SqlCommandPhase command = new SqlCommandPhase();

            command.TimeOutSeconds = criteria.TimeOutSeconds;
            command.Params = paramDictionary;            
            // A query for exactly one row with exactly one projection and no offset is flagged to
            // run as a scalar. The field to read is the projection's alias, or its property name
            // when the alias is blank.
            command.IsExecuteScalar = firstResult == 0 && maxResult == 1 && projections.Count == 1;
            if (command.IsExecuteScalar)
            {
                var projection = projections[0];
                command.ScalarField = !string.IsNullOrWhiteSpace(projection.Alias) ? projection.Alias : projection.PropertyName;
            }

            StringBuilder str = GetStringBuilder();
            bool hasAssociation = !association.IsNULLOrEmpty();
            // A detached criteria used as an inner query without an alias gets one from
            // GetSubCriteriaAlias.
            if (isDetachedCriteria && string.IsNullOrWhiteSpace(currentAlias))
            {
                currentAlias = SqlBuilder.GetSubCriteriaAlias(entityType);
            }
            var subQueryAlias = string.Empty;
            bool hasSubQuery = subCriteria != null;

            // Finds a row-number projection with no property name. Such a projection acts as the
            // paging key itself, so the generator must not add its own ROW_NUMBER column or ORDER
            // BY later.
            var rowNumberProjection = projections != null && projections.Count > 0 ? projections.
                Where(p => p != null && p.Operator == Operator.RowNumber && string.IsNullOrWhiteSpace(p.PropertyName))
                .FirstOrDefault() : null;
            bool hasRowNumberProjection = rowNumberProjection != null;
            var strHasRowNumber = string.Empty;

            #region sub query
           
            IList<ProjectionAlias> localizedLanguage = null;
                                   
            bool subCriteriaHasPaging = false;
            // The inner query is generated with the current alias as its owner and the same
            // parameter dictionary, so parameter names stay unique across both levels. Its aliases
            // come back in localizedLanguage, and the outer select list uses them when the inner
            // query pages. ValidateSubQuery runs first and rejects an inner ORDER BY that has no
            // row-number projection.
            if (hasSubQuery)
            {
                subQueryAlias = SqlBuilder.GetAliasWithPrefix(subCriteria.Alias);
                subCriteriaHasPaging = subCriteria.FirstResult > 0;
                ValidateSubQuery(subCriteria);

                IDbCommandPhase subQueryPhase = GetSelectCommand(currentAlias, subCriteria, paramDictionary, isNonQueryStatement, ref localizedLanguage);
                if(subQueryPhase != null)
                {
                    strHasRowNumber = subQueryPhase.Command;
                }                   
            }
            else
            {
                subQueryAlias = SqlBuilder.GetAliasWithPrefix(currentAlias);
            }
            #endregion


            int aliasIndex = 0;
            var localizedAlias = string.Empty;
            StringBuilder groupByClause = null;           
            GroupByOption groupByOption = GroupByOption.Select;
            
            if (projections.IsNullOrEmpty())
            {
                
                str.Append("SELECT ");
                SqlBuilder.AppendSelectTop(str, firstResult, maxResult);

                if (hasAssociation)
                {
                    str.Append(subQueryAlias);
                    str.Append(".*");
                }
                else
                {
                    str.Append("*");
                }
            }
            else
            {
                str.Append("SELECT ");                
                // startLenght is the index of the space after "SELECT", taken before
                // AppendSelectTop writes anything. A DISTINCT operator is inserted there later, so
                // it lands before any TOP text. Example: "SELECT TOP 5 [a]" becomes "SELECT
                // DISTINCT TOP 5 [a]".
                int startLenght = str.Length - 1;
                SqlBuilder.AppendSelectTop(str, firstResult, maxResult);

                StringBuilder strColumns = new StringBuilder();

                groupByClause = new StringBuilder();
                string selectTopProperty = string.Empty;
                string operatorString = string.Empty;
                Projections currentProjection = null;
                var selectLocalizedLanguage = !localizedLanguage.IsNULLOrEmpty();
                var hasAllProjection = localizedLanguage != null && localizedLanguage.Any(s => s != null && s.IsAllProjection);

                bool hasAll = false;
                for (int i = 0, iLen = projections.Count; i < iLen; i++)
                {
                    currentProjection = projections[i];
                    if (currentProjection != null)
                    {
                        var currentAliasProjection = currentProjection.Alias;
                        var projectionString = string.Empty;
                        // When the inner query pages and returned aliases, outer columns are
                        // written from those aliases. The "_dal_sort_row" property is copied by
                        // name. If the inner query had an all-projection, the normal projection
                        // string is generated. Otherwise the inner alias recorded for the same
                        // property name is used, and the string stays empty when none is found.
                        if (subCriteriaHasPaging && selectLocalizedLanguage)
                        {
                            var currentProp = currentProjection.PropertyName;
                            if (currentProp == "_dal_sort_row")
                            {
                                projectionString = currentProp;
                            }
                            else if (hasAllProjection)
                            {
                                projectionString = SqlBuilder.GetProjectionString(entityType, ownerAlias, subQueryAlias, association, currentProjection, ref aliasIndex, aliases, paramDictionary, paging, hasRowNumberProjection, true, isNonQueryStatement);
                            }
                            else
                            {
                                ProjectionAlias existedLocalized = localizedLanguage.FirstOrDefault(p => p.ProjectionName == currentProp);
                                if (existedLocalized != null)
                                {
                                    projectionString = existedLocalized.Alias;
                                }
                            }
                        }
                        else
                        {
                            projectionString = SqlBuilder.GetProjectionString(entityType, ownerAlias, subQueryAlias, association, currentProjection, ref aliasIndex, aliases, paramDictionary, paging, hasRowNumberProjection, true, isNonQueryStatement);
                        }

                        // Each operator decides how its projection string enters strColumns. A
                        // comma goes before a column only when strColumns already has text.
                        // Operators not listed here add nothing to the select list.
                        switch (currentProjection.Operator)
                        {
                            case Operator.All:
                                hasAll = true;
                                if (strColumns.Length > 0)
                                {
                                    strColumns.Append(", ");
                                }

                                strColumns.Append(projectionString);

                                break;

                            case Operator.Select:
                            case Operator.Count:
                            case Operator.Max:
                            case Operator.Min:
                            case Operator.Sum:
                            case Operator.Round:
                            case Operator.CaseWhen:
                            case Operator.Cast:                                           
                            case Operator.Constant:
                            case Operator.DateAdd:
                            case Operator.DateDiff:
                            case Operator.RowCount:                            
                            case Operator.Concat:
                            case Operator.Left:
                            case Operator.Right:
                            case Operator.Function:                      
                            case Operator.Abs:
                            case Operator.SubQuery:                           
                            case Operator.LTrim:
                            case Operator.RTrim:
                            case Operator.DatePart:
                                if (strColumns.Length > 0)
                                {
                                    strColumns.Append(", ");
                                }

                                strColumns.Append(projectionString);
                                break;

                            // Distinct only records the keyword, which is inserted after SELECT
                            // once the loop ends. It adds a column only when it names a property,
                            // so Distinct without a property applies to the other projections.
                            case Operator.Distinct:
                                operatorString = SqlBuilder.GetOperatorString(currentProjection.Operator);
                                if (!string.IsNullOrEmpty(currentProjection.PropertyName))
                                {
                                    if (strColumns.Length > 0)
                                    {
                                        strColumns.Append(", ");
                                    }
                                    strColumns.Append(projectionString);
                                }
                                break;

                            // A SelectTop projection is kept apart and written right after the
                            // SELECT keyword, ahead of the ordinary column list.
                            case Operator.SelectTop:
                                selectTopProperty = projectionString;
                                break;

                            // Group-by projections write their select column and their GROUP BY
                            // entry together. The group-by option is taken from the projection
                            // processed last among them, and it decides whether WITH ROLLUP is
                            // added.
                            case Operator.GroupBy:

                                SqlBuilder.AppendGroupByProjection(strColumns,
                                    groupByClause, currentProjection, currentAliasProjection, projectionString
                                    , aliases, paging, hasRowNumberProjection, ref aliasIndex); 

                                groupByOption = SqlBuilder.GetGroupByOption(currentProjection); 

                                break;

                            // FromAlias reads a column of the inner query by its bare property
                            // name through the subquery alias. Without a subquery, or without a
                            // property name, it adds nothing.
                            case Operator.FromAlias:
                                if (hasSubQuery && currentProjection != null &&
                                    currentProjection.HasPropertyName())
                                {
                                    if (strColumns.Length > 0)
                                    {
                                        strColumns.Append(", ");
                                    }

                                    strColumns.Append(subQueryAlias);
                                    strColumns.Append(".");
                                    strColumns.AppendSquare(currentProjection.PropertyName);
                                }
                                break;

                            case Operator.RowNumber:
                                if (strColumns.Length > 0)
                                {
                                    strColumns.Append(", ");
                                }

                                strColumns.Append(SqlBuilder.GetRowNumberString(entityType, ownerAlias, subQueryAlias, association, 
                                      ref aliasIndex, aliases, paramDictionary, orders, false
                                      ,currentAliasProjection, currentProjection.PropertyName));
                                
                                // Only a row-number projection without a property name sets the
                                // flag, which matches the test used to find rowNumberProjection
                                // above. A named row number is just an extra column, and paging
                                // still generates its own.
                                if (string.IsNullOrWhiteSpace(currentProjection.PropertyName))
                                {
                                    hasRowNumberProjection = true;
                                }
                               
                                break;
                         
                            case Operator.Rank:
                                if (strColumns.Length > 0)
                                {
                                    strColumns.Append(", ");
                                }

                                strColumns.Append(SqlBuilder.GetRankString(entityType, ownerAlias, subQueryAlias, association,
                                    ref aliasIndex, aliases, paramDictionary, orders, false, currentAliasProjection,
                                    currentProjection.PropertyName, currentProjection.Values));

                                break;

                            case Operator.DenseRank:
                                if (strColumns.Length > 0)
                                {
                                    strColumns.Append(", ");
                                }

                                strColumns.Append(SqlBuilder.GetDenseRankString(entityType, ownerAlias, subQueryAlias, association,
                                    ref aliasIndex, aliases, paramDictionary, orders, false, currentAliasProjection,
                                    currentProjection.PropertyName, currentProjection.Values));

                                break;

                        }
                    }
                }

                // If no projection produced a column, for example only a SelectTop or Distinct
                // without a property, the select list falls back to "*".
                bool hasValue = strColumns.Length > 0;
                if (!string.IsNullOrEmpty(operatorString))
                {
                    str.Insert(startLenght, " " + operatorString);
                }

                if (selectTopProperty.Length > 0)
                {
                    str.Append(" ");
                    str.Append(selectTopProperty);
                }

                if (hasValue)
                {
                    str.Append(" ");
                    str.Append(strColumns.ToString());
                }
                else
                {
                    str.Append(" ");
                    str.Append("*");
                }

                // currentProjection here is the last entry of the list. localizedAlias becomes the
                // column list for the paging wrapper: "_dal_query.*" when an All projection
                // exists, which is also recorded as an alias, otherwise the aliases collected so
                // far.
                if (paging && currentProjection != null)
                {
                    if (hasAll)
                    {
                        string identifier = "_dal_query" + ".*";
                        aliases.Add(new ProjectionAlias(true, identifier, identifier));
                        localizedAlias = identifier;
                    }
                    else
                    {
                        localizedAlias = SqlBuilder.GetPropertiesAliases(aliases, ref aliasIndex);
                    }
                }                              
            }

            // A generated ROW_NUMBER column is needed when paging and no row-number projection
            // exists. With a union it cannot go into the first branch alone, so it is added later
            // over the whole union.
            bool needPaging = paging && !hasRowNumberProjection;
            if (needPaging && !hasUnion)
            {
                str.Append(", ");
                str.Append(SqlBuilder.GetRowNumberString(entityType, ownerAlias,subQueryAlias, 
                    association, 
                    ref aliasIndex, aliases, paramDictionary, orders, false, "", ""));                             
            }
            
           
            str.Append(" FROM ");
            // The FROM source is, in order of precedence: the inner query in parentheses under its
            // alias, a bulk copy table, the custom table under the "x" prefix for customization
            // criteria, or the entity's table. Lock hints are added only for the table sources.
            if (subCriteria != null)
            {
                str.Append("(");
                str.Append(strHasRowNumber);
                str.Append(")");
                str.Append(" as ");
                str.Append(subQueryAlias);
            }
            else
            {
                if (!string.IsNullOrEmpty(criteria.BulkCopyTable))
                {
                    str.Append(criteria.BulkCopyTable);
                }
                else if(isCustomization)
                {
                    str.Append("x");
                    str.Append(".");
                    str.Append(CustomizationTools.GetCustomizeTable(entityType));
                }
                else
                {                
                    str.Append(SqlBuilder.GetTableName(entityType, true));
                }
               
                str.Append(" ");
                str.Append(subQueryAlias);
                if (criteria.LockMode != null)
                {
                    str.Append(SqlBuilder.GetLockModeString(criteria.LockMode.Value));
                }
            }

            //Attach Where          
            SqlBuilder.AttachCondition(str, entityType, ownerAlias
                                        , subQueryAlias
                                        , association                                        
                                        , defaultConditions,
                                        conditions, localizedLanguage
                                       , paramDictionary, subCriteria, paging, isNonQueryStatement);

            //Attach group by clause if needed
            if (groupByClause != null && groupByClause.Length > 0)
            {
                str.Append(" GROUP BY ");
                str.Append(groupByClause.ToString());

                if ((groupByOption & GroupByOption.WithRollUp) == GroupByOption.WithRollUp)
                {
                    str.Append(" WITH ROLLUP ");
                }
            }

            //Attach Having
            if (havings != null && havings.Count > 0)
            {
                string havingConditions = SqlBuilder.GetConditionString(entityType, ownerAlias,
                                                    subQueryAlias,
                                                    null, null
                                                    , havings, localizedLanguage,
                                                    paramDictionary, true, subCriteria, false, false);
                if (!string.IsNullOrWhiteSpace(havingConditions))
                {
                    str.Append(" ");
                    str.Append(havingConditions);
                }
            }

            //Attach Order by
            string strOrders = string.Empty;
            // ORDER BY is written only for unpaged queries without a row-number projection;
            // otherwise ordering is carried by the ROW_NUMBER OVER clause. With a union, the ORDER
            // BY text is kept and appended after the union instead.
            if (!paging && !hasRowNumberProjection)
            {
                strOrders = SqlBuilder.GetOrderByString(entityType, ownerAlias,
                    subQueryAlias, association,
                    ref aliasIndex, aliases, paramDictionary,
                    orders, paging, hasRowNumberProjection, false);
                if (!hasUnion && !string.IsNullOrWhiteSpace(strOrders))
                {
                    if (str.Length > 0)
                    {
                        str.Append(" ");
                    }
                    str.Append(strOrders);
                }
            }           
            
            var sqlCommandText = str.ToString();
            // The union text is appended after the paging column is set, and ORDER BY follows the
            // union. It shares paramList, so parameter names stay unique across the branches.
            AppendUnionCriteria(criteria, paramList, ref sqlCommandText);                      
            if (hasUnion && !string.IsNullOrWhiteSpace(strOrders))
            {
                sqlCommandText = sqlCommandText + " " + strOrders;
            }

            if (hasUnion && needPaging)
            {
                // For a paged union, the union is wrapped as _dal_union_query and a ROW_NUMBER
                // over that wrapper is added to SELECT *, so numbering covers rows from every
                // branch.
                var strUnionRowNumber = SqlBuilder.GetRowNumberString(entityType, ownerAlias, "_dal_union_query",
                    association,
                    ref aliasIndex, aliases, paramDictionary, orders, true, "", "");

                sqlCommandText = "SELECT *, " + strUnionRowNumber + " FROM (" + sqlCommandText + ") AS " + "_dal_union_query";
            }

            // The paged text is wrapped by GetQueryStringInScope. With no row-number projection,
            // an empty alias is passed for the generated row number. With a row-number projection,
            // its alias is passed. Both flags come from the same test, so one of these two
            // branches is taken.
            if (paging)
            {
                if (!hasRowNumberProjection && rowNumberProjection == null)
                {
                    sqlCommandText = SqlBuilder.GetQueryStringInScope(firstResult, maxResult, localizedAlias, sqlCommandText, string.Empty);
                }
                else if (hasRowNumberProjection && rowNumberProjection != null)
                {
                    sqlCommandText = SqlBuilder.GetQueryStringInScope(firstResult, maxResult, localizedAlias, sqlCommandText, rowNumberProjection.Alias);
                }
            }

            command.Command = sqlCommandText;
            return command;
        }

        /// <summary>
        /// Generates the union branch with the same parameter dictionary and joins it with UNION or
        /// UNION ALL according to the writer criteria's operator. Any other operator leaves the
        /// text unchanged. The branch is built through the full select builder, so it can carry its
        /// own conditions and subqueries.
        /// </summary>
        private void AppendUnionCriteria(ICriteria criteria, IDictionary<string, object> paramList, ref string strQuery)
        {
            if (criteria.UnionCriteria == null)
            {
                return;
            }

            IDbCommandPhase selectCommand = this.GetSelectCommand(null, criteria.UnionCriteria, paramList);
            if(selectCommand == null)
            {
                return;
            }

            // The cast requires the criteria to implement IWriterCriteria whenever it has a union
            // criteria.
            switch (((IWriterCriteria)criteria).UnionOperator)
            {
                case Operator.Union:
                    strQuery = strQuery + " UNION " + selectCommand.Command;
                    break;
                case Operator.UnionAll:
                    strQuery = strQuery + " UNION ALL " + selectCommand.Command;
                    break;
            }
        }

        /// <summary>
        /// Turns an action queue into command sets for batched execution. A null or empty queue, or
        /// one that yields no phases, returns null. The ref parameter receives the parameter bundle
        /// used while generating, which GetListCommandPhase replaces with a new one.
        /// </summary>
        public IList<IDbBatchCommand> GetBatchCommands(HashSet<ActionQueue> actionQueues, ref CriteriaParams critParams)
        {
            if (actionQueues.IsNULLOrEmpty())
            {
                return null;
            }

            var lstCommandPhase = GetListCommandPhase(actionQueues, ref critParams);
            if (lstCommandPhase.IsNULLOrEmpty())
            {
                return null;
            }

            IList<IDbBatchCommand> listCommand = new List<IDbBatchCommand>();
            SqlCommand command = null;
            SqlClientSqlCommandSet batch = null;
            // command and batch are threaded through every call, so each new SqlCommand goes into
            // the open set until it holds ADO_BATCH_SIZE commands. Example: 1201 commands,
            // counting before and after commands, give sets of 500, 500 and 201.
            foreach (IDbCommandPhase item in lstCommandPhase)
            {
                AppendBatchCommand(critParams, listCommand, ref command, ref batch, item);
            }

            return listCommand;
        }

        /// <summary>
        /// Creates a fresh parameter bundle, replacing the caller's through ref, and one empty DAO
        /// dictionary. It then expands each queued action in the set's enumeration order into a
        /// flat list of phases.
        /// </summary>
        private IList<IDbCommandPhase> GetListCommandPhase(HashSet<ActionQueue> actionQueues, ref CriteriaParams critParams)
        {
            critParams = new CriteriaParams();
            IDictionary<Type, IWriterDAO> dicDAO = new Dictionary<Type, IWriterDAO>();
            IWriterDAO daoInstance = null;
            Type entityType = null;
            IList<IDbCommandPhase> lstCommandPhase = new List<IDbCommandPhase>();
            IDbCommandGenerator commandGenerator = DbCommandFactory.Instance;

            foreach (ActionQueue item in actionQueues)
            {
                AppendCommand(ref critParams, dicDAO, ref daoInstance, ref entityType, lstCommandPhase, item, commandGenerator);
            }

            return lstCommandPhase;
        }

        /// <summary>
        /// Same as GetBatchCommands, except each phase and each of its before and after phases
        /// becomes its own SqlCommand. Nothing is batched here, and command sets are not used.
        /// </summary>
        public IList<IDbCommand> GetCommands(HashSet<ActionQueue> actionQueues, ref CriteriaParams critParams)
        {
            if (actionQueues.IsNULLOrEmpty())
            {
                return null;
            }

            var lstCommandPhase = GetListCommandPhase(actionQueues, ref critParams);
            if (lstCommandPhase.IsNULLOrEmpty())
            {
                return null;
            }

            IList<IDbCommand> listCommand = new List<IDbCommand>();
            for (int i = 0; i < lstCommandPhase.Count; i++)
            {
                AppendCommand(listCommand, critParams, lstCommandPhase[i]);
            }

            return listCommand;
        }

        /// <summary>
        /// Expands one action depth first: all previous actions, each with its own previous and
        /// next actions, then the action itself, then its next actions. Example: action A with
        /// previous P and next N yields P, A, N. The parameter bundle and the DAO variable are
        /// shared by reference through the whole walk.
        /// </summary>
        private void AppendCommand(ref CriteriaParams critParams, IDictionary<Type, IWriterDAO> dicDAO, ref IWriterDAO daoInstance, ref Type entityType, IList<IDbCommandPhase> lstCommandPhase, ActionQueue item, IDbCommandGenerator commandGenerator)
        {
            if (!item.PreviousActions.IsNULLOrEmpty())
            {
                foreach (ActionQueue childItem in item.PreviousActions)
                {
                    AppendCommand(ref critParams, dicDAO, ref daoInstance, ref entityType, lstCommandPhase, childItem, commandGenerator);
                }
            }

            AppendSingleCommand(ref critParams, dicDAO, ref daoInstance, ref entityType, lstCommandPhase, item, commandGenerator);

            if (!item.NextActions.IsNULLOrEmpty())
            {
                foreach (ActionQueue childItem in item.NextActions)
                {
                    AppendCommand(ref critParams, dicDAO, ref daoInstance, ref entityType, lstCommandPhase, childItem, commandGenerator);
                }
            }
        }

        /// <summary>
        /// An action is turned into a phase from one of four sources, checked in order: an entity,
        /// handled by its DAO; a criteria, handled by the generator; a customize parameter, handled
        /// with Guid.Empty as the id; or a raw batch query used as its text. States with no case in
        /// these switches produce no phase and are skipped.
        /// </summary>
        private void AppendSingleCommand(ref CriteriaParams critParams, IDictionary<Type, IWriterDAO> dicDAO, ref IWriterDAO daoInstance, ref Type entityType, IList<IDbCommandPhase> lstCommandPhase, ActionQueue item, IDbCommandGenerator commandGenerator)
        {
            IDbCommandPhase commandPhase = null;
            if (item.Entity != null && item.Entity is BaseOM)
            {
                entityType = item.Entity.GetType();
                daoInstance = GetDAOInstance(dicDAO, entityType, item);                               

                // The shared bundle is reused for every entity action, so State is set and
                // RefreshCommandParams is called before each one. The conditions are then replaced
                // with this action's own conditions.
                critParams.State = item.State;
                critParams.RefreshCommandParams();

                critParams.Conditions = item.Conditions;
                switch (item.State)
                {
                    case ActionState.InheritedInsert:
                    case ActionState.Insert:
                    case ActionState.Update:
                    case ActionState.Upsert:
                        critParams.IgnoreProperties = item.IgnoreProperties;                        
                        critParams.AutoIncrementDal = daoInstance.AutoIncrementDal;
                        critParams.AutoIncrementDb = daoInstance.AutoIncrementDb;                        
                        commandPhase = daoInstance.GetInsertOrUpdateCommand(item.Entity, ref critParams, critParams.State, false);                        
                        break;

                    case ActionState.Delete:
                        commandPhase = daoInstance.GetDeleteCommand(item.Entity ,ref critParams, false);
                        break;

                    default:
                        break;
                }
            }
            else if (item.Criteria != null && item.Criteria.EntityType != null)
            {
                switch (item.State)
                {
                    case ActionState.Insert:
                        commandPhase = commandGenerator.GetInsertCommand(item.Criteria);
                        break;
                    case ActionState.Update:
                        commandPhase = commandGenerator.GetUpdateCommand(item.Criteria);
                        break;
                    case ActionState.Delete:
                        commandPhase = commandGenerator.GetDeleteCommand(item.Criteria, critParams);

                        break;
                    default:
                        break;
                }
            }
            else if (item.CustomizeParam != null)
            {
                switch (item.State)
                {
                    case ActionState.Update:
                        commandPhase = commandGenerator.GetUpdateCustomizeCommand(item.CustomizeParam.EntityType
                                        , Guid.Empty
                                        , item.CustomizeParam.Custom);
                        break;

                    case ActionState.Delete:
                        commandPhase = commandGenerator.GetDeleteCustomizeCommand(item.CustomizeParam.EntityType, Guid.Empty);
                        break;
                    default:
                        break;
                }
            }
            else if (!string.IsNullOrEmpty(item.BatchQuery))
            {
                commandPhase = new SqlCommandPhase
                {
                    Command = item.BatchQuery
                };
            }

            if (commandPhase != null)
            {
                lstCommandPhase.Add(commandPhase);
            }
        }

        /// <summary>
        /// Places a phase's before-commands, then the phase, then its after-commands into the
        /// running command sets, recursing so nested phases keep that order.
        /// </summary>
        private void AppendBatchCommand(CriteriaParams critParams, IList<IDbBatchCommand> lstCommand, ref SqlCommand sqlCommand, ref SqlClientSqlCommandSet sqlBatch, IDbCommandPhase item)
        {
            if (!item.BeforeCommands.IsNULLOrEmpty())
            {
                for (int i = 0; i < item.BeforeCommands.Count; i++)
                {
                    AppendBatchCommand(critParams, lstCommand, ref sqlCommand, ref sqlBatch, item.BeforeCommands[i]);
                }
            }

            AppendSingleBatchCommand(critParams, lstCommand, ref sqlCommand, ref sqlBatch, item);

            if (!item.AfterCommands.IsNULLOrEmpty())
            {
                for (int i = 0; i < item.AfterCommands.Count; i++)
                {
                    AppendBatchCommand(critParams, lstCommand, ref sqlCommand, ref sqlBatch, item.AfterCommands[i]);
                }
            }
        }

        private void AppendSingleBatchCommand(CriteriaParams critParams, IList<IDbBatchCommand> lstCommand, ref SqlCommand sqlCommand, ref SqlClientSqlCommandSet sqlBatch, IDbCommandPhase item)
        {
            // Each phase gets its own SqlCommand with its text, command type and parameters. A new
            // command set is opened when none exists yet or when the current one holds
            // ADO_BATCH_SIZE commands.
            sqlCommand = new SqlCommand
            {
                CommandText = item.Command,
                CommandType = item.CommandType
            };

            CriteriaUtility.AddParams(sqlCommand, item.Params, false);
            if (sqlBatch == null || sqlBatch.CountOfCommands == ADO_BATCH_SIZE)
            {
                sqlBatch = new SqlClientSqlCommandSet();
                lstCommand.Add(sqlBatch);
            }

            sqlBatch.Append(sqlCommand);
        }

        /// <summary>
        /// Entities that derive from BaseResultsetItem get their DAO from the action's DAOType, and
        /// all other entities get it from their entity type. An entry already in dicDAO is returned
        /// as is.
        /// </summary>
        private IWriterDAO GetDAOInstance(IDictionary<Type, IWriterDAO> dicDAO, Type entityType, ActionQueue item)
        {
            IWriterDAO daoInstance;
            if (!dicDAO.ContainsKey(entityType))
            {
                if (entityType.IsSubclassOf(typeof(BaseResultsetItem)))
                {
                    daoInstance = (IWriterDAO)CriteriaUtility.GetDAOInstance(entityType, item.DAOType);
                }
                else
                {
                    daoInstance = (IWriterDAO)CriteriaUtility.GetDAOInstanceByEntityType(entityType);
                }
            }
            else
            {
                daoInstance = dicDAO[entityType];
            }

            return daoInstance;
        }

        /// <summary>
        /// A phase with null or empty text returns at once, so its before and after commands are
        /// not emitted either. Otherwise one SqlCommand is added per phase, with before-commands
        /// ahead of it and after-commands behind it.
        /// </summary>
        private void AppendCommand(IList<IDbCommand> listCommand, CriteriaParams critParams, IDbCommandPhase item)
        {
            if (item == null || string.IsNullOrEmpty(item.Command))
            {
                return;
            }

            if (!item.BeforeCommands.IsNULLOrEmpty())
            {
                for (int i = 0; i < item.BeforeCommands.Count; i++)
                {
                    AppendCommand(listCommand, critParams, item.BeforeCommands[i]);
                }
            }

            SqlCommand command = new SqlCommand();
            command.CommandText = item.Command;
            CriteriaUtility.AddParams(command, item.Params, false);

            listCommand.Add(command);

            if (!item.AfterCommands.IsNULLOrEmpty())
            {
                for (int i = 0; i < item.AfterCommands.Count; i++)
                {
                    AppendCommand(listCommand, critParams, item.AfterCommands[i]);
                }
            }
        }

        private void AppendCommand(IList<IDbCommand> listCommand, StringBuilder stringBuilder, IDbCommandPhase item, ref SqlCommand command)
        {
            if (item == null || string.IsNullOrEmpty(item.Command))
            {
                return;
            }

            if (!item.BeforeCommands.IsNULLOrEmpty())
            {
                for (int i = 0; i < item.BeforeCommands.Count; i++)
                {
                    AppendCommand(listCommand, stringBuilder, item.BeforeCommands[i], ref command);
                }
            }

            if (item.Command.Length + stringBuilder.Length > stringBuilder.MaxCapacity
                || command.Parameters.Count > LIMIT_PARAM_SAFE)
            {
                if (stringBuilder.Length > 0)
                {
                    command.CommandText = stringBuilder.ToString();
                    listCommand.Add(command);
                    stringBuilder.Clear();
                }
                command = new SqlCommand();
                stringBuilder.Append(item.Command);
                stringBuilder.AppendLine();
                CriteriaUtility.AddParams(command, item.Params, false);

                return;
            }

            stringBuilder.Append(item.Command);
            stringBuilder.AppendLine();

            CriteriaUtility.AddParams(command, item.Params, false);

            if (!item.AfterCommands.IsNULLOrEmpty())
            {
                for (int i = 0; i < item.AfterCommands.Count; i++)
                {
                    AppendCommand(listCommand, stringBuilder, item.AfterCommands[i], ref command);
                }
            }
        }

        /// <summary>
        /// Get String builder instance that has a maximum capacity of 40000 characters
        /// </summary>
        /// <returns>StringBuilder</returns>
        public StringBuilder GetStringBuilder()
        {
            // The builder grows from 16 characters up to a hard maximum; an Append past that
            // maximum throws ArgumentOutOfRangeException, so a statement built in one of these
            // builders cannot exceed 40000 characters.
            return new StringBuilder(16, 40000);
        }

        private void ValidateSubQuery(ICriteria subCriteria)
        {
            // SQL Server rejects ORDER BY inside a derived table unless something like TOP or
            // OFFSET comes with it. An inner query may therefore order rows only through a
            // row-number projection, and orders without one throw.
            if (!subCriteria.Orders.IsNULLOrEmpty())
            {
                bool hasRowNumber = subCriteria.ProjectionsList.Any(p => p != null && p.Operator == Operator.RowNumber);
                if (!hasRowNumber)
                {
                    throw new GenerateCommandException("Order by inside a inner query should used in ROW_NUMBER() function");
                }
            }
        }
        #endregion
    }
}
