/*
 * Wraps boxed values so COM clients can read them by count and index. The public constructor
 * starts empty, while the internal ones box an int array or keep an object array as given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ObdaLin.Connect.SDK.Client.OM;
using ArrayCOM = PrivoMex.ArrayCOM;

namespace PrivoMex
{
    /// <summary>
    /// Objet de circonstance pour COM afin de convertir un Array en Nullable<int> <br/>
    /// Il est nécessaire pour la communication avec COM ...
    /// </summary>
    [Guid("A498AAC8-4B09-4908-BC9D-FA255384967B")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ArrayCOM
    {
        public object[] array { get; set; }
        public ArrayCOM()
        {
            array = new object[0];
        }
        internal ArrayCOM(int[] array)
        {
            List<object> arrayT = new List<object>();
            foreach (int i in array)
            {
                arrayT.Add(i);
            }
            this.array = arrayT.ToArray();
        }
        internal ArrayCOM(object[] array)
        {
            // The array is not copied, so later changes by the caller show through Count and Item.
            this.array = array;
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public int Count()
        {
            // The array is null when the public setter assigns null, and it is then counted as
            // empty.
            if (array == null)
                return 0;
            return array.Count();
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public object Item(int index)
        {
            // A null array yields null, but an index outside 0 to Count()-1 makes GetValue throw.
            return array?.GetValue(index) ?? null;
        }
        ~ArrayCOM()
        {
            array = null;
        }
    }
}
