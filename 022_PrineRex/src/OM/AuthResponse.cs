using Newtonsoft.Json;

namespace PrineRex.OM
{
    /// <summary>
    /// Token response of the authentication endpoint. The strings default to "" so a partial
    /// response does not leave nulls.
    /// </summary>
    public class AuthResponse
    {
        /// <summary>
        /// Optionnel, pour les applications utilisateurs seulement
        /// </summary>
        public int expires_in;

        /// <summary>
        /// Access token
        /// </summary>
        public string access_token = "";

        /// <summary>
        /// Toujours 'bearer'
        /// </summary>        
        public string token_type = "";

        /// <summary>
        ///Optionnel, pour les applications utilisateurs seulement
        /// </summary>
        public string refresh_token = "";
    }
}
