using System;
using System.Collections.Generic;
using Obdalin.Apis.Services.v2;
using Obdalin.CYTELIO.OM;
using Xunit;

namespace Obdalin.Apis.Services.Tests
{
    /// <summary>
    /// The credential gets its tokens from Token/Authentication when a folder session
    /// opens, refreshes them when the server refuses an expired one, and a wrong credential stops
    /// the session with the client's own error.
    /// </summary>
    public class AuthenticationTests
    {
        [Fact]
        public void Opening_a_folder_session_authenticates_the_credential()
        {
            using (var api = new EntityApi())
            {
                var credential = api.Credential();

                var folder = new EntitiesServices(credential, "F001");

                Assert.True(credential.IsAuthentication);
                Assert.False(string.IsNullOrEmpty(credential.AccessToken));
                Assert.False(string.IsNullOrEmpty(credential.RefreshToken));
                Assert.Equal("F001", folder.FolderCode);
                Assert.True(folder.CheckingAccess());
            }
        }

        [Fact]
        public void A_wrong_exchange_code_or_email_stops_the_session_with_the_authentication_error()
        {
            using (var api = new EntityApi())
            {
                // The constructor itself throws, so a wrong credential never produces a session
                // object. The optional named arguments override only the code or only the email.
                var wrongCode = Assert.Throws<Exception>(() => new EntitiesServices(api.Credential(code: "not-the-code"), "F001"));
                var wrongEmail = Assert.Throws<Exception>(() => new EntitiesServices(api.Credential(email: "someone@else.be"), "F001"));

                Assert.StartsWith("Not Authentication, Error code: Unauthorized", wrongCode.Message);
                Assert.Contains("invalid_grant", wrongCode.Message);
                Assert.Contains("invalid_client", wrongEmail.Message);
            }
        }

        [Fact]
        public void An_expired_access_token_is_refreshed_and_the_request_sent_again()
        {
            // A one-second token lifetime plus the 1.5-second sleep below makes sure the access
            // token has expired before GetAll is sent.
            using (var api = new EntityApi(tokenLifetimeSeconds: 1))
            {
                var credential = api.Credential();
                var folder = new EntitiesServices(credential, "F001");
                string firstToken = credential.AccessToken;
                var changes = new List<string>();
                // The handler is attached only after the session is open, so the first login is
                // not recorded. Exactly one "credential" change then shows a single refresh.
                credential.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);
                System.Threading.Thread.Sleep(1500);

                var all = folder.GetAll<Customer>();

                // The folder holds no customers, so an empty result shows that the retried request
                // succeeded.
                Assert.Empty(all);
                Assert.Equal(new[] { "credential" }, changes);
                Assert.NotEqual(firstToken, credential.AccessToken);
            }
        }
    }
}
