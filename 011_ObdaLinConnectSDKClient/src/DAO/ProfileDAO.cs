/*
 * Reads the current profile and its notification counts from the v1/profile endpoints. Failures
 * return null and leave the server error in Error.
 */
using System.Net;
using ObdaLin.Connect.SDK.Client.OM;
using ObdaLin.Connect.SDK.Client.Tools;

namespace ObdaLin.Connect.SDK.Client.DAO
{
    public class ProfileDAO : IDAO
    {
        public ProfileDAO(Connection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// The counts are read with result.Value, unlike Get, which reads with result.Data.
        /// </summary>
        public NotificationCount GetNotification()
        {
            Url url = new Url(connection, "v1/profile/notifications");

            Result result = connection.Query("GET", url.ToUri());

            if (result.status == HttpStatusCode.OK)
            {
                return result.Value<NotificationCount>();
            }

            Error = result.Error();
            return null;
        }

        public Profile Get()
        {
            Url url = new Url(connection, "v1/profile");

            Result result = connection.Query("GET", url.ToUri());

            if (result.status == HttpStatusCode.OK)
            {
                return result.Data<Profile>();
            }

            Error = result.Error();
            return null;
        }
    }
}
