namespace Obdalin.DataExchange.WoWFileWebService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WoWFileWebService.IWowFileService")]
    public interface IWowFileService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWowFileService/Login", ReplyAction="http://tempuri.org/IWowFileService/LoginResponse")]
        bool Login([System.ServiceModel.MessageParameterAttribute(Name="login")] string login1, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWowFileService/LoginMetro", ReplyAction="http://tempuri.org/IWowFileService/LoginMetroResponse")]
        bool LoginMetro();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWowFileService/LogOff", ReplyAction="http://tempuri.org/IWowFileService/LogOffResponse")]
        bool LogOff();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWowFileService/IsLoggedIn", ReplyAction="http://tempuri.org/IWowFileService/IsLoggedInResponse")]
        bool IsLoggedIn();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWowFileService/StartTransfert", ReplyAction="http://tempuri.org/IWowFileService/StartTransfertResponse")]
        bool StartTransfert(int size);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWowFileService/SendData", ReplyAction="http://tempuri.org/IWowFileService/SendDataResponse")]
        bool SendData(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWowFileService/FinishTransfert", ReplyAction="http://tempuri.org/IWowFileService/FinishTransfertResponse")]
        bool FinishTransfert(int root, string path);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWowFileService/FinishTransfertMetro", ReplyAction="http://tempuri.org/IWowFileService/FinishTransfertMetroResponse")]
        bool FinishTransfertMetro(string path, string fileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWowFileService/RemoveFile", ReplyAction="http://tempuri.org/IWowFileService/RemoveFileResponse")]
        bool RemoveFile(int root, string path);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWowFileService/GetFiles", ReplyAction="http://tempuri.org/IWowFileService/GetFilesResponse")]
        string[] GetFiles(int root, string path);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWowFileService/GetDirectories", ReplyAction="http://tempuri.org/IWowFileService/GetDirectoriesResponse")]
        string[] GetDirectories(int root, string path);
    }
}
