using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Helper methods for custom classes
    /// </summary>
    public class CustomClassHelper
    {
        /// <summary>
        /// Get the column attributes of the properties of entityType, the "Id" property excepted
        /// </summary>
        /// <param name="entityType">Type of the entity</param>
        /// <returns>Column attributes by property name</returns>
        public static Dictionary<string, ColumnAttribute> GetCustomColumnAttributes(Type entityType)
        {
            // Null input, and a type with no properties, both give null rather than an empty
            // dictionary.
            if (entityType == null) return null;

            PropertyInfo[] properties = entityType.GetProperties();
            if (properties.IsNULLOrEmpty()) return null;

            Dictionary<string, ColumnAttribute> columns = new Dictionary<string, ColumnAttribute>();
            ColumnAttribute column = null;
            foreach (PropertyInfo pi in properties)
            {
                column = ReflectionHelper.GetAttribute<ColumnAttribute>(pi);
                // Only properties carrying ColumnAttribute become columns.
                if (column == null) continue; // There's no property of BaseOM that is declared of ColumnAttribute

                // Id is skipped because the table script always declares it by itself.
                if (pi.Name == "Id") continue; // Explicit the "Id" property

                // Add throws on a duplicate name, for example when a property is hidden with
                // "new".
                columns.Add(pi.Name, column);
            }

            return columns;
        }

        #region Helpers
        /// <summary>
        /// Generate a script using schemaName when creating the table for entityType
        /// </summary>
        /// <param name="entityType"></param>
        /// <returns></returns>
        internal static string GenerateAddCustomTableScript(Type entityType, string tableName, string schemaName)
        {
            // Schema and table names are inserted without brackets, so they must already be valid
            // identifiers.
            StringBuilder tableScript = new StringBuilder(string.Format("CREATE TABLE {0}.{1} ", schemaName, tableName));
            // Id always comes first, before any property columns.
            tableScript.Append("([Id] ENTITY_ID, "); //Id is of custom type : uniqueidentifier and unique
            StringBuilder fkScript = new StringBuilder();

            PropertyInfo[] properties = entityType.GetProperties();

            if (!properties.IsNULLOrEmpty())
            {
                PropertyInfo pi = null;
                ColumnAttribute ca = null;
                for (int index = 0; index < properties.Length; index++)
                {
                    pi = properties[index];
                    if (pi == null) continue;

                    if (pi.Name == "Id")
                        continue; // Explicit the "Id" property

                    ca = ReflectionHelper.GetAttribute<ColumnAttribute>(pi);
                    // The braces that follow are a plain block, not the body of this if.
                    if (ca == null) continue;
                    {
                        tableScript.AppendLine();
                        // For example a non-null int Version gives the column "[Version] int NOT
                        // NULL".
                        tableScript.AppendFormat("[{0}] {1} {2}", pi.Name, ca.DbType, ca.AllowNull ? "NULL" : "NOT NULL");
                        if (ca.Unique) tableScript.Append(" UNIQUE ");
                        // Each column ends with a comma so the PK constraint can follow it
                        // directly.
                        tableScript.Append(",");

                        if (ca.IsForeignKey)
                        {
                            fkScript.AppendLine();
                            // The mapped table name is used when the referenced type is
                            // registered, and the bare type name otherwise.
                            string parentTableName = MappingContext.Components.ContainsKey(ca.FK_ReferenceTable.Name) ?
                                MappingContext.Components[ca.FK_ReferenceTable.Name].TableName : ca.FK_ReferenceTable.Name;

                            fkScript.AppendFormat("ALTER TABLE [{0}].[{1}] ADD CONSTRAINT {2}_{3}_{4}_FK FOREIGN KEY ({4}) REFERENCES {5} ({6})",
                                schemaName, tableName, tableName, parentTableName, pi.Name, parentTableName, ca.FK_ReferenceColumn);
                        }
                    }
                }
            }

            //PK CONSTRAINT
            tableScript.AppendFormat("CONSTRAINT PK_{0} PRIMARY KEY ([Id])", tableName);
            // The table is closed first because the FK ALTERs need the table to exist.
            tableScript.Append(" );");

            //FK CONSTRAINTS
            tableScript.Append(fkScript.ToString());
            tableScript.AppendLine();

            // Id defaults to newsequentialid(), so inserts may leave it out.
            tableScript.AppendFormat("ALTER TABLE {0}.{1} ADD  CONSTRAINT [DF_{1}_Id]  DEFAULT (newsequentialid()) FOR [Id]", schemaName, tableName);
            return tableScript.ToString();
        }

        /// <summary>
        /// Generate a script using schemaName when droping the table for entityType
        /// </summary>
        /// <param name="entityType"></param>
        /// <returns></returns>
        internal static string GenerateDropCustomTableScript(Type entityType, string tableName, string schemaName)
        {
            // Drops only the table; entityType plays no part in the result.
            return string.Format("DROP TABLE {0}.{1} ", schemaName, tableName);
        }

        /// <summary>
        /// Generate a string representing the table name with its schema for a type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetTableName(Type type)
        {
            // The schema is fixed to "x" and the dots are removed, so a type "A.B.C" maps to
            // "x.ABC".
            return "x" + "." + type.FullName.Replace(".", string.Empty);
        }

        /// <summary>
        /// Generate a string representing the table name without schema for a type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        internal static string GetTableWithoutSchema(Type type)
        {
            // Matches GetTableName with the schema part left off.
            return type.FullName.Replace(".", string.Empty);
        }
        #endregion
    }
}
