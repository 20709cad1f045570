/*
 * Connects a WebSocket client to a host, sends one connection request carrying an access token,
 * then reads text messages in a loop and raises an action event for each one that names an action.
 * Host and token come from the constructor or, when no host was given, from a factory refresh and
 * its stored WebSocket record. Run calls bind first and reports "socket.connection.error" when no
 * token results. Close cancels the token source that bind created.
 */
using System;
using System.Text;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using PrineRex.DAO;
using PrineRex.Tools;
using Newtonsoft.Json.Linq;
using PrineRex.WebSocket.OM;
using PrineRex.Events;

namespace PrineRex.WebSocket
{
    public class Listener: IListener
    {
        /// <summary>
        /// Reset before each connect and set after the first send, so the connection request goes
        /// out once per Run.
        /// </summary>
        protected bool isRequestConnectionSent;
        protected Factory factory;
        protected string access_token;
        protected string host;
        /// <summary>
        /// Replaced by every bind; it stays null until Run first calls bind, so Close before that
        /// does nothing.
        /// </summary>
        protected CancellationTokenSource cancelToken;

        public Listener(string host, string access_token): base()
        {
            this.host = host;
            this.access_token = access_token;
        }

        public Listener(Factory factory)
        {
            this.factory = factory;
        }

        public override void Close()
        {
            if (cancelToken != null)
            {
                cancelToken.Cancel();
            }
        }

        protected bool bind()
        {
            cancelToken = new CancellationTokenSource();

            // The lookup runs only when no host is set and Refresh(false) returns true; a
            // constructor-supplied host keeps its constructor token.
            if (String.IsNullOrEmpty(host) && factory != null && factory.Refresh(false))
            {
                PrineRex.OM.WebSocket ws = factory.Get<WebSocketDAO>().Get();
                if (ws != null)
                {
                    host = ws.host;
                    access_token = factory.Connection.Auth.access_token;
                }
            }

            // Only the token is checked; an empty host passes here and fails later at the Uri
            // constructor, which the catch reports as an error.
            if (String.IsNullOrEmpty(access_token))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Start the listener receptor endpoint.
        /// </summary>
        override public async void Run()
        {
            if (!bind())
            {
                this.FireAction(new ActionEvent("socket.connection.error", null));
                return;
            }

            try
            {
                ClientWebSocket ws = new ClientWebSocket();
                Uri uri = new Uri(host);
                isRequestConnectionSent = false;
                await ws.ConnectAsync(uri, cancelToken.Token);
                while (ws.State == WebSocketState.Open)
                {
                    if (!isRequestConnectionSent)
                    {
                        await sendString(ws, JTools.Serialize(new OM.Connection(access_token)), cancelToken.Token);
                        isRequestConnectionSent = true;
                    }

                    string data = await readString(ws, cancelToken.Token);
                    if (!string.IsNullOrEmpty(data))
                    {
                        // The text is parsed twice: once as a Message to read its action, then as
                        // a JObject so handlers get the full payload.
                        OM.Message message = JTools.Deserialize<OM.Message>(data);
                        if (!string.IsNullOrEmpty(message.action))
                        {
                            this.FireAction(new ActionEvent(message.action, JTools.Deserialize<JObject>(data)));
                        }
                    }
                }
                await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "close", cancelToken.Token);
            }
            catch (OperationCanceledException ex)
            {
                // A cancelled token here marks a shutdown requested through Close, reported as
                // closed rather than as an error.
                if (ex.CancellationToken.IsCancellationRequested)
                {
                    this.FireAction(new ActionEvent("socket.connection.closed", null));
                    return;
                }
                this.FireAction(new ActionEvent("socket.connection.error", null));
            }
            catch
            {
                this.FireAction(new ActionEvent("socket.connection.error", null));
            }
        }

        /// <summary>
        /// Send a string to host.
        /// </summary>
        protected Task sendString(ClientWebSocket ws, String data, CancellationToken cancellation)
        {
            // The whole string is sent as one text message, with endOfMessage set to true.
            var encoded = Encoding.UTF8.GetBytes(data);
            var buffer = new ArraySegment<Byte>(encoded, 0, encoded.Length);
            return ws.SendAsync(buffer, WebSocketMessageType.Text, true, cancellation);
        }

        /// <summary>
        /// Receive a string from host.
        /// </summary>
        protected async Task<string> readString(ClientWebSocket ws, CancellationToken cancellation)
        {
            // The 8192-byte buffer is reused, and each received chunk is appended to the stream
            // until EndOfMessage. For example, a 20000-byte message needs at least three receives.
            var buffer = new ArraySegment<byte>(new byte[8192]);
            WebSocketReceiveResult result = null;
            using (var ms = new MemoryStream())
            {
                do
                {
                    result = await ws.ReceiveAsync(buffer, cancellation);
                    ms.Write(buffer.Array, buffer.Offset, result.Count);
                }
                while (!result.EndOfMessage);

                // Rewinding is needed because the stream position sits at the end after the
                // writes, so ReadToEnd would otherwise return an empty string.
                ms.Seek(0, SeekOrigin.Begin);

                using (var reader = new StreamReader(ms, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
