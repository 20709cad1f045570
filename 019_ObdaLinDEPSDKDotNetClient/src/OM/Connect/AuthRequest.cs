/*
 * Authentication request payload for a user and folder; the constructor sets only those two,
 * leaving client_id and client_secret to be assigned afterwards.
 */
namespace ObdaLin.DEP.SDK.DotNet.Client.OM.Connect
{
    public class AuthRequest
    {
        public string user_id;
        public string folder_id;
        public string client_id;
        public string client_secret;

        public AuthRequest(string user_id, string folder_id) : base()
        {
            this.user_id = user_id;
            this.folder_id = folder_id;
        }

    }
}
