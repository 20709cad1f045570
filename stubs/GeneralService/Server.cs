// Stand-in for the Obdalin General Service (see Program.cs): a WCF ServiceHost on 127.0.0.1 with the binding 029's
// DALEngine uses (BasicHttpBinding, TransportCredentialOnly, Basic) at the address DALEngine builds from its url setting.
using System;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using Obdalin.CYTELIO.DAL.ObdalinGeneralService;

namespace GeneralService
{
    public sealed class Server : IDisposable
    {
        readonly ServiceHost host;
        public readonly Service Service;
        public readonly int Port;

        /// <param name="port">0 takes a free port</param>
        /// <param name="storage">the service's directory: files and assemblies it is sent, installed modules</param>
        /// <param name="globalConnection">the global database whose Process rows the DAL writes (may be null: no processes)</param>
        public Server(int port, string storage, string login, string password, string globalConnection, int stepMilliseconds = 1000)
        {
            Port = port != 0 ? port : FreePort();
            Service = new Service(storage, globalConnection, stepMilliseconds);
            host = new ServiceHost(Service);
            var binding = new BasicHttpBinding
            {
                MaxBufferPoolSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                MaxReceivedMessageSize = int.MaxValue
            };
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            binding.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
            host.AddServiceEndpoint(typeof(IGeneralServiceWS), binding, Url);
            var credentials = host.Description.Behaviors.Find<ServiceCredentials>();
            if (credentials == null) host.Description.Behaviors.Add(credentials = new ServiceCredentials());
            credentials.UserNameAuthentication.UserNamePasswordValidationMode = UserNamePasswordValidationMode.Custom;
            credentials.UserNameAuthentication.CustomUserNamePasswordValidator = new Validator(login, password);
        }

        /// <summary>What 029's generalServiceConnection url setting holds.</summary>
        public string BaseUrl => "http://127.0.0.1:" + Port;

        public string Url => BaseUrl + "/ObdalinGeneralServiceWS/Service/ObdalinGeneralServiceWS";

        public void Start() => host.Open();

        public void Dispose()
        {
            Service.Dispose();
            try { host.Close(); } catch { host.Abort(); }
        }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>The one login and password the service is started with.</summary>
        sealed class Validator : UserNamePasswordValidator
        {
            readonly string login, password;
            public Validator(string login, string password) { this.login = login; this.password = password; }

            public override void Validate(string userName, string password)
            {
                if (userName != login || password != this.password)
                    throw new SecurityTokenValidationException("Unknown login or wrong password");
            }
        }
    }
}
