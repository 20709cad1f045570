/*
 * Holds authentication tokens in a COM-visible shape. The internal constructor copies them from an
 * SDK Authentication, and GetAuthTokenObj turns them back into an AuthToken. The expiry is kept as
 * an absolute time, and the remaining lifetime is recomputed on each read instead of being stored.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ObdaLin.Connect.SDK.Client;

namespace PrivoMex
{
    /// <summary>
    /// Objet de circonstance pour COM afin de representé le retour des information d'authentification
    /// </summary>
    [Guid("0416FA0D-0EB7-4D2C-ABF4-ECEBEBBC3219")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class AuthResponseCOM
    {
        private string _access_token;

        public string access_token
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _access_token; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _access_token = value; }
        }

        private string _token_type;

        public string token_type
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _token_type; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _token_type = value; }
        }

        private string _refresh_token;

        public string refresh_token
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return _refresh_token; }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { _refresh_token = value; }
        }

        internal DateTime expiration;
        /// <summary>
        /// Gives the seconds left until expiration, measured against the local clock at each read.
        /// Convert.ToInt32 rounds the fraction, so 90.6 s left gives 91. The value goes negative
        /// once expiration has passed.
        /// </summary>
        public int expires_in
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return Convert.ToInt32((expiration - DateTime.Now).TotalSeconds); }
        }

        public AuthResponseCOM()
        {

        }
        internal AuthResponseCOM(Authentication auth)
        {
            this.access_token = auth.access_token;
            // The token type comes from the grant_type field of the authentication result.
            this.token_type = auth.grant_type;
            this.expiration = auth.expiration;
            this.refresh_token = auth.refresh_token;
        }
        internal AuthToken GetAuthTokenObj()
        {
            AuthToken auth = new AuthToken();
            auth.access_token = this.access_token;
            // This is recomputed at call time, so the AuthToken carries the lifetime left at
            // conversion, not the original one.
            auth.expires_in = this.expires_in;
            auth.refresh_token = this.refresh_token;
            // This is the fixed value "Bearer", whatever token_type holds.
            auth.token_type = "Bearer";
            return auth;
        }
    }

}
