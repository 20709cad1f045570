/*
 * Authenticates by POSTing an AuthRequest, which may be null, to plugins/connect/auth, and returns
 * the AuthResponse on 200 OK. If the first reply is a too-many-requests error that carries an
 * ErrorRetry, IsRetry sleeps for the given wait and GetConnection posts one more time. If the
 * final status is not OK, result.Error() is stored in Error and null is returned.
 */
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.OM.Connect;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO.Connect
{
    public class AuthDAO : IDAO
    {
        public AuthDAO(Connection connection) : base(connection)
        {
        }

        protected bool IsRetry(Result result)
        {
            if (result.IsTooManyRequests())
            {
                OM.ErrorRetry errorRetry = result.Error() as OM.ErrorRetry;
                if (errorRetry != null)
                {
                    // RetryTime() is multiplied by 1000 to give Sleep its milliseconds, so a value
                    // of 3 blocks the calling thread for 3000 ms before the second attempt.
                    System.Threading.Thread.Sleep(errorRetry.RetryTime() * 1000);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Authenticate to ObdaLin DEP.
        /// It will return the connection's information
        /// </summary>
        public AuthResponse GetConnection(AuthRequest request = null)
        {
            Url url = new Url(connection, "plugins/connect/auth");

            var result = this.connection.Query("POST", url.ToUri (), request);

            if (IsRetry(result))
            {
                result = this.connection.Query("POST", url.ToUri(), request);
            }

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<AuthResponse>();
            }

            Error = result.Error();

            return null;
        }
    }
}
