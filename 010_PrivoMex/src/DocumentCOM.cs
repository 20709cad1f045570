/*
 * Declares the COM-visible document class with its scalar, nested and nullable integer properties.
 * The AutoDual class interface exposes the public members to COM clients through a dual interface,
 * and the fixed Guid keeps the class identity the same across builds and registrations. Each
 * nullable integer property has a matching ...ToString method that gives COM callers a string from
 * Tools.NullableToString instead of the nullable value. Most getters carry PreserveSig, so their
 * signatures are exported exactly as declared. The finalizer only clears references to nested
 * objects and arrays.
 */
using System;

namespace PrivoMex
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.Guid("1EE6AA6E-039C-42CC-A0F7-6AD102AA33F4")]
    public partial class DocumentCOM : GetBaseDocumentCOM, BaseDocumentCOM
    {
        #region basic properties

        public Int32 id { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; set; }

        /// <summary>
        /// id is not nullable; wrapping it in Nullable lets it share Tools.NullableToString with
        /// the nullable fields, and the helper always receives a value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string idToString()
        {
            return Tools.NullableToString(new Nullable<Int32>(this.id));
        }

        public string name { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; set; }

        public string ext { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; set; }

        public string date { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; set; }

        /// <summary>
        /// Unlike most properties here, this getter has no PreserveSig attribute; COM callers read
        /// the value through StatusToString.
        /// </summary>
        public Nullable<Int32> status { get; set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string StatusToString()
        {
            return Tools.NullableToString(this.status);
        }

        /// <summary>
        /// Nullable like status; COM callers read it through SourceToString.
        /// </summary>
        public Nullable<Int32> source { get; set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string SourceToString()
        {
            return Tools.NullableToString(this.source);
        }

        public Boolean starred { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; set; }

        public Boolean unread { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; set; }

        public string file_uuid { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; set; }

        /// <summary>
        /// Nullable folder reference; Folder_idToString gives its string form.
        /// </summary>
        public Nullable<Int32> folder_id { get; set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string Folder_idToString()
        {
            return Tools.NullableToString(this.folder_id);
        }

        public Nullable<Int32> type { get; set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string TypeToString()
        {
            return Tools.NullableToString(this.type);
        }

        /// <summary>
        /// Both SDK constructors rely on Tools.CopyOmToCom for this field. The full constructor
        /// then sets it explicitly, to an empty array when the source list is null.
        /// </summary>
        public string[] keywords { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; set; }
        /// <summary>
        /// Returns a new ArrayCOM over the current keywords on each call; the lightweight
        /// constructor does not assign keywords itself.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public ArrayCOM keywordsArray()
        {
            return new ArrayCOM(this.keywords);
        }

        public string notes { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; set; }
        #endregion

        #region advanced

        /// <summary>
        /// Both SDK constructors build this from the source invoice.
        /// </summary>
        public InvoiceCOM invoice { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; set; }

        /// <summary>
        /// Only the full SDK constructor assigns this; it stays null for lightweight documents.
        /// </summary>
        public AccountingCOM accounting { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; set; }

        public string from_accountant { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; set; }

        public string pay_on_date { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; set; }

        /// <summary>
        /// Set by the SDK constructors. It is true for the lightweight source, where journal,
        /// accounting, created_at and pages are not filled. It is false for the full source, for
        /// the parameterless constructor and for a null source.
        /// </summary>
        public bool isLightweightDocument { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; set; }

        #endregion

        #region  undocumented

        /// <summary>
        /// Unlike the other nullable integer properties, this getter carries PreserveSig;
        /// Creator_idToString gives its string form.
        /// </summary>
        public Nullable<Int32> creator_id { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string Creator_idToString()
        {
            return Tools.NullableToString(this.creator_id);
        }

        public string preview { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; set; }

        public string thumb { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; set; }

        /// <summary>
        /// Also carries PreserveSig on its getter; its string form comes from
        /// conversation_idToString.
        /// </summary>
        public Nullable<Int32> conversation_id { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string conversation_idToString()
        {
            return Tools.NullableToString(this.conversation_id);
        }

        public Nullable<Int32> task_id { get; set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string task_idToString()
        {
            return Tools.NullableToString(this.task_id);
        }

        /// <summary>
        /// Nullable status value separate from status; Dep_statusToString gives its string form.
        /// </summary>
        public Nullable<Int32> dep_status { get; set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string Dep_statusToString()
        {
            return Tools.NullableToString(this.dep_status);
        }

        /// <summary>
        /// A stored value filled by the constructors' copy step, not computed from the length of
        /// the pages array.
        /// </summary>
        public Nullable<Int32> page_count { get; set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string Page_countToString()
        {
            return Tools.NullableToString(this.page_count);
        }

        public bool processing { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; set; }

        public bool indexed { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; set; }

        /// <summary>
        /// Nullable reference to another document id; Original_document_idToString gives its string
        /// form.
        /// </summary>
        public Nullable<Int32> original_document_id { get; set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string Original_document_idToString()
        {
            return Tools.NullableToString(this.original_document_id);
        }

        #endregion


        /// <summary>
        /// Runs on the garbage collector's finalizer thread and only drops references to the nested
        /// wrappers and arrays. Scalar and nullable fields keep their values.
        /// </summary>
        ~DocumentCOM()
        {
            warnings = null;
            invoice = null;
            journal = null;
            accounting = null;
            created_at = null;
            payment = null;
            pages = null;
            keywords = null;
        }
    }

}
