namespace Obdalin.DataExchange.WoWFileWebService {

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class WowFileServiceClient : System.ServiceModel.ClientBase<Obdalin.DataExchange.WoWFileWebService.IWowFileService>, Obdalin.DataExchange.WoWFileWebService.IWowFileService
    {
        public WowFileServiceClient()
        {
        }

        public WowFileServiceClient(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }

        public WowFileServiceClient(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public WowFileServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public WowFileServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        public bool Login(string login1, string password)
        {
            return base.Channel.Login(login1, password);
        }

        public bool LoginMetro()
        {
            return base.Channel.LoginMetro();
        }

        public bool LogOff()
        {
            return base.Channel.LogOff();
        }

        public bool IsLoggedIn()
        {
            return base.Channel.IsLoggedIn();
        }

        public bool StartTransfert(int size)
        {
            return base.Channel.StartTransfert(size);
        }

        public bool SendData(byte[] data)
        {
            return base.Channel.SendData(data);
        }

        public bool FinishTransfert(int root, string path)
        {
            return base.Channel.FinishTransfert(root, path);
        }

        public bool FinishTransfertMetro(string path, string fileName)
        {
            return base.Channel.FinishTransfertMetro(path, fileName);
        }

        public bool RemoveFile(int root, string path)
        {
            return base.Channel.RemoveFile(root, path);
        }

        public string[] GetFiles(int root, string path)
        {
            return base.Channel.GetFiles(root, path);
        }

        public string[] GetDirectories(int root, string path)
        {
            return base.Channel.GetDirectories(root, path);
        }
    }
}
