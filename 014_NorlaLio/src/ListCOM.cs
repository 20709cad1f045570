/*
 * Wraps a List<object> for COM callers, with Get and Set using 1-based indexes. GetArray and
 * GetTypeArray replace each ClassCOM element with the object its GetObj returns, so callers see
 * the wrapped values and their types instead of the wrappers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace NorlaLio
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComSourceInterfaces(typeof(IList))]
    [ComVisible(true)]
    [ProgId("NorlaLio.ComList")]
    public class ListCOM : IList
    {
        internal List<object> List = new List<object>();

        public ListCOM() { }

        public ListCOM(object[] pArray)
        {
            List.AddRange(pArray);
        }

        public void Add(object Element)
        {
            List.Add(Element);
        }

        public void Set(int pIndex, object pValue)
        {
            // Index 1 maps to List[0]; an index of 0 or above Count is out of range for the List
            // and throws.
            List[pIndex - 1] = pValue;
        }

        public int Count()
        {
            return List.Count();
        }

        public object Get(int pIndex)
        {
            return List[pIndex - 1];
        }

        public object[] GetArray()
        {
            object[] retVal = new object[List.Count];


            for (int i = 0; i < List.Count; i++)
            {
                // ClassCOM is matched by full type name. Null elements and all other elements are
                // copied unchanged.
                if (List[i] != null && List[i].GetType().FullName == "NorlaLio.ClassCOM")
                {
                    retVal[i] = ((ClassCOM)List[i]).GetObj();
                }
                else
                {
                    retVal[i] = List[i];
                }
            }

            return retVal;
        }

        public Type[] GetTypeArray()
        {
            List<Type> retType = new List<Type>();

            for (int i = 0; i < List.Count(); i++)
            {
                // A null element has no runtime type, so typeof(object) is reported for it.
                var type = List[i] == null ? typeof(object) : List[i].GetType();
                if (type.FullName == "NorlaLio.ClassCOM")
                {
                    // For a ClassCOM element, the reported type is that of the wrapped object, not
                    // the wrapper.
                    type = ((ClassCOM)List[i]).GetObj().GetType();
                }
                retType.Add(type);
            }

            return retType.ToArray();
        }
    }
}
