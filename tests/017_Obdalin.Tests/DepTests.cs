/*
 * Exercises the handler's DEP features through the shared HostFixture. It covers the web socket
 * that forwards DEP pushes to the host window, the dashboard fetch, and the dashboard refresh
 * requests published on the broker. Push signs in to the DEP as admin on each call and sends an
 * action to that user, which the handler's socket should then relay. The refresh test reads the
 * published JSON back from the fixture queue named by DashBoard.
 */
using Newtonsoft.Json.Linq;
using ObdaLin.DEP.SDK.DotNet.Client;
using ObdaLin.DEP.SDK.DotNet.Client.DAO;
using ObdaLin.DEP.SDK.DotNet.Client.DAO.Communication;
using Xunit;

namespace Obdalin.MessageQueue.Tests
{
    /// <summary>The DEP web socket and the dashboard refresh through 003 against the DEP stand-in.</summary>
    [Collection("host")]
    public class DepTests
    {
        /// <summary>
        /// Used as the routing name for f.Queue, so the compute requests land in that queue.
        /// </summary>
        const string DashBoard = "bdc253c5-1561-4a4f-b8af-e473acbffdd2";
        readonly HostFixture f;
        public DepTests(HostFixture f) { this.f = f; }

        /// <summary>The DEP pushes an action to the admin user's sockets.</summary>
        bool Push(string action)
        {
            // A new Factory is built and refreshed on every Push, so each push signs in again.
            var dep = new Factory(new Authentication(f.DepUrl, HostFixture.ObdalinClientId, "admin", "secret"));
            dep.Refresh();
            var me = dep.Get<ProfileDAO>().Get().user;
            // The message is addressed to the signed-in user and carries that user's id; Push
            // returns whatever Send reports.
            return dep.Get<MessageDAO>().Send(me, new JObject { { "action", action }, { "user_id", me.id } });
        }

        [Fact]
        public void Socket_ForwardsTheActionsOfTheHostApplication()
        {
            var handler = f.Handler();
            try
            {
                Assert.True(handler.InitializeDEPSocket(f.DepUrl, "admin", "secret", HostFixture.Hwnd, HostFixture.MessageId), handler.LastErrorMessage);
                f.ClearInbox();
                // The socket is signed in once the DEP's pushes come through
                string line = null;
                // Up to 25 rounds of push and 200 ms wait, about five seconds, give the socket
                // time to sign in before the assertion below fails on null.
                for (int i = 0; i < 25 && line == null; i++)
                {
                    Assert.True(Push("multiservice.dashboard.computed"));
                    line = f.WaitInbox("DASHBOARDCOMPUTED", 200);
                }
                // The action multiservice.dashboard.computed is forwarded as DASHBOARDCOMPUTED,
                // followed by the raw JSON of the push.
                Assert.StartsWith("4097 32769 [#ACTION#]:DASHBOARDCOMPUTED,[#MESSAGE#]:{\"action\":\"multiservice.dashboard.computed\"", line);
                // OBDALIN is handed the dashboard and offload actions only
                Assert.True(Push("folder.other"));
                // tool.diagnostic.queue.link is forwarded as OFFLOADSTATUS, while folder.other is
                // not forwarded at all.
                Assert.True(Push("tool.diagnostic.queue.link"));
                Assert.NotNull(f.WaitInbox("OFFLOADSTATUS"));
                Assert.Null(f.WaitInbox("folder.other", 100));

                // The dashboard JSON comes back from the DEP over the socket opened above.
                Assert.Equal("{\"folders\":1}", handler.GetDashBoardForUser("admin"));
            }
            finally { handler.Disconnect(); }
        }

        [Fact]
        public void Socket_RefusesWrongCredentialsOrNoHostWindow()
        {
            var handler = f.Handler();
            Assert.False(handler.InitializeDEPSocket(f.DepUrl, "admin", "wrong", HostFixture.Hwnd, HostFixture.MessageId));
            // Only the prefix is checked, since the rest of the message is not fixed.
            Assert.StartsWith("No DEP token", handler.LastErrorMessage);

            var noHost = new MessageQueueHandler();
            noHost.Initialize("OBDALIN", HostFixture.Exchange, 0, 0);
            // A zero window handle and message id are refused before any sign-in, with the text
            // checked on the next line.
            Assert.False(noHost.InitializeDEPSocket(f.DepUrl, "admin", "secret", 0, 0));
            Assert.Equal("No windows message ID or no application handle", noHost.LastErrorMessage);
            // Without a socket, the dashboard call gives "" and records why.
            Assert.Equal("", noHost.GetDashBoardForUser("admin"));
            Assert.Equal("No web socket initialized", noHost.LastErrorMessage);
        }

        [Fact]
        public void DashboardRefresh_SendsTheComputeRequestWithIdsFromTheDep()
        {
            string queue = f.Queue(DashBoard);
            var handler = f.Handler();
            Assert.True(handler.Connect(f.BrokerHost, f.BrokerPort, "guest", "guest"), handler.LastErrorMessage);
            try
            {
                // The request takes the user id from the DEP, admin1 and not the login name. The
                // password is sent only as handler.Encrypt(password, hash).
                Assert.True(handler.DashboardRefreshForUser("admin", "secret", "C:\\dash", f.DepUrl, "hash"), handler.LastErrorMessage);
                var user = JObject.Parse(f.GetText(queue));
                Assert.Equal("user.compute", (string)user["action"]);
                Assert.Equal("admin1", (string)user["user_id"]);
                Assert.Equal("C:\\dash", (string)user["dashboard_path"]);
                Assert.Equal(handler.Encrypt("secret", "hash"), (string)user["connection"]["epassword"]);

                // Without a folder id, the folder is found by its name.
                Assert.True(handler.DashboardRefreshFolder("admin", "secret", "", "ACME", "BE0123456789", "C:\\dash", f.DepUrl, "hash"), handler.LastErrorMessage);
                var folder = JObject.Parse(f.GetText(queue));
                Assert.Equal("folder.compute.link", (string)folder["action"]);
                // The folder named ACME resolves to id fold1 on the DEP.
                Assert.Equal("fold1", (string)folder["folder_id"]);

                // An unknown folder name, then neither id nor name, then a wrong password each
                // give false, with the message checked after each call.
                Assert.False(handler.DashboardRefreshFolder("admin", "secret", "", "NOPE", "", "C:\\dash", f.DepUrl, "hash"));
                Assert.Equal("folder doesn't exist", handler.LastErrorMessage);
                Assert.False(handler.DashboardRefreshFolder("admin", "secret", "", "", "", "C:\\dash", f.DepUrl, "hash"));
                Assert.Equal("No folder id or folder name", handler.LastErrorMessage);
                Assert.False(handler.DashboardRefreshForUser("admin", "wrong", "C:\\dash", f.DepUrl, "hash"));
                Assert.StartsWith("No DEP token", handler.LastErrorMessage);
            }
            finally { handler.Disconnect(); }
        }
    }
}
