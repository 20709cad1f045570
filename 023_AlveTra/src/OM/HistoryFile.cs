namespace AlveTra.OM
{
    /// <summary>
    /// Class HistoryFile
    /// </summary>
    public class HistoryFile
    {
        /// <summary>
        /// UBL file name
        /// </summary>
        public string name;

        /// <summary>
        /// Import status
        /// </summary>
        public string status;

        /// <summary>
        /// UBL ID of file
        /// </summary>
        public string ubl_id;

        /// <summary>
        /// Reference sent in integration with our system
        /// </summary>
        public string customer_reference;

        /// <summary>
        /// date time of integration
        /// </summary>
        public string created_date;
    }
}
