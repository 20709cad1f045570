/*
 * Fetches the profile with one GET on "profile", returning a Profile on 200 or null with Error
 * set. The request carries no id, so which profile comes back depends on the connection alone.
 */
using PrineRex.OM;
using Newtonsoft.Json.Linq;
using PrineRex.Tools;

namespace PrineRex.DAO
{
    /// <summary>
    /// Permet de gérer la récupération des informations du profile de l'utilisateur
    /// </summary>
    public class ProfileDAO : IDAO
    {
        public ProfileDAO(Connection connection) : base(connection) { }
        public Profile Get()
        {
            Url url = new Url(connection.Auth.host + "profile");
            resetError();
            Result res = connection.Query("GET", url.ToUri());
            // 200 is the only status accepted here.
            if (res.status == System.Net.HttpStatusCode.OK)
            {
                return res.Value<Profile>();
            }
            else
            {
                this.Error = res.Error();
                return null;
            }
        }
    }
}
