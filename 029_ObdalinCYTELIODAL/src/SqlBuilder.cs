/*
 * Turns criteria objects (conditions, projections, joins, orderings) into SQL Server command text,
 * handing comparison values to CriteriaUtility.AddParam with a shared parameter dictionary so that
 * most values appear as placeholders. GetProjectionString builds select items, GetConditionString
 * and GetJoinString build the join and WHERE/HAVING parts, and GetOrderByString builds ordering.
 * These methods call each other for nested projections, sub-conditions and sub queries, and sub
 * queries come from DbCommandFactory. Paging wraps a finished query around a zero-based row-number
 * column. A list of ProjectionAlias entries and a ref column counter carry state between calls, so
 * generated column aliases stay unique and ORDER BY can reuse the SQL behind an alias. A separate
 * group writes INSERT, UPDATE and DELETE statements for LocData rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Generator of sql command strings
    /// </summary>
    internal class SqlBuilder
    {
        /// <summary>
        /// Schema for custom entity tables. GetCustomizeTable writes it without brackets, as x.[T],
        /// while GetTableName brackets it, as [x].[T], so the two helpers give different text for
        /// the same schema.
        /// </summary>
        private const string CustomSchema = "x";
        /// <summary>
        /// Schema prefix for types derived from BaseResultsetItem. With brackets on, a result-set
        /// type named T is written as [r].[T], and a mapped TableName replaces T when the type has
        /// one.
        /// </summary>
        private const string ResultSetSchema = "r";
        /// <summary>
        /// Middle part of the three-part name that GetTableName gives to IObdalinGlobal types. It
        /// sits between the connection's database name and the table name.
        /// </summary>
        private const string DboSchema = "dbo";
        /// <summary>
        /// Default name of the row-number or rank column. The row-number, rank and dense-rank
        /// builders fall back to it, and so does GetQueryStringInScope, so the outer paging filter
        /// and the inner column agree when no name is passed.
        /// </summary>
        internal const string ROW_NUMBER_COL_ALIAS = "_dal_sort_row";
        /// <summary>
        /// Alias of the derived table that GetQueryStringInScope wraps around the inner query. It
        /// qualifies the row-number column in that wrapper's WHERE and ORDER BY.
        /// </summary>
        internal const string ROW_NUMBER_QUERY_ALIAS = "_dal_query";

        #region Get Command String Methods, Used For Customization 

        /// <summary>
        /// Name of the customization storage table for an entity, taken from CustomizationTools.
        /// GetJoinString uses it in place of the joined type's table when the joined type is a
        /// custom field.
        /// </summary>
        internal static string GetCustomizeTable(Type entityType)
        {
            string databaseName = CustomizationTools.GetCustomizeTable(entityType);
            // The schema is left bare and only the table is bracketed, so a table T gives x.[T].
            return string.Format("{0}.[{1}]", CustomSchema, databaseName);
        }
        #endregion
        /// <summary>
        /// Resolves the SQL table reference for an entity type. Custom entities go to the custom
        /// schema, result-set items to the r schema, and types implementing IObdalinGlobal to a
        /// three-part name in the connection's database. All other types get the bare, optionally
        /// bracketed, table name. A mapped component TableName wins over the CLR type name.
        /// </summary>
        internal static string GetTableName(Type entityType, bool withBrackets = true)
        {
            string tableName = null;
            // Custom entities take their name from CustomClassHelper and return early, so a mapped
            // component TableName never applies to them.
            if (entityType.IsSubclassOf(typeof(BaseCustom)))
            {
                tableName = CustomClassHelper.GetTableWithoutSchema(entityType);
                // With brackets on, a custom table T gives [x].[T]; with them off it gives [x].T,
                // because the schema is always bracketed.
                if (withBrackets)
                {
                    tableName = string.Format("[{0}]", tableName);
                }
                return string.Format("[{0}].{1}", CustomSchema, tableName);
            }
            else
            {
                tableName = entityType.Name;
                // The component map is keyed by the type's full name. A type Shop.Order whose
                // mapping has TableName Orders becomes [Orders] instead of [Order].
                if (MappingContext.Components.ContainsKey(entityType.FullName))
                {
                    tableName = MappingContext.Components[entityType.FullName].TableName;
                }
                if (withBrackets)
                {
                    tableName = string.Format("[{0}]", tableName);
                }

                // The result-set test comes before the global-interface test, so a type that
                // matches both gets the r schema.
                if (entityType.IsSubclassOf(typeof(BaseResultsetItem)))
                {
                    return string.Format("[{0}].{1}", ResultSetSchema, tableName);
                }
                else if (entityType.GetInterface(typeof(IObdalinGlobal).Name) != null)
                {
                    // The database name is read from DALEngine.ConnectionOM on every call. The
                    // database and schema parts are always bracketed, while the table part follows
                    // withBrackets: a table Item gives [Db].[dbo].[Item].
                    return $"[{DALEngine.ConnectionOM.DatabaseName}].[{DboSchema}].{tableName}";
                }
                return tableName;
            }
        }
        #region append SQL command segment
        /// <summary>
        /// Appends the column alias after a projection already written into str and, when a list is
        /// given, records the alias. Inside a paged (in-scope) query the caller's alias is replaced
        /// by a generated one. Outside that scope the caller's alias is written in brackets, but
        /// only when hasColAlias is set. The ref counter is shared by every projection of the same
        /// SELECT.
        /// </summary>
        internal static void AppendProjectionsAlias(StringBuilder str, IList<ProjectionAlias> aliases, string projectionIdentifier, string projectionAlias, bool isQueryInScope, bool hasRowNumberProjection, bool hasColAlias, ref int startColumnIndex, bool allowAppendAlias)
        {
            // Keeps the caller's alias before any replacement, so the recorded entry can link a
            // generated column alias back to the name the criteria used.
            string oldAlias = projectionAlias;
            // Snapshot of the builder taken before ' as ...' is added. It is kept only for
            // in-scope or row-number queries, where GetOrderByString may repeat the expression
            // instead of naming the alias.
            string originalQuery = (isQueryInScope || hasRowNumberProjection) ? str.ToString() : string.Empty;
            if (isQueryInScope)
            {
                str.Append(" as ");
                // The index is post-incremented. With startColumnIndex at 2, this projection gets
                // GetColumnAlias(2) and the next one gets GetColumnAlias(3).
                projectionAlias = CriteriaUtility.GetColumnAlias(startColumnIndex++);
                str.Append(projectionAlias);
            }
            else if (hasColAlias)
            {
                str.Append(" as ");
                Extensions.AppendSquare(str, projectionAlias);
            }

            // An entry is recorded only when a list is supplied and an alias exists. A projection
            // with no alias outside a scope leaves no trace.
            if (aliases != null && !string.IsNullOrEmpty(projectionAlias))
            {
                aliases.Add(new ProjectionAlias(projectionIdentifier, projectionAlias, oldAlias, originalQuery));
            }
        }
        /// <summary>
        /// Writes 'TOP n ' only for a first page with a limit. firstResult 0 and maxResult 10 give
        /// 'TOP 10 '. A non-zero firstResult or a negative maxResult writes nothing.
        /// </summary>
        internal static void AppendSelectTop(StringBuilder str, int firstResult, int maxResult)
        {
            if (firstResult != 0 || maxResult < 0)
            {
                return;
            }

            str.Append(GetOperatorString(Operator.SelectTop));
            str.Append(" ");
            str.Append(maxResult);
            str.Append(" ");
        }

        /// <summary>
        /// Shorthand for the full overload with no projection aliases and no sub criteria.
        /// Condition names are therefore never rewritten to generated column aliases, and join
        /// owner aliases are looked up only in association.
        /// </summary>
        internal static void AttachCondition(StringBuilder str, Type entityType, string ownerAlias, string alias, IDictionary<string, JoinAlias> association, Condition[] defaultConditions, IList<Condition> lstCondition, IDictionary<string, object> paramList)
        {
            AttachCondition(str, entityType, ownerAlias, alias, association, defaultConditions, lstCondition, null, paramList, null);
        }

        /// <summary>
        /// Appends the joins and the WHERE part to str. A separating space is added only when there
        /// is text, so an entity with no joins and no conditions leaves str untouched.
        /// </summary>
        internal static void AttachCondition(StringBuilder str, Type entityType, string ownerAlias, string alias, IDictionary<string, JoinAlias> association, Condition[] defaultConditions, IList<Condition> lstCondition, IList<ProjectionAlias> subColAlias, IDictionary<string, object> paramList, ICriteria subCriteria, bool isQueryInScope = false, bool isNonQueryStatement = false)
        {
            string conditionStr = GetConditionString(entityType, ownerAlias, alias, association, defaultConditions, lstCondition, subColAlias, paramList, false, subCriteria, isQueryInScope, isNonQueryStatement);
            if (!string.IsNullOrWhiteSpace(conditionStr))
            {
                str.Append(" ");
                str.Append(conditionStr);
            }
        }

        /// <summary>
        /// Joins come first, then the WHERE or HAVING clause, with a single space between them when
        /// both exist. isHaving is passed through, so the same condition lists can render as a
        /// HAVING clause for grouped queries.
        /// </summary>
        internal static string GetConditionString(Type entityType, string ownerAlias, string alias, IDictionary<string, JoinAlias> association, Condition[] defaultConditions, IList<Condition> lstCondition, IList<ProjectionAlias> subColAlias, IDictionary<string, object> paramList, bool isHaving, ICriteria subCriteria, bool isQueryInScope = false, bool isNonQueryStatement = false)
        {
            string joinStr = GetJoinString(entityType, ownerAlias, alias, association, paramList, subCriteria);
            string whereStr = GetWhereString(entityType, ownerAlias, alias, association, defaultConditions, lstCondition, subColAlias, paramList, isHaving, isQueryInScope, isNonQueryStatement);
            StringBuilder str = new StringBuilder(joinStr);
            if (!string.IsNullOrWhiteSpace(whereStr))
            {
                if (str.Length > 0)
                {
                    str.Append(" ");
                }
                str.Append(whereStr);
            }
            return str.ToString();
        }

        /// <summary>
        /// Convenience overload without projection aliases or scope flags.
        /// </summary>
        internal static string GetWhereString(Type entityType, string ownerAlias, string alias, IDictionary<string, JoinAlias> association, Condition[] defaultConditions, IList<Condition> lstCondition, IDictionary<string, object> paramList, bool isHaving)
        {
            return GetWhereString(entityType, ownerAlias, alias, association, defaultConditions, lstCondition, null, paramList, isHaving);
        }

        /// <summary>
        /// Default conditions are always rendered with both scope flags off, and the caller's
        /// conditions with the caller's flags. The two are joined with AND: defaults giving 'a = p'
        /// and conditions giving 'b &gt; q' produce ' WHERE a = p AND b &gt; q', or ' HAVING a = p
        /// AND b &gt; q' when isHaving is set. When both are empty, an empty string comes back with
        /// no keyword.
        /// </summary>
        internal static string GetWhereString(Type entityType, string ownerAlias, string alias, IDictionary<string, JoinAlias> association, Condition[] defaultConditions, IList<Condition> lstCondition, IList<ProjectionAlias> subColAlias, IDictionary<string, object> paramList, bool isHaving, bool isQueryInScope = false, bool isNonQueryStatement = false)
        {
            string strDefaultCondition = GetListConditionString(entityType, ownerAlias, alias, association, defaultConditions, subColAlias, paramList, false, false);
            string strCondition = GetListConditionString(entityType, ownerAlias, alias, association, lstCondition, subColAlias, paramList, isQueryInScope, isNonQueryStatement);
            string str = string.Empty;
            if (!string.IsNullOrEmpty(strDefaultCondition))
            {
                str = strDefaultCondition;
            }
            if (!string.IsNullOrEmpty(strCondition))
            {
                str += (!string.IsNullOrEmpty(str) ? " AND " : string.Empty) + strCondition;
            }
            if (!string.IsNullOrEmpty(str))
            {
                return (isHaving ? " HAVING " : " WHERE ") + str;
            }
            return str;
        }

        /// <summary>
        /// Renders a list of conditions joined by AND, or returns an empty string for a null or
        /// empty list. When projection aliases from a sub query are supplied, property names are
        /// first rewritten to the matching generated column names, so the conditions refer to
        /// columns the sub query exposes.
        /// </summary>
        internal static string GetListConditionString(Type entityType, string ownerAlias, string alias, IDictionary<string, JoinAlias> association, ICollection<Condition> conditions, IList<ProjectionAlias> subColAlias, IDictionary<string, object> paramList, bool isQueryInScope = false, bool isNonQueryStatement = false)
        {
            if (conditions.IsNullOrEmpty())
            {
                return string.Empty;
            }
            bool isSubColAliasExists = !subColAlias.IsNULLOrEmpty();

            var conditionString = new StringBuilder();
            string subConditionStr = string.Empty;
            // Per original property name, this caches the alias it was rewritten to, or null when
            // no projection matched. Each name is then searched in subColAlias only once.
            var tempConditionAlias = new Dictionary<string, string>();
            int conditionIndex = 0;
            foreach (Condition condition in conditions)
            {
                if (isSubColAliasExists)
                {
                    // A later condition on the same name reuses the cached alias. A cached null
                    // leaves the name as it is.
                    if (tempConditionAlias.ContainsKey(condition.PropertyName))
                    {
                        string tempAlias = tempConditionAlias[condition.PropertyName];
                        if (!string.IsNullOrEmpty(tempAlias))
                        {
                            condition.PropertyName = tempAlias;
                        }
                    }
                    else
                    {
                        // Only projections whose OriginalAlias is empty can match. The Condition
                        // object itself is changed here, so its PropertyName stays rewritten after
                        // this call returns.
                        ProjectionAlias projection = subColAlias.FirstOrDefault(c => c.ProjectionName == condition.PropertyName && string.IsNullOrEmpty(c.OriginalAlias));
                        if (projection != null)
                        {
                            tempConditionAlias.Add(condition.PropertyName, projection.Alias);
                            condition.PropertyName = projection.Alias;
                        }
                        else
                        {
                            tempConditionAlias.Add(condition.PropertyName, null);
                        }
                    }
                }
                subConditionStr = GetConditionString(entityType, ownerAlias, alias, association, condition, paramList, isQueryInScope, isNonQueryStatement);
                // Empty sub-conditions are skipped without a separator, and conditionIndex counts
                // only rendered pieces. Three conditions whose middle one renders empty give 'a
                // AND c'.
                if (!string.IsNullOrWhiteSpace(subConditionStr))
                {
                    if (conditionIndex > 0 && conditionIndex <= (conditions.Count - 1))
                    {
                        conditionString.Append(" AND ");
                    }
                    conditionString.Append(subConditionStr);
                    conditionIndex += 1;
                }
            }
            return conditionString.ToString();
        }

        /// <summary>
        /// Renders one Condition. When the condition names a property, that column and the operator
        /// are written first, and the switch only adds the right-hand side. Without a property,
        /// each case writes the projection, operator and value itself from Values. Nested
        /// conditions from And, Or, Not, CaseWhen and join conditions come back through this
        /// method, so the operator layout here defines every condition's text.
        /// </summary>
        internal static string GetConditionString(Type entityType, string ownerAlias, string criteriaAlias, IDictionary<string, JoinAlias> association, Condition condition, IDictionary<string, object> paramList, bool isQueryInScope = false, bool isNonQueryStatement = false)
        {
            if (condition == null)
            {
                return string.Empty;
            }

            StringBuilder str = new StringBuilder();
            // query alias
            string alias = criteriaAlias;
            string property = condition.PropertyName;
            bool hasProperty = !string.IsNullOrWhiteSpace(property);
            string otherProperty = condition.OtherPropertyName;
            Operator conditionOper = condition.Operator;
            object[] values = condition.Values;
            bool existValues = !values.IsNullOrEmpty(); ;
            // A dotted name changes the table alias. 'addr.City' becomes '_addr.[City]' through
            // GetAliasWithPrefix. Only the first two segments are read.
            if (property.Contains("."))
            {
                var aliasProperty = property.Split(new char[] { '.' });
                alias = GetAliasWithPrefix(aliasProperty[0]);
                property = aliasProperty[1];
            }
            if (!string.IsNullOrEmpty(property))
            {
                property = GetPropertyWithSquare(property);
            }

            // AppendProperty writes nothing for an empty property, so property-less conditions
            // start from an empty builder and the cases below build the whole expression.
            AppendProperty(str, alias, property);

            // With a property, the IsNumeric, IsNotNumeric, IsNull and IsNotNull forms are
            // complete once the operator is added, for example 't.[Code] IS NULL' or
            // 'ISNUMERIC(t.[Code]) = 1', so the method returns here. Other operators get ' op '
            // and go on to the value.
            if (hasProperty && !AppendPropertyWithOperator(str, conditionOper))
            {
                return str.ToString();
            }

            CriteriaUtility.HasQuote(existValues ? values[0] : null);

            switch (conditionOper)
            {
                // Groups nested conditions. Each value is either a Condition or an
                // IList<Condition>, and all of them merge into one parenthesised group such as '(a
                // AND b)'. With no values nothing is added.
                case Operator.And:
                    if (existValues)
                    {
                        str.Append(GetAndOrOperator(entityType, ownerAlias, criteriaAlias, association, paramList, values, "AND"));
                    }
                    break;
                case Operator.Or:
                    if (existValues)
                    {
                        str.Append(GetAndOrOperator(entityType, ownerAlias, criteriaAlias, association, paramList, values, "OR"));
                    }
                    break;
                // Comparison against a parameter. When Values[0] is a projection it becomes the
                // left side, and a second value adds the operator and a parameter, for example
                // 'LEN(t.[Code]) > p'. Otherwise Values[0] becomes the parameter after the column
                // and operator already written.
                case Operator.Eq:
                case Operator.Ge:
                case Operator.Gt:
                case Operator.Le:
                case Operator.Lt:
                    if (existValues)
                    {
                        if (values[0] is Projections)
                        {
                            Projections prop = values[0] as Projections;
                            AppendProjectionString(str, entityType, ownerAlias, criteriaAlias, association, paramList, prop);
                            if (values.Length > 1)
                            {
                                AppendPropertyWithOperator(str, conditionOper);
                                CriteriaUtility.AddParam(str, paramList, values[1]);
                            }
                        }
                        else
                        {
                            CriteriaUtility.AddParam(str, paramList, values[0]);
                        }
                    }
                    break;
                // Column-to-column comparison. The right side comes from projections in Values or
                // from OtherPropertyName, as AppendRelationalCondition decides.
                case Operator.EqProperty:
                case Operator.GeProperty:
                case Operator.GtProperty:
                case Operator.LeProperty:
                case Operator.LtProperty:
                    AppendRelationalCondition(entityType, ownerAlias, criteriaAlias, alias, association, paramList, str, otherProperty, conditionOper, values, existValues, isNonQueryStatement);
                    break;
                // EXISTS is written first, and AppendRelationalCondition then supplies the
                // operand, either from a projection in Values[0] or from OtherPropertyName.
                case Operator.Exists:
                    str.Append(GetOperatorString(conditionOper));
                    AppendRelationalCondition(entityType, ownerAlias, alias, criteriaAlias, association, paramList, str, otherProperty, conditionOper, values, existValues, isNonQueryStatement);
                    break;
                // The property form already returned above, so this case only handles a projection
                // in Values[0], which gets the suffix, for example 'MAX(t.[Qty]) IS NULL'. Any
                // other value writes nothing.
                case Operator.IsNotNull:
                case Operator.IsNull:
                    if (existValues)
                    {
                        if (values[0] is Projections)
                        {
                            Projections prop = values[0] as Projections;
                            if (prop != null)
                            {
                                AppendProjectionString(str, entityType, ownerAlias, criteriaAlias, association, paramList, prop);
                                str.Append(" ");
                                str.Append(GetOperatorString(conditionOper));
                            }
                        }
                    }
                    break;
                // With a projection the result is 'proj = ' followed by the empty value that
                // CriteriaUtility.AddValue writes. With a property and no values, the '=' is
                // already present, so only that value is added.
                case Operator.IsEmpty:
                    if (existValues)
                    {
                        if (values[0] is Projections)
                        {
                            Projections prop = values[0] as Projections;
                            if (prop != null)
                            {
                                AppendProjectionString(str, entityType, ownerAlias, criteriaAlias, association, paramList, prop);
                                str.Append(" ");
                                str.Append(GetOperatorString(conditionOper));
                                CriteriaUtility.AddValue(str, true, string.Empty);
                            }
                        }
                    }
                    else
                    {
                        CriteriaUtility.AddValue(str, true, string.Empty);
                    }
                    break;
                // With a property, Values[0] and Values[1] are the bounds: 't.[Age] BETWEEN p1 AND
                // p2'. Without a property, exactly three values are needed (projection, lower
                // bound, upper bound); any other count writes nothing.
                case Operator.Between:
                    if (hasProperty)
                    {
                        AppendBetweenValues(str, paramList, values[0], values[1]);
                    }
                    else if (existValues && values != null && values.Length == 3)
                    {
                        Projections prop = values[0] as Projections;
                        if (prop != null)
                        {
                            AppendProjectionString(str, entityType, ownerAlias, criteriaAlias, association, paramList, prop);
                            str.Append(" ");
                            str.Append(GetOperatorString(conditionOper));
                            str.Append(" ");
                            AppendBetweenValues(str, paramList, values[1], values[2]);
                        }
                    }
                    break;
                // IN has four forms: a sub query, a projection compared to a value list, a bare
                // projection, or a plain column compared to parameters.
                case Operator.In:
                    if (existValues)
                    {
                        if (values[0] is Projections)
                        {
                            Projections prop = values[0] as Projections;
                            if (prop != null)
                            {
                                // A projection with a DetachedCriteria becomes a parenthesised sub
                                // query. The current (possibly prefixed) alias is the owner alias,
                                // and the sub query shares paramList, so its parameters land in
                                // the same dictionary as the outer query's.
                                if (prop.DetachedCriteria != null)
                                {
                                    AppendSubQuery(alias, str, prop, paramList);
                                }
                                else if (values.Length > 1)
                                {
                                    str.Append("(");
                                    AppendProjectionString(str, entityType, ownerAlias, criteriaAlias, association, paramList, prop);
                                    str.Append(")");
                                    AppendPropertyWithOperator(str, conditionOper);
                                    AppendInOperator(str, paramList, values[1]);
                                }
                                else if (!string.IsNullOrEmpty(prop.PropertyName))
                                {
                                    str.Append("(");
                                    AppendProjectionString(str, entityType, ownerAlias, criteriaAlias, association, paramList, prop);
                                    str.Append(")");
                                }
                            }
                        }
                        else
                        {
                            // A single collection in Values[0] is used as the list itself;
                            // otherwise the whole Values array is the list. So Values holding one
                            // list of three ids and Values holding the three ids directly both
                            // give 't.[Id] IN (p, p, p)'.
                            object docValue = values[0] is ICollection ? values[0] : values;
                            AppendInOperator(str, paramList, docValue);
                        }
                    }
                    break;
                // Without a property, Values must hold a projection, the pattern text and a
                // MatchMode name. With a property, Values must hold the string and a MatchMode
                // value. The mode is parsed with Enum.Parse, which throws for an unknown name.
                // Value 'ab' with Start gives the parameter 'ab%'.
                case Operator.Like:
                    if (!hasProperty)
                    {
                        if (!(values[0] is Projections))
                        {
                            throw new InvalidOperationException("Invalid like operator : Misssing projection");
                        }
                        Projections prop = values[0] as Projections;
                        string value = Convert.ToString(values[1]);
                        MatchMode match = (MatchMode)Enum.Parse(typeof(MatchMode), Convert.ToString(values[2]));
                        AppendProjectionString(str, entityType, ownerAlias, criteriaAlias, association, paramList, prop);
                        str.Append(" ");
                        str.Append(GetOperatorString(conditionOper));
                        str.Append(" ");
                        AppendLikeOperator(str, paramList, value, match);
                    }
                    else
                    {
                        if (values.IsNullOrEmpty())
                        {
                            throw new InvalidOperationException("Invalid like operator : Missing value & MatchMode");
                        }
                        string value = Convert.ToString(values[0]);
                        MatchMode match = (MatchMode)Enum.Parse(typeof(MatchMode), Convert.ToString(values[1]));
                        if (!(values[0] is string) || !(values[1] is MatchMode))
                        {
                            throw new Exception($"Invalid like operator : value {Convert.ToString(values[0])}, matchMode {Convert.ToString(values[1])}");
                        }
                        AppendLikeOperator(str, paramList, value, match);
                    }
                    break;
                // Values[0] must be a Condition. It is rendered recursively and wrapped as 'NOT
                // (...)'; any other value writes nothing.
                case Operator.Not:
                    if (existValues)
                    {
                        Condition value = values[0] as Condition;
                        if (value != null)
                        {
                            string conditionStr = GetConditionString(entityType, ownerAlias, alias, association, value, paramList);
                            str.Append("NOT (");
                            str.Append(conditionStr);
                            str.Append(")");
                        }
                    }
                    break;
                // Takes the text written so far (the column plus the empty operator text, trimmed)
                // and rebuilds it. True in Values[0] gives 'GROUPING(t.[Region]) = 1', and false
                // gives '= 0'.
                case Operator.Grouping:
                    string projectionStr = str.ToString().TrimEnd();
                    str.Clear();
                    str.Append($"GROUPING({projectionStr}) = {(DbConverter.ToBool(values[0]) ? 1 : 0)}");
                    break;

            }
            return str.ToString();
        }

        /// <summary>
        /// Writes the right-hand side of a column comparison. With Values, Values[0] must be a
        /// projection: it is written, and a second value adds the operator with no surrounding
        /// spaces plus either another projection or a property name, as in 'SUM(...)&gt;=SUM(...)'.
        /// Without Values, only OtherPropertyName is appended, after the column and operator the
        /// caller already wrote.
        /// </summary>
        internal static void AppendRelationalCondition(Type entityType, string ownerAlias, string criteriaAlias, string alias, IDictionary<string, JoinAlias> association, IDictionary<string, object> paramList, StringBuilder str, string otherPropertyName, Operator conditionOper, object[] values, bool existValue, bool isNonQueryStatement = false)
        {
            if (existValue)
            {
                if (values[0] is Projections)
                {
                    Projections prop = values[0] as Projections;
                    AppendProjectionString(str, entityType, ownerAlias, criteriaAlias, association, paramList, prop);
                    if (values.Length > 1)
                    {
                        str.Append(GetOperatorString(conditionOper));
                        if (values[1] is Projections)
                        {
                            prop = values[1] as Projections;
                            AppendProjectionString(str, entityType, ownerAlias, criteriaAlias, association, paramList, prop);
                        }
                        else
                        {
                            AppendOtherProperty(str, ownerAlias, alias, Convert.ToString(values[1]), isNonQueryStatement);
                        }
                    }
                }
            }
            else if (!string.IsNullOrEmpty(otherPropertyName))
            {
                AppendOtherProperty(str, ownerAlias, alias, otherPropertyName, isNonQueryStatement);
            }
        }

        /// <summary>
        /// Two parameters joined by AND, the form BETWEEN expects: 'p1 AND p2'.
        /// </summary>
        internal static void AppendBetweenValues(StringBuilder str, IDictionary<string, object> paramList, object lowerValue, object higherValue)
        {
            CriteriaUtility.AddParam(str, paramList, lowerValue);
            str.Append(" AND ");
            CriteriaUtility.AddParam(str, paramList, higherValue);
        }

        /// <summary>
        /// A dotted name goes through GetPropertyWithAliasPrefix, so 'o.Total' becomes
        /// '_o.[Total]', or the owner alias for 'this' in non-query statements. A plain name is
        /// written as alias.name, exactly as given.
        /// </summary>
        internal static void AppendOtherProperty(StringBuilder str, string ownerAlias, string alias, string otherPropertyName, bool isNonQueryStatement = false)
        {
            // join alias
            if (otherPropertyName.Contains("."))
            {
                str.Append(GetPropertyWithAliasPrefix(ownerAlias, otherPropertyName, isNonQueryStatement));
            }
            else
            {
                AppendProperty(str, alias, otherPropertyName);
            }
        }

        /// <summary>
        /// Renders one projection into str. A DetachedCriteria projection becomes '(sub query)'
        /// built by DbCommandFactory with the shared paramList. Anything else goes through
        /// GetProjectionString with a fresh column counter of 0, no alias list and alias appending
        /// off, so an operand inside a condition never gets ' as ...'.
        /// </summary>
        internal static void AppendProjectionString(StringBuilder str, Type entityType, string ownerAlias, string alias, IDictionary<string, JoinAlias> association, IDictionary<string, object> paramList, Projections projections, bool isQueryInScope = false, bool hasRowNumberProjection = false)
        {
            if (projections == null)
            {
                return;
            }

            string projectionStr = string.Empty;
            if (projections.DetachedCriteria != null)
            {
                IDbCommandPhase phase = DbCommandFactory.Instance.GetSelectCommand(alias, projections.DetachedCriteria, paramList);
                if (phase != null)
                {
                    projectionStr = phase.Command;
                }
                if (!string.IsNullOrWhiteSpace(projectionStr))
                {
                    str.Append("(").Append(projectionStr).Append(")");
                }
            }
            else
            {
                int startColumnIndex = 0;
                projectionStr = GetProjectionString(entityType, ownerAlias, alias, association, projections, ref startColumnIndex, null, paramList, isQueryInScope, hasRowNumberProjection, false);
                if (!string.IsNullOrWhiteSpace(projectionStr))
                {
                    str.Append(projectionStr);
                }
            }
        }
        /// <summary>
        /// Adds the operator after the column in str and reports whether a value must follow.
        /// IsNumeric inserts at position 0, so str must hold only the column: 't.[Code]' becomes
        /// 'ISNUMERIC(t.[Code]) &lt;&gt; 1' for IsNotNumeric. Null checks add ' IS NULL' or ' IS
        /// NOT NULL'. Every other operator adds ' op ' and returns true.
        /// </summary>
        internal static bool AppendPropertyWithOperator(StringBuilder str, Operator conditionOper)
        {
            switch (conditionOper)
            {
                case Operator.IsNumeric:
                case Operator.IsNotNumeric:
                    str.Insert(0, GetOperatorString(conditionOper) + "(");
                    if (conditionOper == Operator.IsNumeric)
                    {
                        str.Append(") = 1");
                    }
                    else
                    {
                        str.Append(") <> 1");
                    }
                    return false;
                case Operator.IsNull:
                case Operator.IsNotNull:
                    str.Append(" ");
                    str.Append(GetOperatorString(conditionOper));
                    return false;
                default:
                    str.Append(" ");
                    str.Append(GetOperatorString(conditionOper));
                    str.Append(" ");
                    return true;
            }
        }

        /// <summary>
        /// Writes '(' plus the SELECT that DbCommandFactory builds for the criteria, plus ')'. When
        /// no command phase comes back, the result is '()'. The shared paramList lets the sub
        /// query's parameters join the outer query's.
        /// </summary>
        internal static void AppendSubQuery(string ownerAlias, StringBuilder str, Projections projections, IDictionary<string, object> paramList)
        {
            str.Append("(");
            IDbCommandPhase phase = DbCommandFactory.Instance.GetSelectCommand(ownerAlias, projections.DetachedCriteria, paramList);
            if (phase != null)
            {
                str.Append(phase.Command);
            }
            str.Append(")");
        }

        /// <summary>
        /// Builds 'ORDER BY a ASC, b DESC' from the OrderBy list, or an empty string for a null or
        /// empty list. Each entry picks its expression in this order: the projection's alias when
        /// not in scope, the property name, the entry's own alias, then the projection rendered in
        /// parentheses. Null entries and entries with none of these are skipped.
        /// </summary>
        internal static string GetOrderByString(Type entityType, string ownerAlias, string alias, IDictionary<string, JoinAlias> association, ref int startColIndex, IList<ProjectionAlias> aliases, IDictionary<string, object> paramList, IList<OrderBy> orders, bool isQueryInScope, bool hasRowNumberProjection, bool hasUnion)
        {
            if (orders.IsNULLOrEmpty())
            {
                return string.Empty;
            }
            StringBuilder str = new StringBuilder();
            string order = string.Empty;
            string property = string.Empty;
            Projections prop = null;
            bool isNullOrEmptyPropertyName = false;
            bool isNullOrEmptyAlias = false;
            string columnAlias = string.Empty;
            foreach (OrderBy orderby in orders)
            {
                if (orderby != null)
                {
                    property = orderby.PropertyName;
                    // In UNION queries the property is swapped for the column alias recorded under
                    // that projection name, because a union's ORDER BY can only name result
                    // columns. With no match it becomes null, and the entry falls through to the
                    // alias or projection branches.
                    if (hasUnion)
                    {
                        property = aliases.Where(a => a.ProjectionName == property)
                                        .Select(a => a.Alias)
                                        .FirstOrDefault();
                    }
                    prop = orderby.Projections;
                    isNullOrEmptyPropertyName = string.IsNullOrWhiteSpace(property);
                    isNullOrEmptyAlias = string.IsNullOrWhiteSpace(orderby.Alias);
                    if (!isNullOrEmptyPropertyName || !isNullOrEmptyAlias || prop != null)
                    {
                        columnAlias = prop != null ? prop.Alias : string.Empty;
                        order = orderby.Ascending ? "ASC" : "DESC";
                        if (str.Length > 0)
                        {
                            str.Append(", ");
                        }
                        // Outside a scope, a projection's column alias can be sorted on directly.
                        // In scope, the underlying expression is used instead.
                        if (!isQueryInScope && !string.IsNullOrEmpty(columnAlias))
                        {
                            Extensions.AppendSquare(str, columnAlias);
                        }
                        else if (!isNullOrEmptyPropertyName)
                        {
                            // A name that already contains '[' is used as written. 'o.Total'
                            // becomes '_o.[Total]', and a plain 'Total' becomes alias.[Total].
                            if (property.Contains("["))
                            {
                                str.Append(property);
                            }
                            else if (property.Contains("."))
                            {
                                str.Append(GetPropertyWithAliasPrefix(ownerAlias, property));
                            }
                            else
                            {
                                str.Append(alias);
                                str.Append(".");
                                Extensions.AppendSquare(str, property);
                            }
                        }
                        else if (!isNullOrEmptyAlias)
                        {
                            // In scope, an ordering by alias looks up the recorded entry whose
                            // OriginalAlias equals that alias and repeats its captured SQL
                            // instead. Without a match or captured text, the alias is written in
                            // brackets.
                            if (isQueryInScope)
                            {
                                ProjectionAlias tempAlias = aliases.FirstOrDefault(c => c != null && c.OriginalAlias == orderby.Alias);
                                if (tempAlias != null && !string.IsNullOrWhiteSpace(tempAlias.SqlProjection))
                                {
                                    str.Append(tempAlias.SqlProjection);
                                }
                                else
                                {
                                    Extensions.AppendSquare(str, orderby.Alias);
                                }
                            }
                            else
                            {
                                Extensions.AppendSquare(str, orderby.Alias);
                            }
                        }
                        else
                        {
                            // A projection without an alias is rendered with alias appending off,
                            // so the ORDER BY holds '(expr)' with no ' as ...'. startColIndex and
                            // aliases are shared with the caller's select list.
                            string projectionStr = GetProjectionString(entityType, ownerAlias, alias, association, null, prop, ref startColIndex, aliases, paramList, isQueryInScope, hasRowNumberProjection, false);
                            if (!string.IsNullOrEmpty(projectionStr))
                            {
                                str.Append("(").Append(projectionStr).Append(")");
                            }
                        }
                        str.Append(" ");
                        str.Append(order);
                    }
                }
            }
            return "ORDER BY " + str.ToString();
        }

        internal static void AppendOrders(StringBuilder str, Type entityType, string ownerAlias, string alias, IDictionary<string, JoinAlias> association, ref int startColIndex, IList<ProjectionAlias> aliases, IDictionary<string, object> paramList, ICollection<OrderBy> orders, bool isQueryInScope, bool hasRowNumberProjection)
        {
            if (orders == null)
            {
                return;
            }

            int i = orders.Count;
        }

        /// <summary>
        /// Turns each association entry into join text, keyed by the join's alias. Each entry gives
        /// the join type, table, key alias and ON key.[LeftProperty] = owner.[RightProperty],
        /// followed by any extra conditions. A null association gives an empty string, and blank
        /// keys or null entries are skipped.
        /// </summary>
        internal static string GetJoinString(Type entityType, string ownerAlias, string alias, IDictionary<string, JoinAlias> association, IDictionary<string, object> paramList, ICriteria subCriteria)
        {
            if (association == null)
            {
                return string.Empty;
            }

            StringBuilder strBuilder = new StringBuilder();
            JoinAlias join = null;
            string ownerAsso;
            foreach (string key in association.Keys)
            {
                if (!string.IsNullOrWhiteSpace(key))
                {
                    join = association[key];
                    if (join != null)
                    {
                        ownerAsso = string.Empty;
                        if (strBuilder.Length != 0)
                        {
                            strBuilder.Append(" ");
                        }

                        // A NoLock entry becomes a comma-separated table (' , [Table] key') with
                        // no ON clause. The continue skips this entry's Condition and
                        // DefaultCondition.
                        if (join.JoinType == JoinType.NoLock)
                        {
                            strBuilder.Append(", ");
                            strBuilder.Append(GetTableName(join.Type));
                            strBuilder.Append(" ");
                            Extensions.AppendAlias(strBuilder, key);
                            continue;
                        }

                        strBuilder.Append(GetJoinString(join.JoinType));
                        strBuilder.Append(" ");
                        // Joins to custom-field types point at the customization table of the root
                        // entityType, not at join.Type's own table.
                        if (CriteriaUtility.IsCustomField(join.Type))
                        {
                            strBuilder.Append(GetCustomizeTable(entityType));
                        }
                        else
                        {
                            strBuilder.Append(GetTableName(join.Type));
                        }
                        strBuilder.Append(" ");
                        Extensions.AppendAlias(strBuilder, key);
                        strBuilder.Append(" ON ");
                        Extensions.AppendAlias(strBuilder, key);
                        strBuilder.Append(".");
                        Extensions.AppendSquare(strBuilder, join.LeftProperty);
                        strBuilder.Append(" = ");
                        // Right side of ON. An empty OwnerAlias, or 'this', means the criteria's
                        // own alias. A name found in this association, or in the sub criteria's
                        // association, is written as that join's alias. Any other name throws.
                        if (string.IsNullOrEmpty(join.OwnerAlias))
                        {
                            strBuilder.Append(alias);
                        }
                        else if (association.ContainsKey(join.OwnerAlias) || (subCriteria != null && subCriteria.Association != null && subCriteria.Association.ContainsKey(join.OwnerAlias)))
                        {
                            Extensions.AppendAlias(strBuilder, join.OwnerAlias);
                            ownerAsso = join.OwnerAlias;
                        }
                        else if (join.OwnerAlias.Equals("this"))
                        {
                            strBuilder.Append(alias);
                        }
                        else
                        {
                            throw new Exception($"Missing the alias {join.OwnerAlias}.");
                        }

                        strBuilder.Append(".");
                        Extensions.AppendSquare(strBuilder, join.RightProperty);
                        // Extra conditions are appended to the ON clause with ' AND ', so they
                        // restrict the join itself; for an outer join this keeps unmatched outer
                        // rows rather than filtering them out.
                        if (join.Condition != null)
                        {
                            AppendJoinCondition(entityType, ownerAlias, alias, ownerAsso, association, paramList, strBuilder, join.Condition);
                        }

                        if (join.DefaultCondition != null)
                        {
                            AppendJoinCondition(entityType, ownerAlias, alias, ownerAsso, association, paramList, strBuilder, join.DefaultCondition);
                        }
                    }
                }
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// Renders a join condition against the criteria alias and prefixes it with ' AND '.
        /// </summary>
        private static void AppendJoinCondition(Type entityType, string ownerAlias, string criteriaAlias, string joinAlias, IDictionary<string, JoinAlias> association, IDictionary<string, object> paramList, StringBuilder str, Condition condition)
        {
            string conditionStr = GetConditionString(entityType, ownerAlias, criteriaAlias, association, condition, paramList);
            str.Append(" AND ");
            str.Append(conditionStr);
        }

        /// <summary>
        /// Top-level form with no parent projection, so Distinct here takes the select-list path.
        /// </summary>
        internal static string GetProjectionString(Type entityType, string ownerAlias, string alias, IDictionary<string, JoinAlias> association, Projections projections, ref int startColumnIndex, IList<ProjectionAlias> aliases, IDictionary<string, object> paramList, bool isQueryInScope = false, bool hasRowNumberProjection = false, bool allowAppendAlias = true, bool isNonQueryStatement = false)
        {
            return GetProjectionString(entityType, ownerAlias, alias, association, null, projections, ref startColumnIndex, aliases, paramList, isQueryInScope, hasRowNumberProjection, allowAppendAlias, isNonQueryStatement);
        }

        /// <summary>
        /// Turns one Projections node into SQL by dispatching on its Operator and recursing into
        /// child projections held in Values. parentProjections is set only on recursive calls;
        /// Distinct uses it to write 'DISTINCT col' instead of a select list. startColumnIndex and
        /// aliases run through every call, so generated aliases stay unique across the whole select
        /// list. Operators without a case here, Avg among them, return an empty string.
        /// </summary>
        internal static string GetProjectionString(Type entityType, string ownerAlias, string alias, IDictionary<string, JoinAlias> association, Projections parentProjections, Projections projections, ref int startColumnIndex, IList<ProjectionAlias> aliases, IDictionary<string, object> paramList, bool isQueryInScope = false, bool hasRowNumberProjection = false, bool allowAppendAlias = true, bool isNonQueryStatement = false)
        {
            StringBuilder strProjection = new StringBuilder();
            string columnAlias = projections.Alias;
            bool hasAlias = !string.IsNullOrWhiteSpace(columnAlias);
            bool isExistingAssociation = !association.IsNULLOrEmpty();
            Operator operatorProp = projections.Operator;

            switch (operatorProp)
            {
                // Select writes the column through AppendProperties, which adds the column alias
                // when allowAppendAlias is on. All takes the same path but never adds an alias.
                case Operator.Select:
                    AppendProperties(strProjection, entityType, association, projections.PropertyName, alias, columnAlias, isQueryInScope, hasRowNumberProjection, ref startColumnIndex, aliases, allowAppendAlias);
                    break;
                case Operator.All:
                    AppendProperties(strProjection, entityType, association, projections.PropertyName, alias, columnAlias, isQueryInScope, hasRowNumberProjection, ref startColumnIndex, aliases, false);
                    break;
                case Operator.Distinct:
                    // Under an aggregate, a Distinct child yields 'DISTINCT t.[Code]', so a Count
                    // parent produces 'COUNT(DISTINCT t.[Code])'. A dotted name uses the join
                    // prefix.
                    if (parentProjections != null)
                    {
                        strProjection.Append(GetOperatorString(projections.Operator));
                        strProjection.Append(" ");
                        if (projections.HasPropertyName())
                        {
                            var property = projections.PropertyName;
                            if (!property.Contains("."))
                            {
                                strProjection.Append(alias);
                                strProjection.Append(".");
                                Extensions.AppendSquare(strProjection, property);
                            }
                            else
                            {
                                strProjection.Append(GetPropertyWithAliasPrefix(ownerAlias, property, isNonQueryStatement));
                            }
                        }
                    }
                    else
                    {
                        AppendProperties(strProjection, entityType, association, projections.PropertyName, alias, columnAlias, isQueryInScope, hasRowNumberProjection, ref startColumnIndex, aliases, allowAppendAlias);
                    }
                    break;
                case Operator.SelectTop:
                    strProjection.Append(GetOperatorString(projections.Operator));
                    strProjection.Append(" ");
                    // 'TOP n' takes n from Values[0], or 'TOP 1' when Values is null or empty.
                    strProjection.Append(GetIntValueAtIndex(projections.Values, 0, 1));
                    break;
                case Operator.RowCount:
                    // Select [Operator] From .......
                    strProjection.Append(GetOperatorString(projections.Operator));
                    strProjection.Append("(*)");
                    break;
                // A property gives 'COUNT(t.[Id])' when joins exist, 'COUNT([Id])' without joins,
                // and 'COUNT(_o.[Id])' for 'o.Id'. Without a property, a child projection in
                // Values[0] is rendered inside the parentheses.
                case Operator.Count:
                case Operator.Max:
                case Operator.Min:
                    {
                        strProjection.Append(GetOperatorString(projections.Operator));
                        strProjection.Append("(");
                        string property = string.Empty;
                        if (projections.HasPropertyName())
                        {
                            property = GetPropertyValueOrDefault(projections.PropertyName, 0, "*");
                            if (!string.IsNullOrWhiteSpace(property))
                            {
                                bool isContainPeriod = property.Contains(".");
                                if (isExistingAssociation && !isContainPeriod)
                                {
                                    strProjection.Append(alias);
                                    strProjection.Append(".");
                                }
                                if (isContainPeriod)
                                {
                                    strProjection.Append(GetPropertyWithAliasPrefix(ownerAlias, property, isNonQueryStatement));
                                }
                                else
                                {
                                    Extensions.AppendSquare(strProjection, property);
                                }
                                strProjection.Append(")");
                            }
                        }
                        else if (projections.Values != null && projections.Values.Length > 0
                            && (projections.Values[0] is Projections))
                        {
                            Projections projectionChild = projections.Values[0] as Projections;
                            if (projectionChild != null)
                            {
                                string projectionStr = GetProjectionString(entityType, ownerAlias, alias, association, projections, projectionChild,
                                    ref startColumnIndex, aliases, paramList, isQueryInScope, hasRowNumberProjection);
                                if (!string.IsNullOrEmpty(projectionStr))
                                {
                                    strProjection.Append(projectionStr);
                                    strProjection.Append(")");
                                }
                            }

                        }
                    }
                    break;

                // Same layout as Count. A dotted property is written through
                // Extensions.AppendAlias as a whole, and a child projection is wrapped twice,
                // giving 'SUM((child))'.
                case Operator.Sum:
                case Operator.Abs:
                    strProjection.Append(GetOperatorString(projections.Operator));
                    if (projections.HasPropertyName())
                    {
                        strProjection.Append("(");
                        var property = GetPropertyValueOrDefault(projections.PropertyName, 0, "*");
                        var isContainPeriod = property.Contains(".");
                        if (isExistingAssociation && !isContainPeriod)
                        {
                            strProjection.Append(alias);
                            strProjection.Append(".");
                        }
                        if (isContainPeriod)
                        {
                            Extensions.AppendAlias(strProjection, property);
                        }
                        else
                        {
                            Extensions.AppendSquare(strProjection, property);
                        }
                        strProjection.Append(")");
                    }
                    else if (projections.Values != null && projections.Values.Length > 0)
                    {
                        Projections projectionChild = projections.Values[0] as Projections;
                        if (projectionChild != null)
                        {
                            string projectionStr = GetProjectionString(entityType, ownerAlias, alias, association, projections, projectionChild,
                                ref startColumnIndex, aliases, paramList, isQueryInScope, hasRowNumberProjection, allowAppendAlias);
                            if (!string.IsNullOrEmpty(projectionStr))
                            {
                                strProjection.Append("(").Append(projectionStr).Append(")");
                            }
                        }
                    }
                    break;
                // Values must hold the condition, the THEN projection and the ELSE projection;
                // fewer than three throws. The result is '(CASE WHEN (cond) THEN (a) ELSE (b)
                // END)'. The branches are built with aliases off, so no ' as ...' lands inside the
                // CASE.
                case Operator.CaseWhen:
                    {
                        if (projections.Values == null || projections.Values.Length < 3)
                        {
                            throw new InvalidOperationException("Conditional operator invalid : missing condition or return projections");
                        }
                        Condition condition = projections.Values[0] as Condition;
                        Projections whenProj = projections.Values[1] as Projections;
                        Projections elseProj = projections.Values[2] as Projections;

                        strProjection.Append("(CASE ");
                        strProjection.Append("WHEN (");
                        strProjection.Append(GetConditionString(entityType, ownerAlias, alias, association, condition, paramList));
                        strProjection.Append(")");
                        strProjection.Append(" THEN (");
                        strProjection.Append(GetProjectionString(entityType, ownerAlias, alias, association, projections, whenProj, ref startColumnIndex, aliases, paramList, isQueryInScope, hasRowNumberProjection, false));
                        strProjection.Append(") ELSE (");
                        strProjection.Append(GetProjectionString(entityType, ownerAlias, alias, association, projections, elseProj, ref startColumnIndex, aliases, paramList, isQueryInScope, hasRowNumberProjection, false));
                        strProjection.Append(")");
                        strProjection.Append(" END)");
                    }
                    break;
                // Values[0] is the DataType name, parsed by DbConverter.ToEnum, and Values[1] is
                // the projection. Int32 over column Code gives 'cast(t.[Code] as int)'.
                case Operator.Cast:
                    {
                        if (projections.Values == null || projections.Values.Length < 2)
                        {
                            throw new InvalidOperationException("Cast operator invalid : missing DataType or projections");
                        }
                        DataType dataType = DbConverter.ToEnum<DataType>(Convert.ToString(projections.Values[0]));
                        Projections proj = projections.Values[1] as Projections;
                        string projectionStr = GetProjectionString(entityType, ownerAlias, alias, association, projections, proj, ref startColumnIndex, aliases, paramList, isQueryInScope, hasRowNumberProjection, false);
                        strProjection.Append(GetCastOperatorString(projectionStr, dataType));
                    }
                    break;
                // Values[0] is the value and Values[1] the DataType name. The literal is written
                // inline rather than as a parameter. Strings get an N prefix, so 'abc' becomes
                // N'abc', while a null value stays null.
                case Operator.Constant:
                    {
                        if (projections.Values == null || projections.Values.Length < 2)
                        {
                            throw new InvalidOperationException("Cast operator invalid : missing value or DataType");
                        }
                        DataType dataType = DbConverter.ToEnum<DataType>(Convert.ToString(projections.Values[1]));
                        string dataValue = GetDataTypeString(projections.Values[0], dataType);
                        if (dataType == DataType.String && (dataValue != "null"))
                        {
                            strProjection.Append(string.Format("N{0}", dataValue));
                        }
                        else
                        {
                            strProjection.Append(dataValue);
                        }
                    }
                    break;
                // FromAlias writes no expression. When an alias is set, only ' as ...' from the
                // step below is added.
                case Operator.FromAlias:
                    break;
                // Needs exactly three values. The datepart and number are written as text, and the
                // third value is a child projection: day, 7 over column Created gives
                // 'DATEADD(day, 7, t.[Created])'. Any other count writes nothing.
                case Operator.DateAdd:
                    if (projections.Values != null && projections.Values.Length == 3)
                    {
                        strProjection.Append(GetOperatorString(projections.Operator));
                        strProjection.Append("(");
                        strProjection.Append(projections.Values[0]);
                        strProjection.Append(", ");
                        strProjection.Append(projections.Values[1]);
                        strProjection.Append(", ");
                        string secondValue = GetProjectionString(entityType, ownerAlias, alias, association, projections, projections.Values[2] as Projections, ref startColumnIndex, aliases, paramList, isQueryInScope, hasRowNumberProjection, false);
                        strProjection.Append(secondValue);
                        strProjection.Append(")");
                    }
                    break;
                // Like DateAdd, except that Values[1] may be a projection or a literal written as
                // text; Values[2] must be a projection. For example 'DATEDIFF(day, t.[Start],
                // t.[End])'.
                case Operator.DateDiff:
                    if (projections.Values != null && projections.Values.Length == 3)
                    {
                        strProjection.Append(GetOperatorString(projections.Operator));
                        strProjection.Append("(");
                        strProjection.Append(projections.Values[0]);
                        strProjection.Append(", ");
                        if (projections.Values[1] is Projections)
                        {
                            var firstValue = GetProjectionString(entityType, ownerAlias, alias, association, projections, projections.Values[1] as Projections, ref startColumnIndex, aliases, paramList, isQueryInScope, hasRowNumberProjection, false);
                            strProjection.Append(firstValue);
                        }
                        else
                        {
                            strProjection.Append(projections.Values[1]);
                        }
                        strProjection.Append(", ");
                        var secondValue = GetProjectionString(entityType, ownerAlias, alias, association, projections, projections.Values[2] as Projections, ref startColumnIndex, aliases, paramList, isQueryInScope, hasRowNumberProjection, false);
                        strProjection.Append(secondValue);
                        strProjection.Append(")");
                    }
                    break;
                // Values[0] is the datepart. With one value, the projection's own property is the
                // argument; with two values, Values[1] is a child projection.
                case Operator.DatePart:
                    if (projections.Values != null)
                    {
                        strProjection.Append(GetOperatorString(projections.Operator));
                        strProjection.Append("(");
                        strProjection.Append(projections.Values[0]);
                        strProjection.Append(", ");
                        if (projections.Values.Length == 1)
                        {
                            AppendProperties(strProjection, entityType, association, projections.PropertyName, alias, columnAlias, isQueryInScope, hasRowNumberProjection, ref startColumnIndex, aliases, allowAppendAlias);
                        }
                        else if (projections.Values.Length == 2)
                        {
                            var secondValue = GetProjectionString(entityType, ownerAlias, alias, association, projections, projections.Values[1] as Projections, ref startColumnIndex, aliases, paramList, isQueryInScope, hasRowNumberProjection, false);
                            strProjection.Append(secondValue);
                        }
                        strProjection.Append(")");
                    }
                    break;
                case Operator.Now:
                    strProjection.Append(GetOperatorString(projections.Operator)).Append("()");
                    break;
                case Operator.Concat:
                    if (projections.Values == null || projections.Values.Length == 0)
                    {
                        throw new InvalidOperationException("Concat operator invalid : missing projections");
                    }
                    if (projections.Values[0] is Projections[])
                    {
                        Projections[] concatProjections = projections.Values[0] as Projections[];
                        if (concatProjections == null || concatProjections.Length < 2)
                        {
                            throw new InvalidOperationException("Concat operator invalid : should have more than one projections");
                        }
                        strProjection.Append("(");
                        for (int i = 0; i < concatProjections.Length; i++)
                        {
                            strProjection.Append(GetProjectionString(entityType, ownerAlias, alias, association, null, concatProjections[i], ref startColumnIndex, aliases, paramList, isQueryInScope, hasRowNumberProjection, false));
                            if (i != concatProjections.Length - 1)
                            {
                                strProjection.Append(" + ");
                            }
                        }
                        strProjection.Append(")");
                    }
                    break;
                // Wraps the projection's property, for example 'LOWER(t.[Name])' or
                // 'LEN(t.[Name])'.
                case Operator.LCase:
                case Operator.Len:
                    strProjection.Append(GetOperatorString(projections.Operator));
                    strProjection.Append("(");
                    AppendProperties(strProjection, entityType, association, projections.PropertyName, alias, columnAlias, isQueryInScope, hasRowNumberProjection, ref startColumnIndex, aliases, allowAppendAlias);
                    strProjection.Append(")");
                    break;
                case Operator.UCase:
                    // UPPER is written followed by the parenthesized column.
                    strProjection.Append(GetOperatorString(projections.Operator));
                    strProjection.Append("(");
                    AppendProperties(strProjection, entityType, association, projections.PropertyName, alias, columnAlias, isQueryInScope, hasRowNumberProjection, ref startColumnIndex, aliases, allowAppendAlias);
                    strProjection.Append(")");
                    break;
                // Values[0] is the character count, as in 'LEFT(t.[Code], 3)'. A null or missing
                // count writes nothing.
                case Operator.Left:
                case Operator.Right:
                    if (projections.Values != null && projections.Values.Length >= 1 && projections.Values[0] != null)
                    {
                        strProjection.Append(GetOperatorString(projections.Operator));
                        strProjection.Append("(");
                        AppendProperties(strProjection, entityType, association, projections.PropertyName, alias, columnAlias, isQueryInScope, hasRowNumberProjection, ref startColumnIndex, aliases, allowAppendAlias);
                        strProjection.Append(", ");
                        strProjection.Append(projections.Values[0]);
                        strProjection.Append(")");
                    }
                    break;
                case Operator.Mid:
                    // Values[0] is the start and Values[1] the length; with no length the rest of
                    // the text is taken, e.g. SUBSTRING(x.[Code], 2, 2147483647).
                    if (projections.Values != null && projections.Values.Length >= 1 && projections.Values[0] != null)
                    {
                        strProjection.Append(GetOperatorString(projections.Operator));
                        strProjection.Append("(");
                        AppendProperties(strProjection, entityType, association, projections.PropertyName, alias, columnAlias, isQueryInScope, hasRowNumberProjection, ref startColumnIndex, aliases, allowAppendAlias);
                        strProjection.Append(", ");
                        strProjection.Append(projections.Values[0]);
                        strProjection.Append(", ");
                        strProjection.Append(projections.Values.Length >= 2 ? projections.Values[1] : int.MaxValue);
                        strProjection.Append(")");
                    }
                    break;
                // Two forms. A property with one value uses that value as the decimal count,
                // giving 'ROUND(t.[Price], 2)'. Two values mean a child projection in Values[0],
                // wrapped in parentheses, and the second argument in Values[1]. A non-projection
                // Values[0] throws.
                case Operator.Round:
                    if (projections.Values != null)
                    {
                        if (projections.HasPropertyName() && projections.Values.Length == 1)
                        {
                            var projectionStr = GetFormatedProperty(entityType, association, projections.PropertyName, alias, columnAlias, isQueryInScope, hasRowNumberProjection, ref startColumnIndex, aliases, false);
                            AppendRoundProjectionString(strProjection, projectionStr, Convert.ToInt32(projections.Values[0]));
                        }
                        else if (projections.Values.Length == 2)
                        {
                            Projections proj = null;
                            if (!(projections.Values[0] is Projections))
                            {
                                throw new InvalidOperationException("Round operator error : Can't find the child projection");
                            }
                            proj = projections.Values[0] as Projections;
                            var projectionPart1 = GetProjectionString(entityType, ownerAlias, alias, association, proj, ref startColumnIndex, aliases, paramList, isQueryInScope, hasRowNumberProjection, false);
                            projectionPart1 = "(" + projectionPart1 + ")";
                            // When Values[1] is a DetachedCriteria, it is stored on this
                            // projection and rendered by AppendProjectionString as a parenthesised
                            // sub query for the second argument. The assignment changes the
                            // Projections object the caller passed in.
                            if (projections.Values[1] is ICriteria)
                            {
                                projections.DetachedCriteria = projections.Values[1] as DetachedCriteria;
                                if (projections.DetachedCriteria != null)
                                {
                                    strProjection.Append(GetOperatorString(Operator.Round));
                                    strProjection.Append("(");
                                    strProjection.Append(projectionPart1);
                                    strProjection.Append(", ");
                                    AppendProjectionString(strProjection, entityType, ownerAlias, alias, association, paramList, projections);
                                    strProjection.Append(")");
                                }
                                else
                                {
                                    AppendRoundProjectionString(strProjection, projectionPart1, Convert.ToInt32(projections.Values[1]));
                                }
                            }
                            else
                            {
                                AppendRoundProjectionString(strProjection, projectionPart1, Convert.ToInt32(projections.Values[1]));
                            }
                        }
                    }
                    break;
                // PropertyName is a composite format template, filled with the rendered
                // projections from Values[0]. Template 'ISNULL({0}, {1})' over two columns gives
                // '(ISNULL(t.[A], t.[B]))'. An empty template or missing Values throws, and an
                // empty or non-array Values[0] writes nothing.
                case Operator.Function:
                    if (string.IsNullOrEmpty(projections.PropertyName))
                    {
                        throw new InvalidOperationException("The function template can't be empty");
                    }
                    if (projections.Values == null || projections.Values.Length == 0)
                    {
                        throw new InvalidOperationException("The function template can't miss the parameters");
                    }
                    Projections[] arrayParams = projections.Values[0] as Projections[];
                    if (arrayParams != null && arrayParams.Length > 0)
                    {
                        string[] arrayStringParams = new string[arrayParams.Length];
                        for (int i = 0; i < arrayParams.Length; i++)
                        {
                            arrayStringParams[i] = GetProjectionString(entityType, ownerAlias, alias, association, arrayParams[i], ref startColumnIndex,
                                aliases, paramList, isQueryInScope, hasRowNumberProjection, false);
                        }
                        strProjection.Append("(").AppendFormat(projections.PropertyName, arrayStringParams).Append(")");
                    }
                    break;
                // One value means the property itself is grouped. With more values, Values[0] is
                // the child projection and Values[1] the option that GetGroupByOption reads. The
                // early return skips alias appending, since a GROUP BY item cannot carry an alias.
                // Empty Values writes nothing.
                case Operator.GroupBy:
                    if (!projections.Values.IsNULLOrEmpty())
                    {
                        string projectionStr = string.Empty;
                        if (projections.Values.Length == 1)
                        {
                            AppendProperties(strProjection, entityType, association, projections.PropertyName, alias, columnAlias, isQueryInScope, hasRowNumberProjection, ref startColumnIndex, aliases, false);
                        }
                        else
                        {
                            Projections childProjection = projections.Values[0] as Projections;
                            projectionStr = GetProjectionString(entityType, ownerAlias, alias, association, childProjection, ref startColumnIndex, aliases, paramList, isQueryInScope, hasRowNumberProjection, false);
                            strProjection.Append(projectionStr);
                        }
                        return strProjection.ToString();
                    }
                    break;
                // The DetachedCriteria is built into a SELECT with the current alias as owner
                // alias and the shared paramList, and is then wrapped in parentheses. When no
                // command comes back, nothing is written.
                case Operator.SubQuery:
                    {
                        string projectionStr = string.Empty;
                        IDbCommandPhase phase = DbCommandFactory.Instance.GetSelectCommand(alias, projections.DetachedCriteria, paramList, isNonQueryStatement);
                        if (phase != null)
                        {
                            projectionStr = phase.Command;
                        }
                        if (!string.IsNullOrEmpty(projectionStr))
                        {
                            strProjection.Append("(");
                            strProjection.Append(projectionStr);
                            strProjection.Append(")");
                        }
                    }
                    break;
                // Trims a child projection from Values[0] when one is present, otherwise the
                // projection's own property: 'LTRIM(t.[Name])'.
                case Operator.LTrim:
                case Operator.RTrim:
                    strProjection.Append(GetOperatorString(projections.Operator));
                    strProjection.Append("(");
                    if (projections.Values != null && projections.Values.Length > 0)
                    {
                        Projections projectionChild = projections.Values[0] as Projections;
                        if (projectionChild != null)
                        {
                            string projectionStr = GetProjectionString(entityType, ownerAlias, alias, association, projectionChild, ref startColumnIndex, aliases, paramList, isQueryInScope, hasRowNumberProjection, false);
                            strProjection.Append(projectionStr);
                        }
                    }
                    else
                    {
                        AppendProperties(strProjection, entityType, association, projections.PropertyName, alias, columnAlias, isQueryInScope, hasRowNumberProjection, ref startColumnIndex, aliases, allowAppendAlias);
                    }
                    strProjection.Append(")");
                    break;
                default:
                    return string.Empty;
            }

            // Select, Distinct and All add their alias inside AppendProperties. Only the other
            // operators get ' as alias' here, and only when the caller allows it and an alias is
            // set.
            bool isAppendAlias = allowAppendAlias && (projections.Operator != Operator.Select
                && projections.Operator != Operator.Distinct
                && projections.Operator != Operator.All);
            
            if (hasAlias && isAppendAlias)
            {
                AppendProjectionsAlias(strProjection, aliases, projections.PropertyName, columnAlias, isQueryInScope, hasRowNumberProjection, hasAlias, ref startColumnIndex, allowAppendAlias);

            }
            return strProjection.ToString();
        }

        /// <summary>
        /// Writes 'ROUND(expr, n)': decimals 2 over t.[Price] gives 'ROUND(t.[Price], 2)'.
        /// </summary>
        internal static void AppendRoundProjectionString(StringBuilder str, string projectionStr, int decimals)
        {
            str.Append(GetOperatorString(Operator.Round));
            str.Append("(");
            str.Append(projectionStr);
            str.Append(", ");
            str.Append(decimals);
            str.Append(")");
        }

        /// <summary>
        /// Writes 'cast(expr as type)' with the type from GetDBType: Decimal gives 'cast(expr as
        /// decimal(19, 5))'.
        /// </summary>
        internal static string GetCastOperatorString(string dataString, DataType dataType)
        {
            return "cast(" + dataString + " as " + GetDBType(dataType) + ")";
        }

        /// <summary>
        /// Appends the formatted column, with its alias when allowed, unless it comes back empty.
        /// </summary>
        internal static void AppendProperties(StringBuilder str, Type entityType, IDictionary<string, JoinAlias> association, string property, string tableAlias, string colAlias, bool isQueryInScope, bool hasRowNumberProjection, ref int startColumnIndex, IList<ProjectionAlias> aliases, bool allowAppendAlias)
        {
            string formatProperty = GetFormatedProperty(entityType, association, property, tableAlias, colAlias, isQueryInScope, hasRowNumberProjection, ref startColumnIndex, aliases, allowAppendAlias);
            if (!string.IsNullOrEmpty(formatProperty))
            {
                str.Append(formatProperty);
            }
        }
        /// <summary>
        /// Turns a property name into 'tableAlias.[Name]', or into the join-prefixed form for a
        /// dotted name, through AppendAlias. When allowed, it then adds ' as ...' through
        /// AppendProjectionsAlias. A null or empty property yields '*', so a Select without a
        /// property selects every column.
        /// </summary>
        internal static string GetFormatedProperty(Type entityType, IDictionary<string, JoinAlias> association, string property, string tableAlias, string colAlias, bool isQueryInScope, bool hasRowNumberProjection, ref int startColumnIndex, IList<ProjectionAlias> aliases, bool allowAppendAlias)
        {
            StringBuilder str = new StringBuilder();
            if (!string.IsNullOrEmpty(property))
            {
                var appendComma = ", ";
                string propertyFormatted = AppendAlias(entityType, association, tableAlias, property);
                var hasAlias = !string.IsNullOrWhiteSpace(colAlias);
                if (!string.IsNullOrWhiteSpace(propertyFormatted))
                {
                    str.Append(propertyFormatted);
                    if (allowAppendAlias)
                    {
                        AppendProjectionsAlias(str, aliases, property, colAlias, isQueryInScope, hasRowNumberProjection, hasAlias, ref startColumnIndex, false);
                    }
                    str.Append(appendComma);
                }
                // Strips the trailing ', ' added above. When nothing was formatted, the builder is
                // empty and nothing is removed.
                if (str.Length > 1)
                {
                    str.Remove(str.Length - 2, 2);
                }
            }
            else
            {
                str.Append("*");
            }
            return str.ToString();
        }
        /// <summary>
        /// A plain name becomes alias.[Name], or [Name] when alias is blank. A dotted name 'j.Col'
        /// is written as the join alias through Extensions.AppendAlias, then '.' and [Col]. When j
        /// is an association entry whose type is a custom field, Col is first mapped to its
        /// database column by CustomizationTools. Only two segments are read, and association must
        /// be non-null for dotted names.
        /// </summary>
        internal static string AppendAlias(Type entityType, IDictionary<string, JoinAlias> association, string alias, string property)
        {
            if (string.IsNullOrWhiteSpace(property))
            {
                return string.Empty;
            }
            StringBuilder str = new StringBuilder();
            if (!property.Contains("."))
            {
                if (!string.IsNullOrWhiteSpace(alias))
                {
                    str.Append(alias);
                    str.Append(".");
                }
                Extensions.AppendSquare(str, property);
            }
            else
            {
                var properties = property.Split(new char[] { '.' });
                if (properties != null)
                {
                    var aliasProperty = properties[0];
                    var col = properties[1];
                    if (association.ContainsKey(aliasProperty))
                    {
                        var propertiesMapped = association[aliasProperty];
                        if (propertiesMapped != null)
                        {
                            if (CriteriaUtility.IsCustomField(propertiesMapped.Type))
                            {
                                col = CustomizationTools.GetDbCustomColumnName(entityType, col);
                            }
                        }
                    }
                    Extensions.AppendAlias(str, aliasProperty);
                    str.Append(".");
                    Extensions.AppendSquare(str, col);
                }
            }
            return str.ToString();
        }

        /// <summary>
        /// Joins the Alias of each entry with ', ', so entries a and b give 'a, b'. A null or empty
        /// list gives an empty string.
        /// </summary>
        internal static string GetPropertiesAliases(IList<ProjectionAlias> lstAlias, ref int startColumnIndex)
        {
            if (lstAlias == null || lstAlias.Count == 0)
            {
                return string.Empty;
            }
            StringBuilder strBuilder = new StringBuilder();
            for (int i = 0; i < lstAlias.Count; i++)
            {
                strBuilder.Append(lstAlias[i].Alias);
                strBuilder.Append(", ");
            }
            if (strBuilder.Length > 2)
            {
                strBuilder.Remove(strBuilder.Length - 2, 2);
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// Returns the name, or defaultValue when the name is null or empty. Count, Max, Min, Sum
        /// and Abs pass '*' as the default.
        /// </summary>
        internal static string GetPropertyValueOrDefault(string propertyName, int index, string defaultValue)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return defaultValue;
            }
            return propertyName;
        }

        /// <summary>
        /// Reads values[index] as Int32 through DbConverter, or returns the default when the array
        /// is null, empty or too short. SelectTop uses index 0 and default 1.
        /// </summary>
        internal static int GetIntValueAtIndex(object[] values, int index, int defautValue)
        {
            if (values != null && values.Length > 0 && index < values.Length)
            {
                return DbConverter.ToInt32(values[index]);
            }
            return defautValue;
        }
        #endregion

        #region append LocalizedCommand

        /// <summary>
        /// Builds one batch of INSERT, UPDATE and DELETE statements for the localized rows of an
        /// entity, using the folder id and entity id from criteriaParams. It returns null when
        /// there are no params or no localized entries.
        /// </summary>
        internal static SqlCommandPhase GetLocalizedCommandString(CriteriaParams criteriaParams)
        {
            if (criteriaParams == null)
            {
                return null;
            }
            if (criteriaParams.LocalizedParams == null || criteriaParams.LocalizedParams.Count == 0)
            {
                return null;
            }
            // Every statement writes into the same sqlCommandPhase.Params, so the parameters of
            // all statements end up in one dictionary that matches the single batch text.
            var sqlCommandPhase = new SqlCommandPhase();
            Guid folder_Id = criteriaParams.Folder_Id;
            Guid parent_Guid = criteriaParams.Id;
            StringBuilder str = new StringBuilder();
            string commandStr = string.Empty;
            LocalizedParams lCommand = null;
            for (int i = 0; i < criteriaParams.LocalizedParams.Count; i++)
            {
                lCommand = criteriaParams.LocalizedParams[i];
                if (lCommand != null)
                {
                    switch (lCommand.Command)
                    {
                        case LocalizedParams.CommandType.Insert:
                            commandStr = GetLocalizedInsertString(folder_Id, parent_Guid, lCommand, sqlCommandPhase.Params);
                            break;
                        case LocalizedParams.CommandType.Update:
                            commandStr = GetLocalizedUpdateString(folder_Id, parent_Guid, lCommand, sqlCommandPhase.Params);
                            break;
                        case LocalizedParams.CommandType.Delete:
                            commandStr = GetLocalizedDeleteString(parent_Guid, lCommand.LanguageCode, sqlCommandPhase.Params);
                            break;
                    }
                    // Statements are separated by a newline, so the batch runs them in list order.
                    if (str.Length > 0)
                    {
                        str.Append(Environment.NewLine);
                    }
                    if (!string.IsNullOrEmpty(commandStr))
                    {
                        str.Append(commandStr);
                    }
                }
            }
            sqlCommandPhase.Command = str.ToString();
            return sqlCommandPhase;
        }

        /// <summary>
        /// Builds 'INSERT INTO [LocData] (folder, parent, language, col1, ...) VALUES (p, p, p, p,
        /// ...)'. The three fixed columns always come first. Each localized value adds one column
        /// and one parameter. A null params object gives an empty string.
        /// </summary>
        internal static string GetLocalizedInsertString(Guid folder_Id, Guid parent_Id, LocalizedParams localizedParams, IDictionary<string, object> paramsList)
        {
            if (localizedParams == null)
            {
                return string.Empty;
            }
            var isExistValue = localizedParams.Values != null && localizedParams.Values.Count > 0;
            StringBuilder str = new StringBuilder();
            str.Append("INSERT INTO ");
            Extensions.AppendSquare(str, typeof(LocData).Name);
            str.Append(" ");
            str.Append("(");
            AppendPropertyWithComma(str, string.Empty, LocData.Names.Folder_Id);
            AppendPropertyWithComma(str, string.Empty, LocData.Names.Parent_Guid);
            AppendPropertyWithComma(str, string.Empty, LocData.Names.Language_Code);
            // Columns follow the enumeration of Values.Keys and parameters follow Values.Values of
            // the same dictionary, so the two lists line up only while keys and values enumerate
            // in matching order.
            if (isExistValue)
            {
                foreach (string propertyKey in localizedParams.Values.Keys)
                {
                    AppendProperty(str, string.Empty, propertyKey);
                    str.Append(", ");
                }
                str.Remove(str.Length - 2, 2);
            }
            else
            {
                // With no localized values, the ', ' after the language column is removed here.
                str.Remove(str.Length - 2, 2);
            }
            str.Append(")");
            str.Append(" VALUES (");
            // The fixed parameters follow the same order as the column list: folder, parent,
            // language.
            CriteriaUtility.AddParam(str, paramsList, folder_Id);
            str.Append(", ");
            CriteriaUtility.AddParam(str, paramsList, parent_Id);
            str.Append(", ");
            CriteriaUtility.AddParam(str, paramsList, localizedParams.LanguageCode);
            if (isExistValue)
            {
                str.Append(", ");
            }
            if (isExistValue)
            {
                foreach (object value in localizedParams.Values.Values)
                {
                    CriteriaUtility.AddParam(str, paramsList, value);
                    str.Append(", ");
                }
                str.Remove(str.Length - 2, 2);
            }
            str.Append(")");
            return str.ToString();
        }

        /// <summary>
        /// Builds 'UPDATE LocData SET folder = p, col1 = p, ... WHERE parent = p AND language = p'.
        /// The table name here is not bracketed, unlike in the INSERT. With no values, only the
        /// folder column is set.
        /// </summary>
        internal static string GetLocalizedUpdateString(Guid folder_Id, Guid parent_Id, LocalizedParams localizedParams,
            IDictionary<string, object> paramsList)
        {
            if (localizedParams == null)
            {
                return string.Empty;
            }
            var isExistValue = localizedParams.Values != null && localizedParams.Values.Count > 0;
            StringBuilder str = new StringBuilder();
            // UPDATE
            str.Append("UPDATE ");
            str.Append(typeof(LocData).Name);
            str.Append(" SET ");
            // folder_Id
            AppendEqualsExpression(str, string.Empty, LocData.Names.Folder_Id, folder_Id, paramsList);
            if (isExistValue)
            {
                str.Append(", ");
                foreach (KeyValuePair<string, object> pair in localizedParams.Values)
                {
                    AppendEqualsExpression(str, pair.Key, pair.Value, paramsList);
                    str.Append(", ");
                }
                // remove ', '
                str.Remove(str.Length - 2, 2);
            }
            AppendLocalizedWhere(str, parent_Id, localizedParams.LanguageCode, paramsList);
            return str.ToString();
        }

        /// <summary>
        /// Builds 'DELETE FROM LocData WHERE parent = p'. The language filter is added only when a
        /// code is given, so an empty code removes the rows of every language for that parent.
        /// </summary>
        internal static string GetLocalizedDeleteString(Guid parent_Id, string languageCode, IDictionary<string, object> paramsList)
        {
            StringBuilder str = new StringBuilder();
            str.Append("DELETE FROM ");
            str.Append(typeof(LocData).Name);
            AppendLocalizedWhere(str, parent_Id, languageCode, paramsList);
            return str.ToString();
        }

        /// <summary>
        /// The parent id filter is always present. The language code narrows the filter only when
        /// it is non-empty.
        /// </summary>
        internal static void AppendLocalizedWhere(StringBuilder str, Guid parent_Id, string languageCode,
            IDictionary<string, object> paramsList)
        {
            str.Append(" WHERE ");
            AppendEqualsExpression(str, LocData.Names.Parent_Guid, parent_Id, paramsList);
            if (!string.IsNullOrEmpty(languageCode))
            {
                str.Append(" AND ");
                AppendEqualsExpression(str, LocData.Names.Language_Code, languageCode, paramsList);
            }
        }

        internal static void AppendEqualsExpression(StringBuilder str, string property, object value,
            IDictionary<string, object> paramsList)
        {
            AppendEqualsExpression(str, string.Empty, property, value, paramsList);
        }

        /// <summary>
        /// Writes 'alias.property = p' through AppendProperty, so the property name goes in as
        /// given and a blank alias is dropped.
        /// </summary>
        internal static void AppendEqualsExpression(StringBuilder str, string alias, string property, object value,
            IDictionary<string, object> paramsList)
        {
            AppendProperty(str, alias, property);
            str.Append(" = ");
            CriteriaUtility.AddParam(str, paramsList, value);
        }

        #endregion

        #region in srope
        /// <summary>
        /// Wraps a query that already has a zero-based row-number column and pages it. firstResult
        /// 20 with maxResult 10 gives 'SELECT TOP 10 * FROM (q) as _dal_query WHERE
        /// _dal_query._dal_sort_row &gt; 19 ORDER BY _dal_query._dal_sort_row', which returns rows
        /// 20 to 29. columnAliases replaces '*' when given.
        /// </summary>
        internal static string GetQueryStringInScope(int firstResult, int maxResult, string columnAliases, string queryString, string rowNumberProjection)
        {
            // An empty rowNumberProjection falls back to the same default name the row-number
            // builders use, so the filter finds the inner column.
            string originalRowNumberProjection = string.IsNullOrWhiteSpace(rowNumberProjection) ? ROW_NUMBER_COL_ALIAS : rowNumberProjection;
            StringBuilder rawQuery = new StringBuilder();
            rawQuery.Append("SELECT TOP ").Append(maxResult).Append(" ")
                    .Append(string.IsNullOrEmpty(columnAliases) ? "*" : columnAliases)
                    .Append(" FROM (")
                    .Append(queryString)
                    .Append(") as ")
                    .Append(ROW_NUMBER_QUERY_ALIAS)
                    .Append(" WHERE ")
                    .Append(ROW_NUMBER_QUERY_ALIAS)
                    .Append(".")
                 .Append(originalRowNumberProjection)
                 .Append(" > ")
                 .Append(firstResult - 1)
                 .Append(" ORDER BY ")
                 .Append(ROW_NUMBER_QUERY_ALIAS)
                    .Append(".")
                    .Append(originalRowNumberProjection).Append(" ");

            return rawQuery.ToString();
        }
        #endregion

        #region Over partition
        // or ranking
        internal static string GetRowNumberString(Type entityType, string ownerAlias, string alias, IDictionary<string, JoinAlias> association, ref int startColIndex
                                                , IList<ProjectionAlias> aliases, IDictionary<string, object> paramList, IList<OrderBy> orders, bool hasUnion
                                                , string rowNumberALias = "", string propertyPartition = "")
        {
            string queryOrderBy = string.Empty;
            if (orders != null && orders.Any())
            {
                // Orders are rendered with the scope flags set, so aliased orders repeat their
                // projection SQL. SQL Server does not allow a column alias from the same SELECT
                // inside OVER(...).
                queryOrderBy = GetOrderByString(entityType, ownerAlias, alias, association, ref startColIndex, aliases, paramList, orders, true, true, hasUnion);
            }
            else
            {
                // ROW_NUMBER requires an ORDER BY inside OVER. CURRENT_TIMESTAMP has the same
                // value on every row, so without orders the numbering follows no defined order.
                queryOrderBy = "ORDER BY CURRENT_TIMESTAMP";
            }
            rowNumberALias = string.IsNullOrEmpty(rowNumberALias) ? ROW_NUMBER_COL_ALIAS : rowNumberALias;
            if (aliases != null)
            {
                // The column is recorded under the RowNumber operator name, with the same text as
                // both alias and original alias, so it is listed with the other projection aliases
                // of the query.
                aliases.Add(new ProjectionAlias(Operator.RowNumber.ToString(), rowNumberALias, rowNumberALias, null));
            }
            if (string.IsNullOrWhiteSpace(propertyPartition))
            {
                // Subtracting 1 makes numbering start at 0, which matches the '> firstResult - 1'
                // filter in GetQueryStringInScope. The cast to bigint gives the column a fixed
                // type.
                return "(CAST(ROW_NUMBER() OVER(" + queryOrderBy + ") as bigint) - 1) AS " + rowNumberALias;
            }
            // propertyPartition must contain a dot. 'd.DeptId' becomes 'PARTITION BY _d.[DeptId]',
            // and a name without a dot fails in GetPropertyWithAliasPrefix.
            return "(CAST(ROW_NUMBER() OVER(PARTITION BY " + GetPropertyWithAliasPrefix(ownerAlias, propertyPartition) + " " + queryOrderBy + ") as bigint) - 1) AS " + rowNumberALias;
        }

        /// <summary>
        /// Same layout as GetRowNumberString but with RANK, so tied rows share a number and the
        /// next number skips. Descending sort keys 10, 10, 8 give 0, 0, 2 after the minus 1.
        /// </summary>
        internal static string GetRankString(Type entityType, string ownerAlias, string alias, IDictionary<string, JoinAlias> association, ref int startColIndex
                                                , IList<ProjectionAlias> aliases, IDictionary<string, object> paramList, IList<OrderBy> orders, bool hasUnion
                                                , string rowNumberALias = "", string propertyPartition = "", object[] values = null)
        {
            string queryOrderBy = string.Empty;
            // OrderBy items in values take precedence over orders. Items in values that are not
            // OrderBy are dropped.
            if (values != null && values.Any())
            {
                IList<OrderBy> tempValues = new List<OrderBy>();
                for (int i = 0; i < values.Length; i++)
                {
                    OrderBy order = values[i] as OrderBy;
                    if (order != null)
                    {
                        tempValues.Add(order);
                    }
                }
                queryOrderBy = GetOrderByString(entityType, ownerAlias, alias, association, ref startColIndex, aliases, paramList, tempValues, true, true, hasUnion);
            }
            else if (orders != null && orders.Any())
            {
                queryOrderBy = GetOrderByString(entityType, ownerAlias, alias, association, ref startColIndex, aliases, paramList, orders, true, true, hasUnion);
            }
            else
            {
                queryOrderBy = "ORDER BY CURRENT_TIMESTAMP";
            }
            rowNumberALias = string.IsNullOrEmpty(rowNumberALias) ? ROW_NUMBER_COL_ALIAS : rowNumberALias;
            if (aliases != null)
            {
                aliases.Add(new ProjectionAlias(Operator.RowNumber.ToString(), rowNumberALias, rowNumberALias, null));
            }
            if (string.IsNullOrWhiteSpace(propertyPartition))
            {
                return "(CAST(RANK() OVER(" + queryOrderBy + ") as bigint) - 1) AS " + rowNumberALias;
            }
            return "(CAST(RANK() OVER(PARTITION BY " + GetPropertyWithAliasPrefix(ownerAlias, propertyPartition) + " " + queryOrderBy + ") as bigint) - 1) AS " + rowNumberALias;
        }
        /// <summary>
        /// Same as GetRankString but with DENSE_RANK, which leaves no gaps after ties. Descending
        /// keys 10, 10, 8 give 0, 0, 1 after the minus 1.
        /// </summary>
        internal static string GetDenseRankString(Type entityType, string ownerAlias, string alias, IDictionary<string, JoinAlias> association, ref int startColIndex
                                                , IList<ProjectionAlias> aliases, IDictionary<string, object> paramList, IList<OrderBy> orders, bool hasUnion
                                                , string rowNumberALias = "", string propertyPartition = "", object[] values = null)
        {
            string queryOrderBy = string.Empty;
            if (values != null && values.Any())
            {
                IList<OrderBy> tempValues = new List<OrderBy>();
                for (int i = 0; i < values.Length; i++)
                {
                    OrderBy order = values[i] as OrderBy;
                    if (order != null)
                    {
                        tempValues.Add(order);
                    }
                }
                queryOrderBy = GetOrderByString(entityType, ownerAlias, alias, association, ref startColIndex, aliases, paramList, tempValues, true, true, hasUnion);
            }
            else if (orders != null && orders.Any())
            {
                queryOrderBy = GetOrderByString(entityType, ownerAlias, alias, association, ref startColIndex, aliases, paramList, orders, true, true, hasUnion);
            }
            else
            {
                queryOrderBy = "ORDER BY CURRENT_TIMESTAMP";
            }
            rowNumberALias = string.IsNullOrEmpty(rowNumberALias) ? ROW_NUMBER_COL_ALIAS : rowNumberALias;
            if (aliases != null)
            {
                aliases.Add(new ProjectionAlias(Operator.RowNumber.ToString(), rowNumberALias, rowNumberALias, null));
            }
            if (string.IsNullOrWhiteSpace(propertyPartition))
            {
                return "(CAST(DENSE_RANK() OVER(" + queryOrderBy + ") as bigint) - 1) AS " + rowNumberALias;
            }
            return "(CAST(DENSE_RANK() OVER(PARTITION BY " + GetPropertyWithAliasPrefix(ownerAlias, propertyPartition) + " " + queryOrderBy + ") as bigint) - 1) AS " + rowNumberALias;

        }

        #endregion

        #region Get SQL For base types

        /// <summary>
        /// Writes 'alias.property' with the property as given, so callers add brackets beforehand
        /// when they need them. The alias is skipped when blank, and nothing is written when
        /// property is empty.
        /// </summary>
        internal static void AppendProperty(StringBuilder str, string alias, string property)
        {
            bool isExistProperty = !string.IsNullOrEmpty(property);
            if (!string.IsNullOrWhiteSpace(alias) && isExistProperty)
            {
                str.Append(alias);
                str.Append(".");
            }
            if (isExistProperty)
            {
                str.Append(property);
            }
        }

        /// <summary>
        /// AppendProperty followed by ', '. Callers remove the final separator after the last item.
        /// </summary>
        internal static void AppendPropertyWithComma(StringBuilder str, string alias, string property)
        {
            AppendProperty(str, alias, property);
            str.Append(", ");
        }

        /// <summary>
        /// 'Name' gives '[Name]'.
        /// </summary>
        internal static string GetPropertyWithSquare(string property)
        {
            return string.Format("[{0}]", property);
        }
        /// <summary>
        /// Prefixes '_', so 'addr' gives '_addr'. This is the same prefix
        /// GetPropertyWithAliasPrefix puts on dotted names, so both ways of naming a join alias
        /// produce the same text.
        /// </summary>
        internal static string GetAliasWithPrefix(string alias)
        {
            return string.Format("{0}{1}", "_", alias);
        }

        /// <summary>
        /// Builds the table alias of a sub criteria from its entity type
        /// </summary>
        /// <returns></returns>
        public static string GetSubCriteriaAlias(Type type)
        {
            string ownerAlias = "";
            if (type != null && type.GetInterface(typeof(IObdalinGlobal).Name) != null)
            {
                ownerAlias = $"global_this";
            }
            else
            {
                ownerAlias = $"this";
            }

            // The type name is added after an underscore and '#' closes the alias. A non-global
            // type Order gives 'this_Order' before ToLowerFirstChar and the '#'. A null type keeps
            // 'this'.
            ownerAlias = type != null ? ownerAlias + "_" + type.Name : ownerAlias;

            return string.Format("{0}#", ownerAlias.ToLowerFirstChar());
        }

        /// <summary>
        /// Splits 'alias.Prop' and writes '_alias.[Prop]'. In non-query statements with an owner
        /// alias, 'this.Prop' is written against that owner alias without the underscore: owner 't'
        /// gives 't.[Prop]'. The name must contain a dot, and only two segments are read.
        /// </summary>
        internal static string GetPropertyWithAliasPrefix(string ownerAlias, string property, bool isNonQueryStatement = false)
        {
            var propertiesSplitted = property.Split(new char[] { '.' });
            var aliasName = propertiesSplitted[0];
            if (isNonQueryStatement && !string.IsNullOrWhiteSpace(ownerAlias) && (aliasName == "this"))
            {
                aliasName = ownerAlias;
                return aliasName + ".[" + propertiesSplitted[1] + "]";
            }
            return string.Format("_{0}.[{1}]", aliasName, propertiesSplitted[1]);
        }

        /// <summary>
        /// Maps join kinds to SQL keywords. Any other value falls back to INNER JOIN; GetJoinString
        /// handles NoLock before calling this.
        /// </summary>
        internal static string GetJoinString(JoinType joinType)
        {
            switch (joinType)
            {
                case JoinType.InnerJoin:
                    return "INNER JOIN";
                case JoinType.LeftOuterJoin:
                    return "LEFT OUTER JOIN";
                case JoinType.RightOuterJoin:
                    return "RIGHT OUTER JOIN";
                default:
                    return "INNER JOIN";
            }
        }

        /// <summary>
        /// SQL keyword or symbol for each operator. Select maps to an empty string, and operators
        /// without a case, And, Or and Grouping among them, also return empty. The Grouping
        /// condition trims away the blanks this leaves.
        /// </summary>
        internal static string GetOperatorString(Operator oper)
        {
            switch (oper)
            {
                case Operator.Eq:
                case Operator.EqProperty:
                case Operator.IsEmpty:
                    return "=";
                case Operator.Between:
                    return "BETWEEN";
                case Operator.Ge:
                case Operator.GeProperty:
                    return ">=";
                case Operator.Gt:
                case Operator.GtProperty:
                    return ">";
                case Operator.In:
                    return "IN";
                case Operator.IsNotNull:
                    return "IS NOT NULL";
                case Operator.IsNotEmpty:
                    return "<>";
                case Operator.IsNull:
                    return "IS NULL";
                case Operator.IsNumeric:
                case Operator.IsNotNumeric:
                    return "ISNUMERIC";
                case Operator.Le:
                case Operator.LeProperty:
                    return "<=";
                case Operator.Like:
                    return "LIKE";
                case Operator.Lt:
                case Operator.LtProperty:
                    return "<";
                case Operator.SelectTop:
                    return "TOP";
                case Operator.Select:
                    return "";
                case Operator.Distinct:
                    return "DISTINCT";
                case Operator.Avg:
                    return "AVG";
                case Operator.Count:
                case Operator.RowCount:
                    return "COUNT";
                case Operator.First:
                    return "FIRST";
                case Operator.Last:
                    return "LAST";
                case Operator.Max:
                    return "MAX";
                case Operator.Min:
                    return "MIN";
                case Operator.Sum:
                    return "SUM";
                case Operator.GroupBy:
                    return "GROUP BY";
                case Operator.Having:
                    return "HAVING";
                case Operator.UCase:
                    return "UPPER";
                case Operator.LCase:
                    return "LOWER";
                case Operator.Mid:
                    return "SUBSTRING";
                case Operator.Len:
                    return "LEN";
                case Operator.Round:
                    return "ROUND";
                case Operator.Now:
                    return "GETDATE";
                case Operator.Format:
                    return "FORMAT";
                case Operator.Exists:
                    return "EXISTS";
                case Operator.Concat:
                    return "CONCAT";
                case Operator.DateAdd:
                    return "DATEADD";
                case Operator.DateDiff:
                    return "DATEDIFF";
                case Operator.DatePart:
                    return "DATEPART";
                case Operator.Left:
                    return "LEFT";
                case Operator.Right:
                    return "RIGHT";
                case Operator.Abs:
                    return "ABS";
                case Operator.LTrim:
                    return "LTRIM";
                case Operator.RTrim:
                    return "RTRIM";


                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Renders every Condition, or every item of an IList&lt;Condition&gt;, found in values and
        /// joins them with operatorKey. Two conditions a and b with OR give '(a OR b)'. When
        /// nothing renders, the result is empty, with no parentheses.
        /// </summary>
        private static string GetAndOrOperator(Type entityType, string ownerAlias, string alias, IDictionary<string, JoinAlias> association, IDictionary<string, object> paramList, object[] values, string operatorKey)
        {
            StringBuilder str = new StringBuilder();
            Condition condition = null;
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] is Condition)
                {
                    condition = values[i] as Condition;
                    AppendOrAndOperator(str, entityType, association, condition, paramList, ownerAlias, alias, operatorKey);
                }
                else if (values[i] is IList<Condition>)
                {
                    IList<Condition> lstCondition = values[i] as IList<Condition>;
                    for (int j = 0; j < lstCondition.Count; j++)
                    {
                        AppendOrAndOperator(str, entityType, association, lstCondition[j], paramList, ownerAlias, alias, operatorKey);
                    }
                }
            }
            if (str.Length > 0)
            {
                str.Append(")");
            }
            return str.ToString();
        }

        /// <summary>
        /// The first non-empty piece opens '(' and later pieces get ' AND ' or ' OR ' in front;
        /// GetAndOrOperator adds the closing ')'. Empty pieces are dropped, so they leave no extra
        /// operator behind.
        /// </summary>
        private static void AppendOrAndOperator(StringBuilder conditionStr, Type entityType, IDictionary<string, JoinAlias> association, Condition condition, IDictionary<string, object> paramList, string ownerAlias, string alias, string operatorKey)
        {

            string subConditionStr = GetConditionString(entityType, ownerAlias, alias, association, condition, paramList);
            if (string.IsNullOrEmpty(subConditionStr))
            {
                return;
            }
            if (conditionStr.Length == 0)
            {
                conditionStr.Append("(");
            }
            else
            {
                conditionStr.Append(" ");
                conditionStr.Append(operatorKey);
                conditionStr.Append(" ");
            }
            conditionStr.Append(subConditionStr);
        }

        /// <summary>
        /// Writes '(p1, p2, ...)' from an ICollection or an object[]. Arrays are ICollection, so
        /// the first branch takes them as well. An empty list or any other value writes nothing.
        /// </summary>
        private static void AppendInOperator(StringBuilder str, IDictionary<string, object> paramList, object value)
        {
            ICollection colists = null;
            object[] arrays = null;
            if (value is ICollection)
            {
                colists = value as ICollection;
            }
            else if (value is object[])
            {
                arrays = (object[])value;
            }
            if (colists != null && colists.Count > 0)
            {
                str.Append("(");
                foreach (object paramValue in colists)
                {
                    CriteriaUtility.AddParam(str, paramList, paramValue);
                    str.Append(", ");
                }
                str.Remove(str.Length - 2, 2);
                str.Append(")");
            }

            if (arrays != null && arrays.Length > 0)
            {
                str.Append("(");
                for (int i = 0; i < arrays.Length; i++)
                {
                    CriteriaUtility.AddParam(str, paramList, arrays[i]);
                    str.Append(", ");
                }
                str.Remove(str.Length - 2, 2);
                str.Append(")");
            }
        }

        /// <summary>
        /// Adds SQL wildcards by mode: 'ab' gives '%ab%' for Anywhere, '%ab' for End and 'ab%' for
        /// Start. Any other mode leaves the value unchanged, and the pattern goes in as a
        /// parameter.
        /// </summary>
        private static void AppendLikeOperator(StringBuilder str, IDictionary<string, object> paramList, string value, MatchMode matchMode)
        {
            switch (matchMode)
            {
                case MatchMode.Anywhere:
                    value = "%" + value + "%";
                    break;
                case MatchMode.End:
                    value = "%" + value;
                    break;
                case MatchMode.Start:
                    value = value + "%";
                    break;
            }
            CriteriaUtility.AddParam(str, paramList, value);
        }

        /// <summary>
        /// SQL type names used by casts, for example Int64 to bigint and Guid to uniqueidentifier.
        /// A DataType without a case gives an empty string.
        /// </summary>
        internal static string GetDBType(DataType dataType)
        {
            var dbType = string.Empty;
            switch (dataType)
            {
                case DataType.String:
                    dbType = "nvarchar(255)";
                    break;
                case DataType.Int16:
                    dbType = "smallint";
                    break;
                case DataType.Int32:
                    dbType = "int";
                    break;
                case DataType.Int64:
                    dbType = "bigint";
                    break;
                case DataType.Decimal:
                    dbType = "decimal(19, 5)";
                    break;
                case DataType.Boolean:
                    dbType = "bit";
                    break;
                case DataType.Guid:
                    dbType = "uniqueidentifier";
                    break;
                case DataType.DateTime:
                    dbType = "datetime";
                    break;
            }
            return dbType;
        }
        /// <summary>
        /// Writes a value as an inline SQL literal for constant projections. A null value gives
        /// null, and every form except DateTime is wrapped in a cast from GetCastOperatorString.
        /// </summary>
        internal static string GetDataTypeString(object data, DataType dataType)
        {
            string result = string.Empty;
            if (data == null)
            {
                return "null";
            }
            if (dataType == DataType.Guid)
            {
                // An empty Guid counts as no value and is written as null.
                if (data != null && data.ToString() == Guid.Empty.ToString())
                {
                    return "null";
                }
            }

            switch (dataType)
            {
                case DataType.String:
                    result = Convert.ToString(data);
                    if (!string.IsNullOrEmpty(result))
                    {
                        // Single quotes are doubled before the value is wrapped, so it's becomes
                        // 'it''s'.
                        result = result.Replace("'", "''");
                    }
                    result = "'" + result + "'";
                    break;
                case DataType.Int32:
                case DataType.Decimal:
                case DataType.Int64:
                case DataType.Int16:
                    // Numbers are cast from their text: 5 as Int32 gives 'cast(5 as int)'.
                    result = GetCastOperatorString(DbConverter.ToString(data), dataType);
                    break;
                case DataType.Boolean:
                    // The text 'true', in any letter case, maps to 1 and all other text maps to 0,
                    // so True gives 'cast(1 as bit)'.
                    result = DbConverter.ToString(data).Equals("true", StringComparison.OrdinalIgnoreCase) ? "1" : "0";
                    result = GetCastOperatorString(result, dataType);
                    break;
                case DataType.Guid:
                    result = GetCastOperatorString("'" + Convert.ToString(data) + "'", dataType);
                    break;
                case DataType.DateTime:
                    // The value must be a DateTime. The 's' format gives the sortable
                    // yyyy-MM-ddTHH:mm:ss text inside CONVERT.
                    result = $"CONVERT(datetime, '{((DateTime)data).ToString("s")}')";
                    break;
            }
            return result;
        }

        internal static string GetLockModeString(LockMode lockMode)
        {
            // The LockMode member name is written as the table hint, between ' WITH(' and ')'.
            return " WITH(" + lockMode.ToString() + ")";
        }
        #endregion

        #region get white list specific
        /// <summary>
        /// Adds a group-by expression to the GROUP BY list and, when its option asks for it, to the
        /// select list with its alias. Each list gets a ', ' separator only when it already has
        /// content. A projection with null or empty Values adds nothing to either list.
        /// </summary>
        internal static void AppendGroupByProjection(StringBuilder strSelect, StringBuilder strGroupBy, Projections projection, string columnAlias, string projectionStr, IList<ProjectionAlias> aliases, bool isQueryInScope, bool hasRowNumberProjection, ref int startColumnIndex)
        {
            if (projection.Values != null && projection.Values.Length > 0)
            {
                GroupByOption groupByOption = GetGroupByOption(projection);
                if (strGroupBy.Length > 0)
                {
                    strGroupBy.Append(", ");
                }
                StringBuilder strAliasBuilder = null;
                // GroupByOption is tested as flags. With the Select flag the expression also
                // enters the select list; without it, the expression appears only in GROUP BY.
                if ((groupByOption & GroupByOption.Select) == GroupByOption.Select)
                {
                    if (strSelect.Length > 0)
                    {
                        strSelect.Append(", ");
                    }
                    strAliasBuilder = strSelect;
                }
                if (strAliasBuilder != null)
                {
                    strAliasBuilder.Append(projectionStr);
                    AppendProjectionsAlias(strAliasBuilder, aliases, projection.PropertyName, columnAlias, isQueryInScope, hasRowNumberProjection, !string.IsNullOrWhiteSpace(projection.Alias), ref startColumnIndex, true);
                }
                strGroupBy.Append(projectionStr);
            }
        }

        /// <summary>
        /// Reads the option from its name with Enum.Parse, which throws for an unknown name. Null
        /// or empty Values gives Select. A single value is the option itself, and with more values
        /// Values[1] is the option, because Values[0] then holds the child projection.
        /// </summary>
        internal static GroupByOption GetGroupByOption(Projections projection)
        {
            if (projection.Values == null || projection.Values.Length == 0)
            {
                return GroupByOption.Select;
            }
            else if (projection.Values.Length == 1)
            {
                return (GroupByOption)Enum.Parse(typeof(GroupByOption), projection.Values[0].ToString());
            }
            return (GroupByOption)Enum.Parse(typeof(GroupByOption), projection.Values[1].ToString());
        }
        #endregion
    }
}
