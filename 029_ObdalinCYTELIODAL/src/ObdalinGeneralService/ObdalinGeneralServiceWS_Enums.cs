namespace Obdalin.CYTELIO.DAL.ObdalinGeneralService
{
    // Data contract enums of the General Service proxy (the DTOProcess and DTOModule Type members),
    // with the values of OM.ProcessType and OM.ModuleType.

    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessType", Namespace="http://schemas.datacontract.org/2004/07/Obdalin.GeneralService.Core")]
    public enum ProcessType : short
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ExecuteNow = 1,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Scheduled = 2,
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="ModuleType", Namespace="http://schemas.datacontract.org/2004/07/Obdalin.GeneralService.Core")]
    public enum ModuleType : short
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ExecuteNow = 1,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Scheduled = 2,
    }
}
