/*
 * Fetches server counters from v1/statistics/count and returns them read through result.Value, or
 * null with the error copied into the inherited Error field.
 */
using System.Net;
using ObdaLin.Connect.SDK.Client.OM;
using ObdaLin.Connect.SDK.Client.Tools;

namespace ObdaLin.Connect.SDK.Client.DAO
{
    public class StatisticsDAO : IDAO
    {
        public StatisticsDAO(Connection connection)
            : base(connection)
        {
        }

        public Counters GetCounters()
        {
            Url url = new Url(connection, "v1/statistics/count");

            Result result = connection.Query("GET", url.ToUri());

            if (result.status == HttpStatusCode.OK)
            {
                return result.Value<Counters>();
            }

            Error = result.Error();
            return null;
        }
    }
}
