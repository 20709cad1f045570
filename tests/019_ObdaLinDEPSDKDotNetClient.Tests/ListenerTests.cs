using System;
using System.Collections.Concurrent;
using Newtonsoft.Json.Linq;
using ObdaLin.DEP.SDK.DotNet.Client.DAO;
using ObdaLin.DEP.SDK.DotNet.Client.DAO.Communication;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.WebSocket;
using ObdaLin.DEP.SDK.DotNet.Client.WebSocket.Events;
using Xunit;

namespace ObdaLin.DEP.SDK.DotNet.Client.Tests
{
    /// <summary>The web-socket listener signs in and receives the actions the API pushes.</summary>
    [Collection("dep")]
    public class ListenerTests
    {
        readonly DepFixture fx;
        public ListenerTests(DepFixture fx) { this.fx = fx; }

        static ActionEvent Next(BlockingCollection<ActionEvent> events)
        {
            ActionEvent e;
            Assert.True(events.TryTake(out e, 10000), "no action within 10 s");
            return e;
        }

        [Fact]
        public void Listener_signs_in_and_receives_messages_and_batch_actions()
        {
            var factory = fx.Login();
            Folder folder = factory.Get<FolderDAO>().Create(new Folder(DepFixture.LicenseId, "Socket " + Guid.NewGuid().ToString("N"), ""));
            Assert.True(factory.Get<UserDAO>().Add(new User { id = "admin1" }, folder));

            var events = new BlockingCollection<ActionEvent>();
            var listener = new Listener(factory);
            listener.OnAction += (s, e) => events.Add(e);
            listener.Run();
            Assert.Equal("socket.connection.established", Next(events).action);
            Assert.True(listener.IsConnected());

            Assert.True(factory.Get<MessageDAO>().Send(folder, new JObject { { "action", "folder.compute" }, { "year", 2026 } }));
            ActionEvent message = Next(events);
            Assert.Equal("folder.compute", message.action);
            Assert.Equal(2026, (int)message.data["year"]);

            Batch batch = factory.Get<BatchDAO>().Create(new Batch(folder.id, "", "scan", "scan", 0, ""));
            Assert.True(factory.Get<BatchDAO>().SetReady(batch.id));
            ActionEvent ready = Next(events);
            Assert.Equal("batch.ready", ready.action);
            Assert.Equal(batch.id, ready.Data<WebSocket.OM.Batch>().batch_id);

            listener.Close();
            Assert.Equal("socket.connection.closed", Next(events).action);
            Assert.False(listener.IsConnected());
        }

        [Fact]
        public void Listener_without_a_valid_token_is_never_established()
        {
            var events = new BlockingCollection<ActionEvent>();
            var noToken = new Listener(fx.Server.SocketUrl, "");
            noToken.OnAction += (s, e) => events.Add(e);
            noToken.Run();
            Assert.Equal("socket.connection.error", Next(events).action);

            var badToken = new Listener(fx.Server.SocketUrl, "not-a-token");
            badToken.OnAction += (s, e) => events.Add(e);
            badToken.Run();
            Assert.Equal("socket.connection.refused", Next(events).action);
            Assert.False(badToken.IsConnected());
            badToken.Close();
        }
    }
}
