/*
 * Holds document search criteria set by COM clients and turns them into an SDK
 * SearchDocumentQuery. Each property reads and writes its value through the inherited GetProperty
 * and PropertyModified, keyed by the property's own name, so the base class keeps the stored
 * values. GetOmObj then creates a new SDK query and passes it, together with this object, to
 * Tools.CopyComToOm, so criteria should be assigned before GetOmObj is called.
 */
using System.Runtime.InteropServices;

namespace PrivoMex
{
    /// <summary>
    /// ComVisible with AutoDual and a fixed Guid lets COM callers create this class by its identity
    /// and bind to its properties either early or late.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("E1A4A5BC-5760-40D8-B9F1-606060A30D69")]
    public class SearchDocumentQueryCOM : DataPropertiesManagement
    {
        /// <summary>
        /// The key comes from the accessor's runtime method name. The getter is named get_q and the
        /// setter set_q, and Substring(4) strips the four-character prefix to leave q. Renaming a
        /// property therefore renames its key, and every property below relies on the same pattern.
        /// </summary>
        public string q { get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        public string vat { get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        public string acc_third_code { get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        public string upload_date_start { get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        public string upload_date_end { get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        public string invoice_date_start { get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        public string invoice_date_end { get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        public string invoice_due_date_start { get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        public string invoice_due_date_end { get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        public string order_field { get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        public string order_direction { get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        /// <summary>
        /// Int, bool and float properties follow the same pattern, with GetProperty asked for the
        /// property's own type. The value read back for a criterion that was never set comes from
        /// GetProperty.
        /// </summary>
        public int status { get { return GetProperty<int>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        public int type { get { return GetProperty<int>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        public int acc_doc_nr { get { return GetProperty<int>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        public int acc_doc_date { get { return GetProperty<int>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        public int per_page { get { return GetProperty<int>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        public int folder_id { get { return GetProperty<int>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        public bool unread { get { return GetProperty<bool>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        public bool starred { get { return GetProperty<bool>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        public bool has_conversation { get { return GetProperty<bool>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        public bool has_task { get { return GetProperty<bool>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }
        /// <summary>
        /// amount is the only float criterion, so GetProperty is asked for a float here.
        /// </summary>
        public float amount { get { return GetProperty<float>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); } set { PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); } }

        /// <summary>
        /// COM activation needs this public parameterless constructor. No criteria are set until
        /// the client assigns properties.
        /// </summary>
        public SearchDocumentQueryCOM()
        {
        }

        /// <summary>
        /// Each call constructs a new SDK query rather than reusing one. Because the method is
        /// internal, only .NET code in this assembly can reach it, not COM clients.
        /// </summary>
        internal ObdaLin.Connect.SDK.Client.DAO.DocumentDAO.SearchDocumentQuery GetOmObj()
        {
            ObdaLin.Connect.SDK.Client.DAO.DocumentDAO.SearchDocumentQuery ret = new ObdaLin.Connect.SDK.Client.DAO.DocumentDAO.SearchDocumentQuery();
            // The helper receives the new SDK query first and this COM object second, with the
            // generic argument naming this class.
            Tools.CopyComToOm<SearchDocumentQueryCOM>(ret, this);
            return ret;
        }
    }
}
