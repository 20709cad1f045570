/*
 * Tests OAuth against a LocalHttpServer that acts as the authorize and token endpoints. The
 * provider file is written beside the assembly as its .config file and deleted in Dispose. Tests
 * in the "provider file" collection run one at a time because they share that file. A provider is
 * saved with createFile under a pass phrase, read back with load, then used to refresh tokens,
 * save and read encrypted token files, and run the browser sign-in that hands the token to a
 * native-style callback.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using ObdaLin.Functions.Security;
using Xunit;

namespace ObdaLin.Functions.Tests
{
    // The provider file sits beside Obdalin.Functions.dll, shared by every OAuth object; requestPermission opens a window.
    [Collection("provider file")]
    public class OAuthTests : IDisposable
    {
        /// <summary>
        /// The same pass phrase encrypts the provider file and the token files. Any other phrase
        /// fails to read them.
        /// </summary>
        const string PassPhrase = "a pass phrase";
        readonly LocalHttpServer server;
        readonly string configFile = typeof(OAuth).Assembly.Location + ".config";

        public OAuthTests()
        {
            // The handler routes by path. /authorize redirects to the callback with a code, and
            // any other path returns a plain page.
            server = new LocalHttpServer((request, body, response) =>
            {
                switch (request.Url.AbsolutePath)
                {
                    case "/authorize":
                        response.Redirect(server.Url + "callback?code=auth-code&state=x");
                        break;
                    case "/token":
                        // The token endpoint decides by request body. A refresh token of
                        // "no-expiry" gets a reply without expires_in, the right secret gets a
                        // token valid for 3600 seconds, and anything else gets 401.
                        if (body.Contains("refresh_token=no-expiry"))
                            LocalHttpServer.Write(response, 200, "application/json", "{\"access_token\":\"lasting-access\",\"token_type\":\"Bearer\"}");
                        else if (body.Contains("client_secret=secret"))
                            LocalHttpServer.Write(response, 200, "application/json", "{\"access_token\":\"new-access\",\"expires_in\":3600,\"token_type\":\"Bearer\"}");
                        else
                            LocalHttpServer.Write(response, 401, "application/json", "{\"error\":\"invalid_client\"}");
                        break;
                    default:
                        LocalHttpServer.Write(response, 200, "text/html", "<html>signed in</html>");
                        break;
                }
            });
        }

        public void Dispose()
        {
            server.Dispose();
            File.Delete(configFile);
        }

        EmailPermission Provider(string secret)
        {
            // The braced placeholders are filled in by OAuth. The refresh URL's query, with its
            // values filled in, ends up as the POST body checked in the first test.
            var mail = new EmailPermission
            {
                RequestAuthorizationURL = server.Url + "authorize?client_id={CLIENTID}&scope={SCOPE}&state={GUID}",
                RequestAuthorizationTagName = "code",
                RequestTokenURL = server.Url + "token?grant_type=authorization_code&code={CODE}&client_id={CLIENTID}&client_secret={CLIENTSECRET}",
                RefreshTokenURL = server.Url + "token?grant_type=refresh_token&refresh_token={REFRESHTOKEN}&client_id={CLIENTID}&client_secret={CLIENTSECRET}"
            };
            // "Accounting" names a client id and secret. The "imap" server maps to a host, and
            // both actions become its scopes.
            mail.addID("Accounting", "cid", secret);
            mail.addServerURL("imap", "imap.example.test");
            mail.addAction("imap", "https://mail.example.test/IMAP");
            mail.addAction("imap", "offline_access");
            return mail;
        }

        [Fact]
        public void ProviderFileRefreshAndTokenFile()
        {
            var setup = new OAuth();
            setup.addProviderAction("Example", Provider("secret"));
            setup.createFile(PassPhrase);
            // The saved file must not show the provider section in plain text.
            Assert.DoesNotContain("Providers", File.ReadAllText(configFile));

            var oauth = new OAuth();
            Assert.True(oauth.load(PassPhrase));
            Assert.Equal(new[] { "Example" }, oauth.getProviderList());
            Assert.Equal("cid", oauth.getEmailPermission("Example").getClient_id("Accounting"));

            var access = new providerAccess();
            // The host is given in a different letter case from the one registered, and it is
            // still matched.
            Result result = oauth.refreshToken("Accounting", "IMAP.example.test", "old-refresh", ref access);
            Assert.True(result.IsSuccess, result.ErrorMessage);
            Assert.Equal("POST", server.LastMethod);
            // The query part of RefreshTokenURL is sent as a form body, with client id and secret
            // put in.
            Assert.Equal("grant_type=refresh_token&refresh_token=old-refresh&client_id=cid&client_secret=secret", server.LastBody);
            Assert.Equal("new-access", access.Access_token);
            // The reply carries no refresh token, so the one sent is kept.
            Assert.Equal("old-refresh", access.Refresh_token);
            DateTime expiresAt = DateTime.ParseExact(access.Expires_at, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
            // expires_in of 3600 becomes a local time in the format "yyyy/MM/dd HH:mm:ss". The
            // lower bound of 3500 seconds allows for the time the test takes to run.
            Assert.InRange((expiresAt - DateTime.Now).TotalSeconds, 3500, 3601);

            string tokenFile = Path.Combine(TestFiles.NewDir(), "token.dat");
            oauth.saveTokenInFile(tokenFile, access.Access_token, access.Refresh_token, access.Expires_at, PassPhrase);
            // The token file is encrypted, so the access token does not appear in its text.
            Assert.DoesNotContain("new-access", File.ReadAllText(tokenFile));
            providerAccess read = oauth.getTokenInFile(tokenFile, PassPhrase);
            Assert.Equal("new-access", read.Access_token);
            Assert.Equal("old-refresh", read.Refresh_token);
            Assert.Equal(access.Expires_at, read.Expires_at);
            // A missing token file gives an empty providerAccess, not an exception.
            Assert.Null(oauth.getTokenInFile(Path.Combine(TestFiles.NewDir(), "none.dat"), PassPhrase).Access_token);
        }

        [Fact]
        public void RefreshReplyWithoutExpiry()
        {
            var setup = new OAuth();
            setup.addProviderAction("Example", Provider("secret"));
            setup.createFile(PassPhrase);
            var oauth = new OAuth();
            Assert.True(oauth.load(PassPhrase));

            var access = new providerAccess();
            Result result = oauth.refreshToken("Accounting", "imap.example.test", "no-expiry", ref access);
            Assert.True(result.IsSuccess, result.ErrorMessage);
            Assert.Equal("lasting-access", access.Access_token);
            // Without expires_in in the reply, Expires_at stays empty.
            Assert.True(string.IsNullOrEmpty(access.Expires_at), access.Expires_at);
            Assert.Equal("no-expiry", access.Refresh_token);
        }

        [Fact]
        public void FailuresComeBackInResult()
        {
            var setup = new OAuth();
            // With the secret "wrong", the token endpoint answers 401.
            setup.addProviderAction("Example", Provider("wrong"));
            Assert.True(setup.createFile(PassPhrase));

            Assert.False(new OAuth().load("another pass phrase"));

            var oauth = new OAuth();
            Assert.True(oauth.load(PassPhrase));
            var access = new providerAccess();
            // A host that no provider registers gives ProviderNotFound before any request is sent.
            Result unknown = oauth.refreshToken("Accounting", "smtp.other.test", "r", ref access);
            Assert.Equal(ErrorCode.ProviderNotFound, unknown.ErrorCode);
            Result refused = oauth.refreshToken("Accounting", "imap.example.test", "r", ref access);
            Assert.False(refused.IsSuccess);
            Assert.Equal(ErrorCode.GettingToken, refused.ErrorCode);

            string tokenFile = Path.Combine(TestFiles.NewDir(), "token.dat");
            oauth.saveTokenInFile(tokenFile, "a", "r", "", PassPhrase);
            // A wrong pass phrase on an existing token file throws, unlike the empty result for a
            // missing file.
            Assert.ThrowsAny<CryptographicException>(() => oauth.getTokenInFile(tokenFile, "another pass phrase"));

            // A provider file that cannot be written is reported, not taken as saved.
            File.Delete(configFile);
            // A directory at the config path makes the write fail.
            Directory.CreateDirectory(configFile);
            try { Assert.False(setup.createFile(PassPhrase)); }
            finally { Directory.Delete(configFile); }
        }

        [Fact]
        public void RequestPermissionHandsTheTokenToTheHost()
        {
            var setup = new OAuth();
            setup.addProviderAction("Example", Provider("secret"));
            setup.createFile(PassPhrase);
            var oauth = new OAuth();
            Assert.True(oauth.load(PassPhrase));

            string received = null;
            OAuth.tokenReceived onToken = (accessToken, refreshToken, expires) => received = accessToken;
            OAuth.errorRequest onError = message => { };
            // Function pointers stand for the callbacks a native host passes. They do not keep the
            // delegates alive, hence the GC.KeepAlive calls at the end.
            IntPtr tokenFct = Marshal.GetFunctionPointerForDelegate(onToken);
            IntPtr errorFct = Marshal.GetFunctionPointerForDelegate(onError);

            // The host hands its own window: the form is placed on it through user32 (GetWindowRect).
            Result result;
            using (var host = new System.Windows.Forms.Form())
                result = oauth.requestPermission("Accounting", "imap.example.test", host.Handle.ToInt64(), 400, 300, tokenFct.ToInt64(), errorFct.ToInt64(), 0);
            Assert.True(result.IsSuccess, result.ErrorMessage);
            Assert.Equal("new-access", received);
            // The token request must carry the code from the authorize redirect.
            Assert.Contains("code=auth-code", server.LastBody);
            // The browser window opened for the sign-in is released here.
            oauth.disposeWebBrowser();
            GC.KeepAlive(onToken);
            GC.KeepAlive(onError);
        }
    }
}
