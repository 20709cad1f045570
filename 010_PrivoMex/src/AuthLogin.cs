namespace PrivoMex
{
    /// <summary> provide login </summary>
    public class AuthLogin
    {
        /// <summary>type of login</summary>
        public string grant_type { get; set; }
        /// <summary>username</summary>        
        public string username { get; set; }
        /// <summary>password</summary>        
        public string password { get; set; }
        /// <summary>client id</summary>        
        public string client_id { get; set; }
        /// <summary> client secret</summary>        
        public string client_secret { get; set; }
    }
}
