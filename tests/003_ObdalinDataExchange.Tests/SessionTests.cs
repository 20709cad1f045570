/*
 * Checks the session calls of DepService through the shared "dep" collection fixture, which hands
 * out a connected client and its token. The tests cover opening and closing a token session, a
 * refused password, an unknown application name and the language of internal error messages.
 */
using Xunit;

namespace Obdalin.DataExchange.Tests
{
    /// <summary>Endpoint/application/language set-up and the session.</summary>
    [Collection("dep")]
    public class SessionTests
    {
        readonly DepFixture fx;
        public SessionTests(DepFixture fx) { this.fx = fx; }

        [Fact]
        public void Token_session_opens_checks_and_closes()
        {
            string token;
            var dep = fx.Open(out token);
            Assert.False(string.IsNullOrEmpty(token));
            // The fixture signs in as admin, so the profile filled in at login carries that user
            // name.
            Assert.Equal("admin", dep._Profile.user.username);
            Assert.True(dep.IsSessionConnected(token).IsSuccess);

            // CloseSession reports NoSession as its result here, yet the session is gone
            // afterwards, as the check on the next lines shows.
            Result closed = dep.CloseSession(token);
            Assert.False(closed.IsSuccess);
            Assert.Equal((int)InternalErrorType.NoSession, closed.ErrorCode);
            Assert.False(dep.IsSessionConnected(token).IsSuccess);
        }

        [Fact]
        public void Wrong_password_reports_the_server_error()
        {
            var dep = new DepService();
            dep.SetApplication("OBDALIN");
            dep.SetEndPoint(fx.Host);
            // A fresh client needs its application and endpoint set before it asks for a token.
            Result r = dep.GetTokenSession("admin", "wrong");
            Assert.False(r.IsSuccess);
            // IsInternalError is false because 1002 is a code returned by the server, not one
            // raised by the client.
            Assert.False(r.IsInternalError);
            Assert.Equal(1002, r.ErrorCode);
        }

        [Fact]
        public void Unknown_application_name_is_sent_as_client_id_and_refused()
        {
            var dep = new DepService();
            dep.SetApplication("Some Other App");
            dep.SetEndPoint(fx.Host);
            Assert.False(dep.GetTokenSession("admin", "secret").IsSuccess);
        }

        [Fact]
        public void Internal_errors_speak_the_language_set()
        {
            var dep = new DepService();
            dep.SetLanguage("FR");
            // An empty token fails before any server call, so the message comes from the client's
            // own table in the language last set.
            Assert.Equal("Pas de session ouverte", dep.GetUserId("", "admin").ErrorMessage);
            dep.RestoreDefaultLanguage();
            Assert.Equal("No open session", dep.GetUserId("", "admin").ErrorMessage);
        }
    }
}
