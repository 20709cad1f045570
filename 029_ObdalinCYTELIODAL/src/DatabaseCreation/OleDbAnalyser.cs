/*
 * Reads the structure of an OLE DB database into an in-memory DataSet. The set has one row per
 * user table whose name starts with the folder code plus an underscore, and linked rows for each
 * column's type, key flag, size and auto-increment flag, plus each table's row count. All the work
 * runs in the constructor, which opens the connection, queries it and closes it, so SchemaSet is
 * complete as soon as the object exists. Dispose releases the connection and the DataSet, after
 * which SchemaSet returns null.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace Obdalin.CYTELIO.DAL.DatabaseCreation
{
    #region OleDbAnalyser
    internal class OleDbAnalyser : IDisposable
    {
        #region Private Fields
        private OleDbConnection m_sqlConn;
        private DataSet m_schema;
        /// <summary>
        /// Holds the prefix with a trailing underscore. For folder code "ABC", tables such as
        /// "ABC_Items" or "abc_items" are kept, but "ABCItems" is not.
        /// </summary>
        private string _folderCode;
        #endregion

        #region Constructor
        /// <summary>
        /// The empty schema must exist before AnalyseDb runs, because AnalyseDb fills m_schema.
        /// </summary>
        public OleDbAnalyser(string connectionString, string folderCode)
        {
            _folderCode = folderCode + "_" ;
            m_sqlConn = new OleDbConnection(connectionString);
            m_schema = CreateSchemaDataSet();
            AnalyseDb();
        }
        #endregion

        #region Public properties

        public DataSet SchemaSet
        {
            get
            {
                return m_schema;
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Tables and Schema are joined by the Table_Schema relation from Tables.ID to
        /// Schema.tableID, so each column row belongs to one table row. AnalyseDb relies on Tables
        /// being index 0, Schema index 1, and the relation index 0.
        /// </summary>
        private System.Data.DataSet CreateSchemaDataSet() // set up the structure to store the Database structure.
        {
            DataSet resultSet = new DataSet("Schema");

            // create Table Details
            DataTable m_Tables = new DataTable("Tables");
            m_Tables.Columns.Add(new DataColumn("ID", typeof(int)));
            m_Tables.Columns.Add(new DataColumn("Selected", typeof(bool)));
            m_Tables.Columns.Add(new DataColumn("Name", typeof(string)));
            m_Tables.Columns.Add(new DataColumn("Records", typeof(long)));
            resultSet.Tables.Add(m_Tables);

            // Set up the information about the table schema.
            DataTable m_Schema = new DataTable("Schema");
            m_Schema.Columns.Add(new DataColumn("tableID", typeof(int)));
            m_Schema.Columns.Add(new DataColumn("ColumnName", typeof(string)));
            m_Schema.Columns.Add(new DataColumn("Type", typeof(Type)));
            m_Schema.Columns.Add(new DataColumn("isKey", typeof(bool)));	// should this column be part of the Primary key.
            m_Schema.Columns.Add(new DataColumn("Width", typeof(int)));	// Width of the column if applicable.
            m_Schema.Columns.Add(new DataColumn("Decimals", typeof(int)));
            m_Schema.Columns.Add(new DataColumn("IsAutoIncrement", typeof(bool)));
            resultSet.Tables.Add(m_Schema);

            // Set up the Linking between the 2 tables.
            DataRelation m_rel = new DataRelation("Table_Schema", m_Tables.Columns[0], m_Schema.Columns[0]);
            resultSet.Relations.Add(m_rel);

            return resultSet;
        }


        /// <summary>
        /// Returns true on success. An OleDbException from any step is rethrown as an
        /// ApplicationException that carries only its message.
        /// </summary>
        private bool AnalyseDb()
        {
            DataTable dbSchema;
            bool retVal = false;
            try
            {
                m_sqlConn.Open();

                // Get a list of the tables and views that exist...
                dbSchema = m_sqlConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });

                // The restriction array filters on the fourth schema column, the table type, so
                // only "TABLE" entries come back. ItemArray[2] is the table name column.
                for (int x = 0; x < dbSchema.Rows.Count; x++)
                {
                    DataRow pRow = m_schema.Tables[0].NewRow();
                    // ID is the position in the full provider list, taken before filtering, so
                    // kept tables can have gaps such as IDs 0, 3, 4.
                    pRow["ID"] = x;
                    pRow["Selected"] = true;
                    pRow["Name"] = dbSchema.Rows[x].ItemArray[2].ToString();

                    // The prefix test ignores case. Rows that fail it are created but never added.
                    if(pRow["Name"].ToString().StartsWith(_folderCode, StringComparison.InvariantCultureIgnoreCase))
                        m_schema.Tables[0].Rows.Add(pRow);
                }
                foreach (DataRow pRow in m_schema.Tables[0].Rows)
                {
                    // Doubling "]" keeps the name inside the brackets, so table "A]B" is queried
                    // as [A]]B]. SchemaOnly returns column metadata without reading any rows.
                    OleDbCommand pCmd = new OleDbCommand(string.Format("SELECT * from [{0}]", pRow[2].ToString().Replace("]", "]]")), m_sqlConn);

                    //		Create a DataReader.
                    OleDbDataReader dtrdr = pCmd.ExecuteReader(CommandBehavior.SchemaOnly);

                    // Get the Schema for the current table..
                    dbSchema = dtrdr.GetSchemaTable();

                    // load the Schema info into the m_SchemaSet..
                    foreach (DataRow pRec in dbSchema.Rows)
                    {
                        DataRow pNew = m_schema.Tables[1].NewRow();
                        // Setting the parent row copies the table's ID into tableID through the
                        // relation.
                        pNew.SetParentRow(pRow, m_schema.Relations[0]);
                        pNew["ColumnName"] = pRec["ColumnName"];
                        pNew["Type"] = pRec["DataType"];
                        pNew["isKey"] = pRec["isKey"];
                        // String columns record their character length in Width and 0 decimals.
                        // Other types take the provider's numeric precision and scale.
                        if ((Type)pNew["Type"] == typeof(string))
                        {
                            pNew["Width"] = pRec["ColumnSize"];
                            pNew["Decimals"] = 0;
                        }
                        else
                        {
                            pNew["Width"] = pRec["NumericPrecision"];
                            pNew["Decimals"] = pRec["NumericScale"];
                        }
                        pNew["IsAutoIncrement"] = pRec["IsAutoIncrement"];
                        m_schema.Tables[1].Rows.Add(pNew);
                    }
                    dtrdr.Close();
                }
                // populate the total number of records per table
                foreach (DataRow pRec in m_schema.Tables[0].Rows)
                {
                    // A second pass, run after every reader is closed, counts the rows of each
                    // kept table. The result lands in the Records column because DataRow name
                    // lookup matches this lowercase name.
                    OleDbCommand pCmd = new OleDbCommand(string.Format("SELECT count(*) from [{0}]", pRec[2].ToString().Replace("]", "]]")), m_sqlConn);
                    Object iRecs = pCmd.ExecuteScalar();
                    pRec["records"] = Convert.ToInt32(iRecs);
                }

                retVal = true;
                m_sqlConn.Close();
            }
            catch (OleDbException err)
            {
                string TmpStr = err.Message;
                throw new ApplicationException(TmpStr);
            }
            return retVal;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Calling it again does nothing, because each field is nulled once disposed.
        /// </summary>
        public void Dispose()
        {
            if (m_sqlConn != null)
            {
                m_sqlConn.Dispose();
                m_sqlConn = null;
            }
            if (m_schema != null)
            {
                m_schema.Dispose();
                m_schema = null;
            }
        }

        #endregion
    }
    #endregion
}
