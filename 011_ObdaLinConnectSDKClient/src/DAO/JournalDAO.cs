/*
 * Fetches the journal for a dep id from v1/journals/dep/{depId}, returning it, or null with Error
 * set when the status is not OK.
 */
using System.Net;
using ObdaLin.Connect.SDK.Client.OM;
using ObdaLin.Connect.SDK.Client.Tools;

namespace ObdaLin.Connect.SDK.Client.DAO
{
    public class JournalDAO : IDAO
    {
        public JournalDAO(Connection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// depId is concatenated into the path as given.
        /// </summary>
        public Journal Get(string depId)
        {
            Url url = new Url(connection, "v1/journals/dep" + "/" + depId);

            Result result = connection.Query("GET", url.ToUri());

            if (result.status == HttpStatusCode.OK)
            {
                return result.Data<Journal>();
            }

            Error = result.Error();

            return null;
        }
    }
}
