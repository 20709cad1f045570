using System;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Obdalin.CYTELIO.DAL.DatabaseCreation
{
    /// <summary>
    /// Writes one-line INSERT statements for the records read back from a folder backup. The
    /// statements are sent as one batch text, so every value is written as an escaped N'...'
    /// literal; an empty value is NULL. The user, folder and licence given here replace the ones
    /// of the backup.
    /// </summary>
    internal class SqlScriptor
    {
        private readonly string _userId;
        private readonly string _folderId;
        private readonly string _licenceId;

        public SqlScriptor()
            : this(null, null, null)
        {
        }

        public SqlScriptor(string userId)
            : this(userId, null, null)
        {
        }

        public SqlScriptor(string userId, string folderId, string licenceId)
        {
            _userId = userId;
            _folderId = folderId;
            _licenceId = licenceId;
        }

        public string CreateLocalPreferenceInsertStatement(Preference preference)
        {
            return CreateInsertStatement("Preference", preference);
        }

        public string CreateLocalFileEntryInsertStatement(FileEntry entry)
        {
            return CreateInsertStatement("FileEntry", entry);
        }

        public string CreateGlobalFileEntryInsertStatement(FileEntry entry)
        {
            return CreateInsertStatement("FileEntry", entry);
        }

        public string CreateLocalInsertStatement(Models.FileEntry_Label label)
        {
            return CreateInsertStatement("FileEntry_Label", label);
        }

        public string CreateLocalInsertStatement(Models.EntityImage image)
        {
            return CreateInsertStatement("EntityImage", image);
        }

        /// <summary>
        /// INSERT INTO [table] ([Col],...) VALUES (N'value',...); over the record's string properties.
        /// </summary>
        private string CreateInsertStatement(string table, object record)
        {
            PropertyInfo[] properties = record.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                                              .Where(p => p.PropertyType == typeof(string) && p.CanRead)
                                              .ToArray();
            StringBuilder columns = new StringBuilder();
            StringBuilder values = new StringBuilder();
            foreach (PropertyInfo property in properties)
            {
                string value = (string)property.GetValue(record, null);
                value = Replace(property.Name, "User_Id", _userId, value);
                value = Replace(property.Name, "Folder_Id", _folderId, value);
                value = Replace(property.Name, "Licence_Id", _licenceId, value);
                if (columns.Length > 0)
                {
                    columns.Append(", ");
                    values.Append(", ");
                }
                columns.Append('[').Append(property.Name).Append(']');
                values.Append(ToLiteral(value));
            }
            return string.Format("INSERT INTO [{0}] ({1}) VALUES ({2});", table, columns, values);
        }

        private static string Replace(string propertyName, string name, string replacement, string value)
        {
            if (propertyName == name && !string.IsNullOrEmpty(replacement) && !string.IsNullOrEmpty(value))
            {
                return replacement;
            }
            return value;
        }

        private static string ToLiteral(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return "NULL";
            }
            // One statement stays on one line: line breaks are written as NCHAR codes.
            return "N'" + value.Replace("'", "''").Replace("\r", "' + NCHAR(13) + N'").Replace("\n", "' + NCHAR(10) + N'") + "'";
        }
    }
}
