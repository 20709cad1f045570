/*
 * Runs MessageQueueHandler against a RabbitMQ broker through the shared HostFixture of the "host"
 * collection. The fixture supplies a handler, queues bound under given routing keys, direct broker
 * access, and a host window inbox that shows what the handler forwards. The tests cover send,
 * receive and subscribe, channel reuse, the delay header, the error texts on bad setup, and the
 * lock that keeps messages away from the host. Subscribed or test messages reach the inbox as one
 * line carrying the upper-cased action and the original message.
 */
using System;
using System.Text;
using Xunit;

namespace Obdalin.MessageQueue.Tests
{
    /// <summary>RabbitMQ messaging from the handler as the host creates it.</summary>
    [Collection("host")]
    public class BrokerTests
    {
        /// <summary>
        /// The collection fixture is created once and shared by every class in the "host"
        /// collection, so tests must tolerate leftovers in shared queues and the inbox.
        /// </summary>
        readonly HostFixture f;
        public BrokerTests(HostFixture f) { this.f = f; }

        [Fact]
        public void SendReceiveAndSubscribe_ReachQueueAndHostWindow()
        {
            // The queue returned here receives messages sent with routing key "broker".
            string queue = f.Queue("broker");
            var handler = f.Handler();
            Assert.True(handler.Connect(f.BrokerHost, f.BrokerPort, "guest", "guest"), handler.LastErrorMessage);
            try
            {
                // The last argument is the delay in milliseconds; 0 adds no x-delay header, as the
                // delay test shows.
                Assert.True(handler.SendMessage("{\"action\":\"hello\",\"n\":1}", "broker", 0));
                Assert.Equal("{\"action\":\"hello\",\"n\":1}", handler.ReceiveMessage(queue, true));
                // A second read on the now-empty queue gives "" rather than blocking.
                Assert.Equal("", handler.ReceiveMessage(queue, true));

                // Earlier lines are cleared so that WaitInbox can match only what this
                // subscription forwards.
                f.ClearInbox();
                handler.SubscribeToMessage(queue, true);
                handler.SendMessage("{\"action\":\"hello\",\"n\":2}", "broker", 0);
                // The action "hello" from the JSON body is upper-cased to HELLO in the forwarded
                // line.
                Assert.Equal("4097 32769 [#ACTION#]:HELLO,[#MESSAGE#]:{\"action\":\"hello\",\"n\":2}", f.WaitInbox("\"n\":2"));
            }
            finally { handler.Disconnect(); }
        }

        [Fact]
        public void RepeatedSendReceiveAndSubscribe_ReuseOneChannelEach()
        {
            // This test declares its own exchange and queue instead of using the fixture's, so it
            // can pass them to Initialize itself.
            const string exchange = "OBDALIN.TESTS.UPPER", queue = "OBDALIN.TESTS.BROKERUPPER";
            using (var c = f.Broker.CreateConnection())
            using (var ch = c.CreateModel())
            {
                // A non-durable direct exchange and a durable queue; the purge clears messages
                // left by earlier runs, since the queue outlives them.
                ch.ExchangeDeclare(exchange, "direct", false, false, null);
                ch.QueueDeclare(queue, true, false, false, null);
                ch.QueuePurge(queue);
                ch.QueueBind(queue, exchange, "brokerupper", null);
            }
            var handler = new MessageQueueHandler();
            handler.Initialize("OBDALIN", exchange, HostFixture.Hwnd, HostFixture.MessageId);
            Assert.True(handler.Connect(f.BrokerHost, f.BrokerPort, "guest", "guest"), handler.LastErrorMessage);
            try
            {
                for (int n = 1; n <= 3; n++)
                {
                    Assert.True(handler.SendMessage("m" + n, "brokerupper", 0));
                    string received = "";
                    // The loop polls up to 100 times and stops at the first non-empty read.
                    for (int i = 0; i < 100 && received == ""; i++) received = handler.ReceiveMessage(queue, true);   // the broker routes the message a moment after the send
                    Assert.Equal("m" + n, received);
                }
                handler.SubscribeToMessage(queue, true);
                // Subscribing twice to the same queue must not add a second channel for it.
                handler.SubscribeToMessage(queue, true);
                // The channel list is private, so reflection reads m_listReceiveChannel by name.
                var channels = (System.Collections.ICollection)typeof(MessageQueueHandler)
                    .GetField("m_listReceiveChannel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(handler);
                Assert.Equal(2, channels.Count);   // one sender channel, one for the queue
            }
            finally { handler.Disconnect(); }
        }

        [Fact]
        public void WrongBrokerPassword_GivesTheConnectError()
        {
            var handler = f.Handler();
            // A wrong password surfaces as the endpoints message and not as a login error text.
            Assert.False(handler.Connect(f.BrokerHost, f.BrokerPort, "guest", "wrong"));
            Assert.Equal("None of the specified endpoints were reachable", handler.LastErrorMessage);
        }

        [Fact]
        public void WithoutInitializeOrConnection_NothingIsOpened()
        {
            var handler = new MessageQueueHandler();
            // Both failures happen without any broker traffic, and each sets its own
            // LastErrorMessage.
            Assert.False(handler.Connect(f.BrokerHost, f.BrokerPort, "guest", "guest"));
            Assert.Equal("No Application name or no exchange name", handler.LastErrorMessage);
            Assert.Equal("", handler.ReceiveMessage("any", true));
            Assert.Equal("No connection retry to connect", handler.LastErrorMessage);
        }

        [Fact]
        public void Delay_IsSentAsXDelayHeaderOnlyWhenPositive()
        {
            string queue = f.Queue("brokerdelay");
            var handler = f.Handler();
            Assert.True(handler.Connect(f.BrokerHost, f.BrokerPort, "guest", "guest"), handler.LastErrorMessage);
            try
            {
                handler.SendMessage("a", "brokerdelay", 500);
                handler.SendMessage("b", "brokerdelay", 0);
                // f.Get reads the queue in send order, so the first message is the delayed one.
                var delayed = f.Get(queue);
                Assert.Equal(500, Convert.ToInt32(delayed.BasicProperties.Headers["x-delay"]));
                // The ?. and ?? cover a message that has no headers at all, which counts the same
                // as having no x-delay.
                Assert.False(f.Get(queue).BasicProperties.Headers?.ContainsKey("x-delay") ?? false);
            }
            finally { handler.Disconnect(); }
        }

        [Fact]
        public void ReceivedMessages_GoToTheConsoleWhenSendingToTheHostIsLocked()
        {
            var handler = f.Handler();
            f.ClearInbox();
            // While the lock is on, the test message does not reach the host inbox, so WaitInbox
            // for it times out after 200 ms and gives null.
            handler.LockSendinMessageToSoftware = true;
            handler.TestSendinMessageToApplication("locked");
            handler.LockSendinMessageToSoftware = false;
            handler.TestSendinMessageToApplication("open");
            Assert.Equal("4097 32769 [#ACTION#]:TEST,[#MESSAGE#]:open", f.WaitInbox("open"));
            Assert.Null(f.WaitInbox("locked", 200));
        }
    }
}
