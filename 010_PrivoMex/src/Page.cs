/*
 * Defines COM-visible page classes in two kinds. The read-side classes, PageDocCOM and PageCOM,
 * hold plain field-backed values and are filled from SDK OM objects through internal constructors.
 * The write-side classes, SetPageDocCOM and SetPageCOM, keep no fields of their own and route each
 * property through the DataPropertiesManagement base, keyed by property name. A COM client sets
 * values through properties or SetProperty, and SetPageCOM.GetOmObj then copies them into a new OM
 * Page, adding a nested FileEx only when the file property was modified.
 */
using System.Reflection;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    /// <summary>
    /// AutoDual exposes the public members through a class interface that clients can call early-
    /// or late-bound. The fixed Guid is the class identifier, so changing it cuts off clients
    /// registered against the old one.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("EC7D9FB7-A8AE-4EE9-A363-4C8AFFF874CA")]
    public class SetPageDocCOM : DataPropertiesManagement, SetPageDoc
    {
        /// <summary>
        /// Values live in the base class. The accessor's own name, get_id or set_id, has its
        /// four-character prefix cut off by Substring(4), which leaves the key "id" for GetProperty
        /// and PropertyModified. Renaming the property therefore renames the key too.
        /// </summary>
        public int id
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }

        /// <summary>
        /// Uses the same name-derived key scheme as id, here giving the key "position".
        /// </summary>
        public int position
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        /// <summary>
        /// Same scheme again; the accessors yield the key "ocr" and read the stored value as a
        /// string.
        /// </summary>
        public string ocr
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }

        /// <summary>
        /// A public parameterless constructor is what lets COM clients create the object directly.
        /// </summary>
        public SetPageDocCOM() { }
        #region Setters
        /// <summary>
        /// Writes a value by a name chosen at run time through SetPropertyData, for clients that
        /// cannot call a property by name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public void SetProperty(string propertyName, object value)
        {
            SetPropertyData(propertyName, value);
        }

        #endregion

    }


    /// <summary>
    /// Read-side page holder with ordinary backing fields. Nothing is tracked, so setting a
    /// property only overwrites the field.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("096B7BF1-1898-4175-9B5E-9FDEDBFAB049")]
    public class PageDocCOM : PageDoc
    {
        #region id
        private int _id;
        public int id
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return _id; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { _id = value; }
        }
        /// <summary>
        /// Returns id as text through Tools.NullableToString for COM clients.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string idToString()
        {
            return Tools.NullableToString(id);
        }
        #endregion

        #region preview
        private string _preview;
        public string preview
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return _preview; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { _preview = value; }
        }

        #endregion

        #region thumb
        private string _thumb;
        public string thumb
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return _thumb; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { _thumb = value; }
        }

        #endregion

        public PageDocCOM() { }
        /// <summary>
        /// Internal, so only code in this assembly builds it from an OM PageDoc; COM clients get
        /// the empty constructor.
        /// </summary>
        internal PageDocCOM(ObdaLin.Connect.SDK.Client.OM.PageDoc pageDoc)
        {
            // A null source leaves the defaults in place, 0 for id and null for the strings,
            // instead of throwing.
            if (pageDoc == null) return;
            // Fills this object's members from the matching members of pageDoc.
            Tools.CopyOmToCom(this, pageDoc);

        }
    }


    /// <summary>
    /// Read-side full page. On top of PageDocCOM's members it adds the owning document, a wrapped
    /// file and two timestamps held as formatted strings.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("017DC9EC-882A-407D-AE8B-55826B711F76")]
    public class PageCOM : PageDoc
    {

        #region id
        private int _id;
        public int id
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return _id; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { _id = value; }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string idToString()
        {
            return Tools.NullableToString(id);
        }
        #endregion

        #region document_id
        /// <summary>
        /// Nullable, unlike id, so a page read without a document keeps null here.
        /// </summary>
        public int? document_id { get; set; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string Document_idToString()
        {
            return Tools.NullableToString(document_id);
        }
        #endregion


        #region preview
        private string _preview;
        public string preview
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return _preview; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { _preview = value; }
        }

        #endregion

        #region thumb
        private string _thumb;
        public string thumb
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return _thumb; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { _thumb = value; }
        }

        #endregion

        #region created_at
        private string _created_at;
        public string created_at
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return _created_at; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { _created_at = value; }
        }

        #endregion

        #region updated_at
        private string _updated_at;
        public string updated_at
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return _updated_at; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { _updated_at = value; }
        }

        #endregion

        #region file

        /// <summary>
        /// Holds the COM wrapper of the OM file, not the OM object itself.
        /// </summary>
        FileCOM _file;
        public FileCOM file
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return _file; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { _file = value; }
        }

        #endregion

        public PageCOM() { }
        /// <summary>
        /// Copies members in order: bulk copy first, then the wrapped file, then the timestamps.
        /// The later steps replace whatever the bulk copy wrote for those members.
        /// </summary>
        internal PageCOM(ObdaLin.Connect.SDK.Client.OM.Page page)
        {
            if (page == null) return;
            Tools.CopyOmToCom(this, page);
            // Only wrapped when present, so file stays null for a page without one.
            if (page.file != null) file = new FileCOM(page.file);
            // This overwrites whatever CopyOmToCom put into created_at. For example, 5 March 2024
            // at 14:07:09 becomes "2024/03/05 14:07:09". The slash is a custom format character,
            // so the invariant culture is given to keep it a slash.
            created_at = page.created_at.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            // Uses the same layout and culture as created_at. With fixed-width, zero-padded
            // fields, both strings sort as text in time order.
            updated_at = page.updated_at.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }

    }

    /// <summary>
    /// Write-side page. It adds document_id and a nested file to the three keys of SetPageDocCOM
    /// and can turn itself into an OM Page.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("E2AEE10D-5634-4BEB-AB24-B515FC83A096")]
    public class SetPageCOM : DataPropertiesManagement, SetPageDoc
    {
        #region id
        public int id
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }

        #endregion

        #region position
        public int position
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }

        #endregion

        #region ocr
        public string ocr
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }

        #endregion
        #region document_id
        /// <summary>
        /// Non-nullable here, unlike PageCOM.document_id, so reading it before it is set returns
        /// whatever GetProperty&lt;int&gt; gives for an absent key.
        /// </summary>
        public int document_id
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }

        #endregion
        #region file

        /// <summary>
        /// Stored in the base under the key "file", so it takes part in the modified-property check
        /// in GetOmObj.
        /// </summary>
        public SetFileCOM file
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<SetFileCOM>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }

        #endregion

        public SetPageCOM() { }

        /// <summary>
        /// Gives a client a file object to fill in without creating one itself.
        /// </summary>
        public SetFileCOM GetSetFileComToAdd()
        {
            // Assignment goes through the file setter, so PropertyModified receives "file". This
            // lets GetOmObj later copy the nested file.
            if (file == null) file = new SetFileCOM();
            return file;
        }

        #region GetOM
        /// <summary>
        /// Builds a new OM Page from this object's values. A typical sequence is to set properties,
        /// optionally fill GetSetFileComToAdd, and then call this.
        /// </summary>
        internal ObdaLin.Connect.SDK.Client.OM.Page GetOmObj()
        {
            var ret = new ObdaLin.Connect.SDK.Client.OM.Page();
            // Copies the top-level members from this object into ret.
            Tools.CopyComToOm(ret, this);
            // The nested file is built only when "file" was modified. For example, if only id and
            // ocr were set, ret.file keeps the value a new OM Page starts with.
            if (propertyIsModified("file"))
            {
                // A fresh FileEx receives the copy, so ret never shares an object with this COM
                // instance.
                ret.file = new ObdaLin.Connect.SDK.Client.OM.FileEx();
                Tools.CopyComToOm(ret.file, this.file);
            }
            return ret;
        }
        #endregion

        #region Setters
        /// <summary>
        /// Writes a value by a name chosen at run time through SetPropertyData, for late-bound
        /// clients.
        /// </summary>
        public void SetProperty(string propertyName, object value)
        {
            SetPropertyData(propertyName, value);
        }

        #endregion
    }
}
