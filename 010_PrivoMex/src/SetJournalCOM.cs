/*
 * Wraps journals for COM clients in two directions. SetJournalCOM carries only a journal id, kept
 * in the inherited tracked property store under a key taken from the accessor's name. It also
 * takes values by name through SetProperty. JournalCOM is a plain field-backed holder that its
 * internal constructor fills once from an SDK Journal. It gives text forms for id and the nullable
 * type.
 */
using System.Reflection;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("6B05AF1A-83A2-4BFB-A58B-377B17D17702")]
    public class SetJournalCOM : DataPropertiesManagement
    {
        #region id
        /// <summary>
        /// Tracked id: "get_id" and "set_id" both reduce to the key "id" through Substring(4).
        /// </summary>
        public int id
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return GetProperty<int>(MethodBase.GetCurrentMethod().Name.Substring(4)); }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }

        #endregion

        public SetJournalCOM() { }

        #region Setters

        /// <summary>
        /// Late-bound setter: passes a property name and value to the inherited SetPropertyData.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public void SetProperty(string propertyName, object value)
        {
            SetPropertyData(propertyName, value);
        }

        #endregion

    }

    /// <summary>
    /// No base class here, so there is no change tracking; values sit in private fields and
    /// auto-properties.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("E76953D8-471D-4D87-A736-8B5A541F40EA")]
    public class JournalCOM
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

        #region name
        private string _name;
        public string name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return _name; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { _name = value; }
        }
        #endregion

        #region type
        /// <summary>
        /// Nullable, so a missing type stays null instead of zero; TypeToString formats it through
        /// Tools.NullableToString.
        /// </summary>
        public int? type { get; set; }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public string TypeToString()
        {
            return Tools.NullableToString(type);
        }
        #endregion

        #region code
        private string _code;
        public string code
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            get { return _code; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            set { _code = value; }
        }

        #endregion

        public JournalCOM() { }
        /// <summary>
        /// A null journal returns at once, leaving id at zero and name, type and code null.
        /// </summary>
        internal JournalCOM(ObdaLin.Connect.SDK.Client.OM.Document.Journal journal)
        {
            if (journal == null) return;
            Tools.CopyOmToCom(this, journal);
        }
    }
}
