namespace PrivoMex
{
    /// <summary>Token from request login</summary>
    public class AuthToken
    {
        /// <summary>access token</summary>        
        public string access_token { get; set; }
        /// <summary>type of token</summary>        
        public string token_type { get; set; }
        /// <summary>expiration of token</summary>        
        public int expires_in { get; set; }
        /// <summary>refresh token</summary>        
        public string refresh_token { get; set; }


    }
}
