/*
 * Base class for the DAOs: holds the shared Connection and the Error from the last failed request,
 * which subclasses clear with resetError before sending each request.
 */
using PrineRex.OM;
namespace PrineRex.DAO
{
    public class IDAO
    {
        protected Connection connection;
        public Error Error;

        protected void resetError()
        {
            Error = null;
        }

        public IDAO(Connection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Disconnect this DAO by closing connection
        /// </summary>
        public void Disconnect()
        {
            if ( connection != null )
            {
                connection.Close();
            }
        }
    }
}
