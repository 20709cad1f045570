using System;
using ObdaLin.DEP.SDK.DotNet.Client.OM;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO
{
    /// <summary>
    /// This is the abstract implementation which aims at working 
    /// on DAO for each entities
    /// </summary>
    public class IDAO
    {
        /// <summary>
        /// Cleared at the start of each request and set only when a request fails, so it describes
        /// the last call made on this instance.
        /// </summary>
        public Error Error;

        protected Connection connection;

        protected void resetError()
        {
            this.Error = null;
        }

        public IDAO(Connection connection)
	    {
            this.connection = connection;
	    }

        /// <summary>
        /// Close the connection to the server
        /// </summary>
        public void Disconnect()
        {
            if (this.connection != null)
            {
                this.connection.Close();
            }
        }

        /// <summary>
        /// Converts a integer table to its string form
        /// </summary>
        /// <param name="table">integer table</param>
        /// <returns>String version of the table</returns>
        protected String arrayToString(int[] table)
        {
            String value = "";

            if (table != null)
            {
                for (int n = 0; n < table.Length; n++)
                {
                    value += table[n].ToString();
                    if (n < (table.Length - 1))
                    {
                        value += ";";
                    }
                }
            }

            return value;
        }
    }
}
