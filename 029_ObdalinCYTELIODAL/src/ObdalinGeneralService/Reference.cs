namespace Obdalin.CYTELIO.DAL.ObdalinGeneralService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://Obdalin.ServiceModel.GeneralService", ConfigurationName="ObdalinGeneralService.IGeneralServiceWS")]
    public interface IGeneralServiceWS {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/IsRunning", ReplyAction="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/IsRunningResponse")]
        bool IsRunning();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/IsProcessing", ReplyAction="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/IsProcessingResponse")]
        bool IsProcessing();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/ExecuteProcess", ReplyAction="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/ExecuteProcessRespo" +
            "nse")]
        Obdalin.CYTELIO.DAL.ObdalinGeneralService.DTOExecuteNowStatus ExecuteProcess(System.Guid ProcessId, string[] AssembliesPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/GetProcessParams", ReplyAction="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/GetProcessParamsResp" +
            "onse")]
        Obdalin.CYTELIO.DAL.ObdalinGeneralService.DTOModuleParamsStatus GetProcessParams(System.Guid ModuleId, string path);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/CancelProcess", ReplyAction="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/CancelProcessRespon" +
            "se")]
        Obdalin.CYTELIO.DAL.ObdalinGeneralService.DTOExecuteNowStatus CancelProcess(System.Guid processId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/GetGSDirectory", ReplyAction="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/GetGSDirectoryRespo" +
            "nse")]
        string GetGSDirectory();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/WriteLargeFile", ReplyAction="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/WriteLargeFileRespon" +
            "se")]
        string WriteLargeFile(System.Uri urlFilePath, string path);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/ReadFile", ReplyAction="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/ReadFileResponse")]
        byte[] ReadFile(string path);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/RemoveFile", ReplyAction="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/RemoveFileResponse")]
        bool RemoveFile(string path);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/WriteAssembly", ReplyAction="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/WriteAssemblyRespons" +
            "e")]
        string WriteAssembly(System.Uri url, string path);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/WriteAssemblies", ReplyAction="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/WriteAssembliesRespo" +
            "nse")]
        string[] WriteAssemblies(System.Collections.Generic.Dictionary<System.Uri, string> urls);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/InstallModule", ReplyAction="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/InstallModuleResp" +
            "onse")]
        bool InstallModule(string path);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/InstallModules", ReplyAction="http://Obdalin.ServiceModel.GeneralService/IGeneralServiceWS/InstallModulesRes" +
            "ponse")]
        bool InstallModules(string[] paths);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessQueueStatus", Namespace="http://schemas.datacontract.org/2004/07/Obdalin.GeneralService.Core")]
    public enum ProcessQueueStatus : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Queue = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Queued = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InQueue = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Processing = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Finished = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Canceled = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Killed = 11,
    }
}
