/*
 * Client-side websocket listener: Run resolves a host and bearer token, opens a ClientWebSocket,
 * sends a handshake once, then reads whole text messages in a loop and raises each one carrying an
 * action as an event. Close cancels the shared token, which ends any pending socket call and makes
 * Run report a closed connection; other failures are reported as socket.connection.error. Two
 * flags track handshake and acknowledgement and are reset by both Close and Run's exit, and Send
 * writes on the same socket while Run holds it open.
 */
using System;
using System.IO;
using System.Text;
using System.Net.WebSockets;
using System.Threading;
using ObdaLin.DEP.SDK.DotNet.Client.WebSocket.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;
using System.Threading.Tasks;
using ObdaLin.DEP.SDK.DotNet.Client.WebSocket.Events;
using Newtonsoft.Json.Linq;
using ObdaLin.DEP.SDK.DotNet.Client.DAO;

namespace ObdaLin.DEP.SDK.DotNet.Client.WebSocket
{
    /// <summary>
    /// Websocket listener custom implementation
    /// 
    /// https://docs.microsoft.com/fr-fr/dotnet/api/system.net.websockets.clientwebsocket?view=netframework-4.8
    /// </summary>
    public class Listener : IListener
    {
        /// <summary>
        /// Set once the handshake is sent on the current connection, so it goes out a single time
        /// per run.
        /// </summary>
        protected bool isRequestConnectionSent;
        /// <summary>
        /// True only after the server answers with socket.connection.established; an open socket
        /// alone does not make IsConnected true.
        /// </summary>
        protected bool isConnected;
        protected Factory factory;
        protected string access_token;
        protected string host;
        /// <summary>
        /// Recreated by each bind, so Close cancels only the run in progress.
        /// </summary>
        protected CancellationTokenSource cancelToken;
        protected ClientWebSocket ws;

        /// <summary>
        /// With host and token given here, bind never consults a factory.
        /// </summary>
        public Listener(string host, string access_token)
        {
            this.host = host;
            this.access_token = access_token;
        }

        public Listener(Factory factory) : base()
        {
            this.factory = factory;
        }

        /// <summary>
        /// Must be use to close de client listener. Otherwise on the next start it will be block.
        /// </summary>
        public override void Close()
        {
            if (cancelToken != null)
            {
                // Cancelling makes a pending connect, send or receive throw
                // OperationCanceledException, which Run turns into socket.connection.closed.
                cancelToken.Cancel();
            }
            this.isConnected = false;
            this.isRequestConnectionSent = false;
        }

        /// <summary>
        /// Prepare the client, compare to recover the endpoint url and the authorization (access_token)
        /// </summary>
        protected bool bind()
        {
            // A fresh source per run, since a cancelled source cannot be reset.
            cancelToken = new CancellationTokenSource();
            // The factory is asked only when no host is known: Refresh(false) must return true,
            // then the host comes from WebSocketDAO and the token from the factory's current auth.
            if (string.IsNullOrEmpty(this.host))
            {
                if (this.factory != null && this.factory.Refresh(false) == true)
                {
                    ObdaLin.DEP.SDK.DotNet.Client.OM.WebSocket e = this.factory.Get<WebSocketDAO>().Get();
                    if (e != null)
                    {
                        this.host = e.host;
                        this.access_token = this.factory.Connection.Auth.access_token;
                    }
                }
            }

            // Without a token no handshake can be built, so Run reports socket.connection.error
            // before opening any socket.
            if (string.IsNullOrEmpty(this.access_token)) return false;

            return true;
        }

        /// <summary>
        /// On connection after sending the bearer token, the server has to send a response in order to access all messages.
        /// </summary>
        public virtual Message GetHandShakeMessage()
        {
            // Virtual so a subclass can send a different first message; the default carries the
            // bearer token.
            return new OM.Connection(this.access_token);
        }

        /// <summary>
        /// If the server has been acknowledge the request from the client.
        /// </summary>
        public bool IsConnected()
        {
            if (this.ws != null && this.ws.State == WebSocketState.Open && this.isConnected == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Main listener method
        /// </summary>
        public async override void Run()
        {
            // Run is async void, so callers cannot await it; its outcomes arrive only through
            // FireAction events.
            bool result = this.bind();
            if (result == false)
            {
                this.FireAction("socket.connection.error");
                return;
            }

            //Client
            try
            {
                this.ws = new ClientWebSocket();
                Uri uri = new Uri(this.host);

                await this.ws.ConnectAsync(uri, this.cancelToken.Token);
                // Each pass sends the handshake if still pending, then waits for one complete
                // message; the loop ends when the server or Close moves the socket out of Open.
                while (this.ws.State == WebSocketState.Open)
                {
                    if (this.isRequestConnectionSent == false)
                    {
                        //Send connection request.
                        await this.sendString(this.ws, JTools.Serialize(this.GetHandShakeMessage()), this.cancelToken.Token);
                        this.isRequestConnectionSent = true;
                    }

                    String data = await this.readString(this.ws, this.cancelToken.Token);
                    if (String.IsNullOrEmpty(data) == false)
                    {
                        // Messages without an action are dropped; those with one are raised with
                        // the whole payload parsed again as a JObject, so handlers see every
                        // field, not only action.
                        Message message = JTools.Deserialize<Message>(data);
                        if (String.IsNullOrEmpty(message.action) == false)
                        {
                            if (message.action.CompareTo("socket.connection.established") == 0)
                            {
                                this.isConnected = true;
                            }

                            this.FireAction(new ActionEvent(message.action, JTools.Deserialize<JObject>(data)));
                        }
                    }
                }

                await this.ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "close", this.cancelToken.Token);
            }
            catch (OperationCanceledException e)
            {
                // A cancel from Close counts as a normal closure; any other cancellation is
                // reported as an error. Mono's ClientWebSocket throws without the token, so the
                // listener's own source is asked too.
                if (e.CancellationToken.IsCancellationRequested == true || this.cancelToken.IsCancellationRequested)
                {
                    this.FireAction("socket.connection.closed");
                }
                else
                {
                    this.FireAction("socket.connection.error");
                }
            }
            catch (Exception)
            {
                // Any other failure, such as a malformed host URI or a dropped connection, is
                // reported as an error.
                this.FireAction("socket.connection.error");
            }
            finally
            {
                // Cleared on every exit path so a later Run starts with a new handshake.
                this.isConnected = false;
                this.isRequestConnectionSent = false;
            }
        }

        public void Send(WebSocket.OM.Message message)
        {
            // Depends on ws and cancelToken created by Run; the JSON goes out as one text frame,
            // and the call returns without waiting for the send to finish.
            String json = JTools.Serialize(message);

            try
            {
                this.sendString(ws, json, this.cancelToken.Token);
            }
            catch (Exception)
            {

            }
        }

        protected Task sendString(ClientWebSocket ws, string data, CancellationToken cancellation)
        {
            // The whole string is encoded as UTF-8 and sent as a single frame with endOfMessage
            // set.
            var encoded = Encoding.UTF8.GetBytes(data);
            var buffer = new ArraySegment<Byte>(encoded, 0, encoded.Length);
            return ws.SendAsync(buffer, WebSocketMessageType.Text, true, cancellation);
        }

        protected async Task<string> readString(ClientWebSocket ws, CancellationToken cancellation)
        {
            // Receives chunks of up to 8192 bytes into a stream until EndOfMessage, so a
            // 20000-byte message needs at least three reads (8192, 8192, 3616) before it is
            // decoded as UTF-8.
            var buffer = new ArraySegment<Byte>(new Byte[8192]);
            WebSocketReceiveResult result = null;
            using (var ms = new MemoryStream())
            {
                do
                {
                    result = await ws.ReceiveAsync(buffer, cancellation);
                    ms.Write(buffer.Array, buffer.Offset, result.Count);
                }
                while (!result.EndOfMessage);

                ms.Seek(0, SeekOrigin.Begin);
                using (var reader = new StreamReader(ms, Encoding.UTF8))
                    return reader.ReadToEnd();
            }
        }
    }
}
