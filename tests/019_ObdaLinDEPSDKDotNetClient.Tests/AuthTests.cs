/*
 * Tests sign-in against the DEP service through Factory and Authentication: the password grant,
 * refresh tokens, and the browser code flow of AuthorizationProvider. It also checks that a 401
 * triggers a token refresh and a retried call, that a wrong password surfaces the API error, and
 * that logout revokes the token. In the browser tests, Browse posts the login form itself, and the
 * provider's events carry the result or error back to the waiting test.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using ObdaLin.DEP.SDK.DotNet.Client.DAO;
using ObdaLin.DEP.SDK.DotNet.Client.Exceptions;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using Xunit;

namespace ObdaLin.DEP.SDK.DotNet.Client.Tests
{
    /// <summary>Password, refresh-token, code and browser sign-in; refresh on 401; logout.</summary>
    [Collection("dep")]
    public class AuthTests
    {
        readonly DepFixture fx;
        public AuthTests(DepFixture fx) { this.fx = fx; }

        [Fact]
        public void Password_grant_opens_a_session()
        {
            // Host ends with a slash, since other URLs are built as Host + "login". The slash is
            // trimmed here to check that a base URL without one also works.
            var factory = new Factory(new Authentication(fx.Host.TrimEnd('/'), DepFixture.ClientId, "admin", "secret"));
            // Refresh performs the password grant, and true means a token was issued.
            Assert.True(factory.Refresh());
            SessionInfo info = factory.Get<AuthDAO>().GetInfo();
            Assert.Equal("admin", info.user.username);
            Assert.True(factory.Connection.IsValid());
        }

        [Fact]
        public void A_rejected_token_is_refreshed_and_the_call_repeated()
        {
            var factory = fx.Login();
            factory.Connection.Auth.access_token = "stale";
            // The stale token gets a 401. The connection then refreshes its token and repeats the
            // call, so the profile still arrives and the token is replaced.
            Profile profile = factory.Get<ProfileDAO>().Get();
            Assert.Equal("admin", profile.user.username);
            Assert.NotEqual("stale", factory.Connection.Auth.access_token);
        }

        [Fact]
        public void Wrong_password_gives_the_api_error_and_unauthorized_calls()
        {
            var factory = new Factory(new Authentication(fx.Host, DepFixture.ClientId, "admin", "wrong"));
            Assert.False(factory.Refresh());
            // The API's error code for the rejected password is kept on the connection.
            Assert.Equal(1002, factory.Connection.Error.error_code);

            var profiles = factory.Get<ProfileDAO>();
            // Without a session, DAO calls return null and record 401 instead of throwing.
            Assert.Null(profiles.Get());
            Assert.Equal(HttpStatusCode.Unauthorized, profiles.Error.status_code);

            // ThrowUnauthorized is static. The finally block resets it so other tests keep the
            // null-returning behaviour.
            Connection.ThrowUnauthorized = true;
            try { Assert.Throws<ApiException>(() => profiles.Get()); }
            finally { Connection.ThrowUnauthorized = false; }
        }

        [Fact]
        public void Refresh_token_made_by_the_api_signs_in_without_password()
        {
            // The admin session asks the API for a refresh token tied to the client id.
            string refresh = fx.Login().Get<AuthDAO>().CreateRefreshToken(DepFixture.ClientId);
            Assert.False(string.IsNullOrEmpty(refresh));

            var factory = new Factory(new Authentication(fx.Host, DepFixture.ClientId, refresh));
            Assert.True(factory.Refresh());
            Assert.Equal("admin", factory.Get<ProfileDAO>().Get().user.username);

            // An unknown refresh token fails the grant.
            Assert.False(new Factory(new Authentication(fx.Host, DepFixture.ClientId, "not-a-token")).Refresh());
        }

        [Fact]
        public void Logout_ends_the_token_on_the_server()
        {
            var factory = fx.Login();
            string token = factory.Connection.Auth.access_token;
            // Close logs out on the server, so the token saved above must no longer be accepted.
            Assert.True(factory.Close());

            var auth = new Authentication(fx.Host, DepFixture.ClientId) { access_token = token };
            var dao = new Factory(auth).Get<AuthDAO>();
            Assert.Null(dao.GetInfo());
            Assert.Equal(HttpStatusCode.Unauthorized, dao.Error.status_code);
        }

        /// <summary>Plays the browser: posts the login form and follows its redirect to the provider.</summary>
        string Browse(AuthorizationProvider provider, string password)
        {
            // Start opens the login page in a browser and begins listening on provider.Url for the
            // redirect.
            try { provider.Start(); }
            catch (System.ComponentModel.Win32Exception) { } // no browser on this machine: the test opens the page
            var request = (HttpWebRequest)WebRequest.Create(fx.Host + "login");
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            // redirect_uri is the provider's URL. After login the server redirects there, and the
            // provider answers with the page chosen by its HTML event.
            byte[] form = Encoding.UTF8.GetBytes("username=admin&password=" + password + "&client_id=" + DepFixture.ClientId + "&redirect_uri=" + Uri.EscapeDataString(provider.Url));
            using (var s = request.GetRequestStream()) s.Write(form, 0, form.Length);
            // The response body is what the success or error HTML handler returned after the
            // redirect.
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }

        [Fact]
        public void Browser_login_exchanges_the_code_for_a_session()
        {
            var provider = new AuthorizationProvider(fx.Host, fx.Host + "login", DepFixture.ClientId);
            Authentication signedIn = null;
            var done = new ManualResetEventSlim();
            provider.OnSuccessHtmlRequested += (s, auth) => Encoding.UTF8.GetBytes("signed in");
            provider.AuthorizationDone += (s, auth) => { signedIn = auth; done.Set(); };

            Assert.Equal("signed in", Browse(provider, "secret"));
            // The event fires on another thread; the test waits up to ten seconds for it.
            Assert.True(done.Wait(10000));
            // Stops the redirect listener.
            provider.Stop();

            // The Authentication from the event is enough to build a working Factory.
            Assert.Equal("admin", new Factory(signedIn).Get<ProfileDAO>().Get().user.username);
        }

        [Fact]
        public void Browser_login_reports_the_error_sent_back()
        {
            var provider = new AuthorizationProvider(fx.Host, fx.Host + "login", DepFixture.ClientId);
            Error error = null;
            var done = new ManualResetEventSlim();
            provider.OnErrorHtmlRequested += (s, e) => Encoding.UTF8.GetBytes("refused");
            provider.AuthorizationError += (s, e) => { error = e; done.Set(); };

            Assert.Equal("refused", Browse(provider, "wrong"));
            Assert.True(done.Wait(10000));
            provider.Stop();

            // The wrong password yields the same API error code as the password grant.
            Assert.Equal(1002, error.error_code);
        }
    }
}
