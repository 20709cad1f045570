/*
 * History entry: file name, status, UBL id, customer reference, and a creation date held as a
 * string.
 */
namespace ObdaLin.DEP.SDK.DotNet.Client.OM.Peppol
{
    public class HistoryFile
    {
        public string name;
        public string status;
        public string ubl_id;
        public string customer_reference;
        public string created_date;

        public HistoryFile() : base()
        { }
    }
}
