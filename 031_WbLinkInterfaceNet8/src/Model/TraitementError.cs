namespace WbLinkInterfaceNet8.Model
{
    /// <summary>One record of CONFLICTS.RES: an error code and its resolution (a TypeSolution value).</summary>
    internal class TraitementError
    {
        public string ErrorCode { get; set; }
        public int ErrorSoluce { get; set; }
    }
}
