/*
 * Base class giving each DAO its connection and an Error field that failed calls overwrite.
 */
using ObdaLin.Connect.SDK.Client.OM;

namespace ObdaLin.Connect.SDK.Client.DAO
{
    public class IDAO
    {
        public Error Error;
        
        protected Connection connection = null;

        public IDAO(Connection connection)
        {
            this.connection = connection;
        }
    }
}
