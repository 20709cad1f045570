/*
 * Defines COM-visible wrappers for SDK dashboard data and for a document and page pair, each with
 * a fixed GUID and an AutoDual class interface, so COM clients can bind to them early or late.
 */
using System.Runtime.InteropServices;
using ObdaLin.Connect.SDK.Client.OM;

namespace PrivoMex
{
    /// <summary>
    /// The class is public and marked ComVisible, so it is exposed to COM clients.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("B704187A-1CCB-4CBE-988F-04CDAC8B1434")]
    public class DashboardCOM
    {
        private string path_;
        public string path
        {
            get { return this.path_; }
            // The internal setter means COM clients and other assemblies can only read path,
            // version and end_version; only code in this assembly, such as the Dashboard
            // constructor, can set them.
            internal set { this.path_ = value; }
        }

        private string version_;
        public string version
        {
            get { return this.version_; }
            internal set { this.version_ = value; }
        }

        private string end_version_;
        public string end_version
        {
            get { return this.end_version_; }
            internal set { this.end_version_ = value; }
        }
        
        /// <summary>
        /// Lets COM clients create an instance; its three fields then stay null, since their
        /// setters are internal.
        /// </summary>
        public DashboardCOM()
        {
        }

        internal DashboardCOM(Dashboard dashboard)
        {
            Tools.CopyOmToCom(this, dashboard);
        }
    }

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("9F903FBE-1801-468D-80C3-16A55F51009B")]
    public class DecombineInfoCOM
    {
        private int document_id_ = default;
        public int document_id
        {
            get { return this.document_id_; }
            set { this.document_id_ = value; }
        }

        public string Document_idToString()
        {
            return Tools.NullableToString(this.document_id);
        }

        private string page_id_ = default;
        public string page_id
        {
            get { return this.page_id_; }
            set { this.page_id_ = value; }
        }
    }
}
