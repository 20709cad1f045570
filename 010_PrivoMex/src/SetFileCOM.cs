/*
 * COM-visible object carrying a single uuid, stored through the inherited DataPropertiesManagement
 * helpers rather than in a backing field.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid("DD6C92C1-17EC-4F2D-B4B5-BEFBE14F315A")]
    public class SetFileCOM : DataPropertiesManagement
    {
        public string uuid
        {
            // The getter is named get_uuid, so the derived key is uuid; the setter, set_uuid,
            // gives PropertyModified the same key.
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return GetProperty<string>(MethodInfo.GetCurrentMethod().Name.Substring(MethodInfo.GetCurrentMethod().Name.IndexOf("_") + 1)); }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set { PropertyModified(MethodInfo.GetCurrentMethod().Name.Substring(MethodInfo.GetCurrentMethod().Name.IndexOf("_") + 1), value); }
        }
    }
}
