/*
 * Exposes a document-list query, a notification-count summary and its activity entries to COM
 * clients, and moves data between them and the SDK's object-model types. The query class declares
 * no fields of its own: each property accessor derives a key from its own runtime method name and
 * passes it to the base class's GetProperty or PropertyModified. GetOmObj later builds a fresh SDK
 * query from that state through Tools.CopyComToOm. The notification and activity classes are plain
 * field holders that their internal constructors fill from SDK objects through Tools.CopyOmToCom,
 * and the activity list is rebuilt as ActivityCOM wrappers.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ObdaLin.Connect.SDK.Client.OM;

namespace PrivoMex
{
    /// <summary>
    /// ComVisible and AutoDual let COM clients call the class both through a vtable interface and
    /// late-bound through IDispatch. The fixed Guid is the class identifier that registered clients
    /// use, so changing it breaks existing registrations.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("9948EC19-3320-42D0-A38C-7CBD62A58AD9")]
    public class ListDocumentQueryCOM : DataPropertiesManagement
    {
        /// <summary>
        /// Property accessors compile to methods named get_acc_journal and set_acc_journal, so
        /// Substring(4) strips the four-character prefix and gives the key "acc_journal" for both
        /// reading and writing. Renaming a property therefore also changes the key its value is
        /// stored under.
        /// </summary>
        public string acc_journal { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public string acc_period { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public string acc_period_date { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public string order_field { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public string order_direction { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public string name { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public string filename { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        /// <summary>
        /// The int and bool properties from here down use the same key pattern. The type argument
        /// given to GetProperty decides the type the getter asks the base class for, so a
        /// property's declared type and that argument must change together.
        /// </summary>
        public int acc_doc_nr { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public int folder_id { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public int status { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public int type { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public int dep_status { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public int source { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public int invoice_type { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public int payment_status { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public int payment_with { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public int page { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public int journal_id { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public int per_page { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public bool minimal { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<bool>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public bool unread { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<bool>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public bool starred { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<bool>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public bool has_task { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<bool>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public bool has_conversation { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<bool>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public bool trash { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<bool>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        /// <summary>
        /// cursor, limit and previous use the same name-derived keys, for example "per_page" above
        /// and "cursor" here, so any caller that sets values by string must spell keys exactly like
        /// these property names.
        /// </summary>
        public int cursor { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public int limit { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        public int previous { [MethodImpl(MethodImplOptions.PreserveSig)] get => this.GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); [MethodImpl(MethodImplOptions.PreserveSig)] set => PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }

        /// <summary>
        /// COM can only create a class that has a public parameterless constructor. Nothing is
        /// initialised here because all property state lives in the base class.
        /// </summary>
        public ListDocumentQueryCOM()
        {

        }

        /// <summary>
        /// Builds a new SDK query on every call and passes it, together with this object, to
        /// Tools.CopyComToOm. The result is whatever that helper transfers from the current
        /// property state onto the fresh query.
        /// </summary>
        internal ObdaLin.Connect.SDK.Client.DAO.DocumentDAO.ListDocumentQuery GetOmObj()
        {
            ObdaLin.Connect.SDK.Client.DAO.DocumentDAO.ListDocumentQuery q = new ObdaLin.Connect.SDK.Client.DAO.DocumentDAO.ListDocumentQuery();
            Tools.CopyComToOm(q, this);
            return q;
        }

        /// <summary>
        /// Lets late-bound COM callers assign a value by key string instead of through a typed
        /// property. The name and value go unchanged to the base class's SetPropertyData, so keys
        /// take the same form the accessors derive, such as "journal_id".
        /// </summary>
        public void SetProperty(string property, object value)
        {
            this.SetPropertyData(property, value);
        }
    }

    /// <summary>
    /// Holds notification counters and the list of recent activities for COM clients. It uses the
    /// same COM registration attributes as the query class, with its own fixed Guid.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("71BE0892-9285-4EA1-907E-41BF7197BE14")]
    public class NotificationCountCOM
    {
        /// <summary>
        /// Backing fields for the properties below. Each count starts at 0 and _activities starts
        /// as null until a setter or the internal constructor fills them.
        /// </summary>
        private int _documents;
        private int _invoices;
        private int _messages;
        private int _threads;
        private int _tasks;
        private int _tasksOverdue;
        private int _tasksUncompleted;
        private int _customerDeskDocuments;
        private int _customerDocumentsToApprove;
        private ActivityCOM[] _activities;

        public int documents { [MethodImpl(MethodImplOptions.PreserveSig)] get => _documents; [MethodImpl(MethodImplOptions.PreserveSig)] set => _documents = value; }
        public int invoices { [MethodImpl(MethodImplOptions.PreserveSig)] get => _invoices; [MethodImpl(MethodImplOptions.PreserveSig)] set => _invoices = value; }
        public int messages { [MethodImpl(MethodImplOptions.PreserveSig)] get => _messages; [MethodImpl(MethodImplOptions.PreserveSig)] set => _messages = value; }
        public int threads { [MethodImpl(MethodImplOptions.PreserveSig)] get => _threads; [MethodImpl(MethodImplOptions.PreserveSig)] set => _threads = value; }
        public int tasks { [MethodImpl(MethodImplOptions.PreserveSig)] get => _tasks; [MethodImpl(MethodImplOptions.PreserveSig)] set => _tasks = value; }
        public int tasksOverdue { [MethodImpl(MethodImplOptions.PreserveSig)] get => _tasksOverdue; [MethodImpl(MethodImplOptions.PreserveSig)] set => _tasksOverdue = value; }
        public int tasksUncompleted { [MethodImpl(MethodImplOptions.PreserveSig)] get => _tasksUncompleted; [MethodImpl(MethodImplOptions.PreserveSig)] set => _tasksUncompleted = value; }
        public int customerDeskDocuments { [MethodImpl(MethodImplOptions.PreserveSig)] get => _customerDeskDocuments; [MethodImpl(MethodImplOptions.PreserveSig)] set => _customerDeskDocuments = value; }
        public int customerDocumentsToApprove { [MethodImpl(MethodImplOptions.PreserveSig)] get => _customerDocumentsToApprove; [MethodImpl(MethodImplOptions.PreserveSig)] set => _customerDocumentsToApprove = value; }
        public ActivityCOM[] activities { [MethodImpl(MethodImplOptions.PreserveSig)] get => _activities; [MethodImpl(MethodImplOptions.PreserveSig)] set => _activities = value; }


        /// <summary>
        /// Passes the activities to ArrayCOM as object[]. Array covariance makes this a reference
        /// conversion, so the same array is handed over rather than a copy. A null activities value
        /// is passed on as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ArrayCOM ActivitiesArray()
        {

            object[] data = this.activities;

            return new ArrayCOM(data);
        }


        /// <summary>
        /// Public parameterless constructor so COM clients can create an empty instance. All counts
        /// stay 0 and activities stays null until they are set.
        /// </summary>
        public NotificationCountCOM()
        {

        }

        /// <summary>
        /// Runs Tools.CopyOmToCom on this object and the SDK object first, then builds one
        /// ActivityCOM per SDK activity, keeping their order. Because it comes after the copy, the
        /// final assignment decides the activities value whatever the copy left there. An empty SDK
        /// list gives an empty array, while a null one makes the foreach throw
        /// NullReferenceException.
        /// </summary>
        internal NotificationCountCOM(ObdaLin.Connect.SDK.Client.OM.NotificationCount notificationCount)
        {
            Tools.CopyOmToCom(this, notificationCount);
            List<ActivityCOM> l = new List<ActivityCOM>();
            foreach (var item in notificationCount.activities)
            {
                l.Add(new ActivityCOM(item));
            }

            this.activities = l.ToArray();
        }
    }

    /// <summary>
    /// Holds one activity entry (id, creation value, author, type and content) in COM-visible form,
    /// either built by COM clients or converted from the SDK's NotificationCount.Activity.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("648DA93D-BEC0-4CE1-8FBA-B1D9B3BC4AA9")]
    public class ActivityCOM
    {
        private int _id;
        private int _created_at;
        private int _author;
        private string _type;
        private string _content;

        public int id { [MethodImpl(MethodImplOptions.PreserveSig)] get => _id; [MethodImpl(MethodImplOptions.PreserveSig)] set => _id = value; }
        public int created_at { [MethodImpl(MethodImplOptions.PreserveSig)] get => _created_at; [MethodImpl(MethodImplOptions.PreserveSig)] set => _created_at = value; }
        public int author { [MethodImpl(MethodImplOptions.PreserveSig)] get => _author; [MethodImpl(MethodImplOptions.PreserveSig)] set => _author = value; }
        public string type { [MethodImpl(MethodImplOptions.PreserveSig)] get => _type; [MethodImpl(MethodImplOptions.PreserveSig)] set => _type = value; }
        public string content { [MethodImpl(MethodImplOptions.PreserveSig)] get => _content; [MethodImpl(MethodImplOptions.PreserveSig)] set => _content = value; }

        /// <summary>
        /// Needed for COM creation. A new instance has 0 in every int field and null in both
        /// strings.
        /// </summary>
        public ActivityCOM()
        {

        }

        /// <summary>
        /// Filled only through Tools.CopyOmToCom, with no other steps. Any field the helper does
        /// not set keeps its default of 0 or null.
        /// </summary>
        internal ActivityCOM(ObdaLin.Connect.SDK.Client.OM.NotificationCount.Activity activity)
        {
            Tools.CopyOmToCom(this, activity);
        }

    }
}
