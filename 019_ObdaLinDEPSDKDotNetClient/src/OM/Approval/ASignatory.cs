namespace ObdaLin.DEP.SDK.DotNet.Client.OM.Approval
{
    /// <summary>
    /// An approval signatory model.
    /// </summary>
    public class ASignatory
    {
        /// <summary>
        /// Field names keep their PascalCase form.
        /// </summary>
        public string FirstName;
        public string Name;
        public string ApprovalStamp;
    }
}
