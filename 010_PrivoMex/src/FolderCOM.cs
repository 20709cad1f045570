/*
 * COM-visible folder whose fields id, parent_id, position, name, group and type are stored through
 * the inherited DataPropertiesManagement helpers, while the three document counters are plain
 * nullable properties. Each routed accessor builds its storage key from its own method name, so
 * the getter and setter of one property share one key. The internal constructor fills the object
 * from an SDK Folder. GetOmObj goes the other way and builds a fresh SDK Folder from this object.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ObdaLin.Connect.SDK.Client.OM;
using OMFolder = ObdaLin.Connect.SDK.Client.OM.Folder;

namespace PrivoMex
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid("14ADCBB7-F26E-4C8F-9B14-2A04D90E898E")]
    public class FolderCOM : DataPropertiesManagement
    {
        public int id { 
            // The compiler names this getter get_id; cutting the name after the first underscore
            // gives the key id, which GetProperty<int> looks up.
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return GetProperty<int>(MethodInfo.GetCurrentMethod().Name.Substring(MethodInfo.GetCurrentMethod().Name.IndexOf("_") + 1)); }
            // The setter is named set_id, so it gets the same key id, and it hands that key and
            // the new value to PropertyModified.
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodInfo.GetCurrentMethod().Name.Substring(MethodInfo.GetCurrentMethod().Name.IndexOf("_") + 1), value); }
        }
        /// <summary>
        /// Reads the stored value by a literal key, which must stay equal to the name the accessors
        /// derive.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string idToString() => PropertyValueToString("id");
        public int parent_id
        {
            // For get_parent_id only the first underscore counts: IndexOf returns 3, so
            // Substring(4) gives parent_id, which matches the key in Parent_idToString.
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return GetProperty<int>(MethodInfo.GetCurrentMethod().Name.Substring(MethodInfo.GetCurrentMethod().Name.IndexOf("_") + 1)); }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodInfo.GetCurrentMethod().Name.Substring(MethodInfo.GetCurrentMethod().Name.IndexOf("_") + 1), value); }
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string Parent_idToString() => PropertyValueToString("parent_id");
        public int position
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return GetProperty<int>(MethodInfo.GetCurrentMethod().Name.Substring(MethodInfo.GetCurrentMethod().Name.IndexOf("_") + 1)); }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodInfo.GetCurrentMethod().Name.Substring(MethodInfo.GetCurrentMethod().Name.IndexOf("_") + 1), value); }
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string PositionToString() => PropertyValueToString("position");
        /// <summary>
        /// Unlike the fields above, the counters are ordinary auto-properties and never pass
        /// through GetProperty or PropertyModified.
        /// </summary>
        public int? document_count { get; set; }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string Document_countToString() => Tools.NullableToString(document_count);
        public int? deep_document_unread { get; set; }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string Deep_document_unreadToString() => Tools.NullableToString(deep_document_unread);
        public int? deep_document_count { get; set; }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string Deep_document_countToString() => Tools.NullableToString(deep_document_count);
        public string name
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return GetProperty<string>(MethodInfo.GetCurrentMethod().Name.Substring(MethodInfo.GetCurrentMethod().Name.IndexOf("_") + 1)); }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodInfo.GetCurrentMethod().Name.Substring(MethodInfo.GetCurrentMethod().Name.IndexOf("_") + 1), value); }
        }
        public string group
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return GetProperty<string>(MethodInfo.GetCurrentMethod().Name.Substring(MethodInfo.GetCurrentMethod().Name.IndexOf("_") + 1)); }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodInfo.GetCurrentMethod().Name.Substring(MethodInfo.GetCurrentMethod().Name.IndexOf("_") + 1), value); }
        }
        public int type
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return GetProperty<int>(MethodInfo.GetCurrentMethod().Name.Substring(MethodInfo.GetCurrentMethod().Name.IndexOf("_") + 1)); }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodInfo.GetCurrentMethod().Name.Substring(MethodInfo.GetCurrentMethod().Name.IndexOf("_") + 1), value); }
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public string TypeToString() => PropertyValueToString("type");

        public FolderCOM() { }

        internal FolderCOM(OMFolder folder)
        {
            Tools.CopyOmToCom(this, folder);
        }

        /// <summary>
        /// Creates a new SDK Folder and fills it from this object with Tools.CopyComToOm, so each
        /// call returns a separate instance.
        /// </summary>
        internal OMFolder GetOmObj()
        {
            OMFolder folder = new OMFolder();
            Tools.CopyComToOm(folder, this);
            return folder;
        }
    }
}
