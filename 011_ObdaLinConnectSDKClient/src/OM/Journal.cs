namespace ObdaLin.Connect.SDK.Client.OM
{
    /// <summary>
    /// Journal object
    /// </summary>
    public class Journal : IOM
    {
        public string name;
        public int type;
    }
}
