/*
 * Starts one local EntityServer per test on a port found by opening and closing a loopback
 * listener, with a fixed email and exchange code. Credential builds a UserCredential for it, valid
 * by default, and Dispose stops the server, so tests wrap it in using.
 */
using System;
using System.Net;
using System.Net.Sockets;
using EntityApiServer;
using Obdalin.Apis.Services;
using Obdalin.CYTELIO.OM;

namespace Obdalin.Apis.Services.Tests
{
    /// <summary>
    /// Starts the entity REST API stand-in on a free 127.0.0.1 port for one test.
    /// </summary>
    internal sealed class EntityApi : IDisposable
    {
        public const string Email = "accounting@example.be";
        public const string ExchangeCode = "exchange-code-1";
        public readonly EntityServer Server;

        /// <summary>
        /// The token lifetime defaults to one hour; a short value lets a test see a token expire.
        /// </summary>
        public EntityApi(int tokenLifetimeSeconds = 3600)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new EntityServer(port, Email, ExchangeCode, TimeSpan.FromSeconds(tokenLifetimeSeconds));
            Server.Start();
        }

        public UserCredential Credential(string email = Email, string code = ExchangeCode)
        {
            return new UserCredential(Server.BaseUrl, email, code);
        }

        public static Customer NewCustomer(string code, string name)
        {
            // The customer has no ids, and its Third has the same code.
            return new Customer { Code = code, Memo = "memo " + code, Third = new Third { Code = code, Name = name } };
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }
}
