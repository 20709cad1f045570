/*
 * Lets COM clients reach a wrapped .NET object by member name through reflection: they can read
 * and write fields and properties, call methods, hook events and list the object's methods and
 * properties. Init caches the object's runtime type, and the lookups by name use that cached type
 * on each request. Values read from the object and method results pass through VerifyReturn: null
 * and values whose exact type is in BaseType are returned as they are, and anything else is
 * wrapped in a new ClassCOM so the caller can keep navigating. CallMethod picks an overload with
 * GetMethod and isInheritedType, invokes it, then copies the argument array back into the ListCOM
 * so by-ref outputs reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Linq;

namespace NorlaLio
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComSourceInterfaces(typeof(IClass))]
    [ProgId("NorlaLio.ComClass")]
    [ComVisible(true)]
    public class ClassCOM : IClass
    {
        /// <summary>
        /// Matched by exact runtime type, so a subclass of a listed type still gets wrapped;
        /// ClassCOM and ListCOM are listed so values that are already wrappers are not wrapped
        /// again.
        /// </summary>
        public static List<Type> BaseType = new List<Type>(new Type[] { typeof(String), typeof(Char), typeof(Int32), typeof(Int16), typeof(Int32), typeof(Int64), typeof(Single), typeof(Double), typeof(Decimal), typeof(DateTime), typeof(Boolean), typeof(Boolean), typeof(ClassCOM), typeof(ListCOM) });

        /// <summary>
        /// The wrapped instance; every instance member access targets it.
        /// </summary>
        object Obj;
        Type ObjType;
        /// <summary>
        /// Snapshots taken in Init, used only by GetMethodsList and GetPropertiesList.
        /// </summary>
        MethodInfo[] Methods;
        PropertyInfo[] Properties;
        /// <summary>
        /// Set by Call and StaticCall before they rethrow, and read by GetLastException.
        /// </summary>
        Exception LastException;
        public ClassCOM(object pObject)
        {
            // A null pObject throws a NullReferenceException from GetType in Init.
            Init(pObject);
        }

        /// <summary>
        /// Can be called again to rebind this wrapper; the type and both member snapshots are
        /// replaced together.
        /// </summary>
        public void Init(object pObject)
        {
            ObjType = pObject.GetType();
            Obj = pObject;
            Methods = Obj.GetType().GetMethods();
            Properties = Obj.GetType().GetProperties();
        }

        /// <summary>
        /// Only public fields are found, static or instance; a non-basic value comes back wrapped.
        /// </summary>
        public object GetAttribute(string pAttributeName)
        {
            FieldInfo mField = ObjType.GetField(pAttributeName);
            if (mField == null)
                throw new Exception("Unknow or not public Attribute" + pAttributeName + " in class " + ObjType.Name);
            object result = mField.GetValue(Obj);
            if (result == null)
                return null;
            if (BaseType.Contains(result.GetType()))
                return result;
            return new ClassCOM(result);
        }
        /// <summary>
        /// A property wins over a field of the same name; Value is not converted, so reflection
        /// throws if its type does not fit the member.
        /// </summary>
        public void Set(string Name, object Value)
        {
            PropertyInfo mProperty = ObjType.GetProperty(Name);
            if (mProperty != null)
            {
                mProperty.SetValue(Obj, Value);
                return;
            }
            FieldInfo[] mFields = ObjType.GetFields();
            foreach (var item in mFields)
            {
                if (item.Name == Name)
                {
                    item.SetValue(Obj, Value);
                    return;
                }
            }
            throw new Exception("Unknow or not public element " + Name + " in class " + ObjType.Name);
        }

        /// <summary>
        /// Lookup order is property, then field, then any other member; in that last case a
        /// MemberInfo is returned, which is not in BaseType and so comes back wrapped (a method
        /// name gives a wrapped MethodInfo).
        /// </summary>
        public object Get(string Name)
        {
            object mResult = null;
            PropertyInfo mProperty = ObjType.GetProperty(Name);
            if (mProperty != null)
            {
                mResult = mProperty.GetValue(Obj);
            }
            else
            {
                FieldInfo mField = ObjType.GetField(Name);
                if (mField != null)
                {
                    mResult = mField.GetValue(Obj);
                }
                else
                {
                    MemberInfo[] mMember = ObjType.GetMember(Name);
                    if (mMember.Length > 0)
                    {
                        mResult = mMember[0];
                    }
                    else
                    {
                        throw new Exception("Unknow or not public element " + Name + " in class " + ObjType.Name);
                    }
                }
            }
            return VerifyReturn(mResult);
        }

        /// <summary>
        /// When a name is overloaded, only the first MemberInfo reflection returns is wrapped and
        /// handed back.
        /// </summary>
        public object GetMember(string pMemberName)
        {
            MemberInfo[] mMember = ObjType.GetMember(pMemberName);
            if (mMember.Length == 0)
            {
                throw new Exception("Unknow or not public Member" + pMemberName + " in class " + ObjType.Name);
            }
            return VerifyReturn(mMember[0]);
        }

        public object GetProperty(string pPropertyName)
        {
            PropertyInfo mProperty = ObjType.GetProperty(pPropertyName);
            if (mProperty == null)
                throw new Exception("Unknow or not public property " + pPropertyName + " in class " + ObjType.Name);
            return VerifyReturn(mProperty.GetValue(Obj));
        }
        /// <summary>
        /// The value is passed unconverted and must already fit the property's type.
        /// </summary>
        public void SetProperty(string pPropertyName, object pValue)
        {
            PropertyInfo mProperty = ObjType.GetProperty(pPropertyName);
            if (mProperty == null)
                throw new Exception("Unknow or not public property " + pPropertyName);
            mProperty.SetValue(Obj, pValue);
        }


        /// <summary>
        /// The target is null, so only static methods of ObjType can be invoked this way.
        /// </summary>
        public object StaticCall(string pReq, ref ListCOM pParamList)
        {
            try
            {
                return CallMethod(null, ObjType, pReq, ref pParamList);
            }
            catch (TargetInvocationException ent)
            {
                LastException = ent;
                throw ent;
            }
        }

        /// <summary>
        /// Any failure is stored for GetLastException and then thrown on to the COM caller.
        /// </summary>
        public object Call(string pReq, ref ListCOM pParamList)
        {
            try
            {
                    return CallMethod(Obj, ObjType, pReq, ref pParamList);
            }
            catch (Exception ex)
            {
                LastException = ex;
                throw ex;
            }
        }

        public void SetEvent(string pEventName, ListCOM pParamList)
        {
            object mHandler = null;
            string mMethod;
            // Two entries mean a handler object followed by a method name; one entry means only a
            // method name, taken on the wrapped object itself. The list is 1-based.
            if (pParamList.Count() == 2)
            {
                mHandler = pParamList.GetArray()[0];
                mMethod = (string)pParamList.Get(2);
            }
            else
            {
                mHandler = Obj;
                mMethod = (string)pParamList.Get(1);

            }
            EventInfo mEvent = ObjType.GetEvent(pEventName);
            // Binds the named method on mHandler; its signature must fit the event's handler type
            // or CreateDelegate throws.
            var mDel = Delegate.CreateDelegate(mEvent.EventHandlerType, mHandler, mMethod);
            mEvent.AddEventHandler(Obj, mDel);
        }

        public string GetObjType()
        {
            return Obj.GetType().FullName;
        }
        public object GetObj()
        {
            return Obj;
        }
        /// <summary>
        /// Each entry reads like "Public, HideBySig GetHashCode () Return Foo", where the last word
        /// is the name of the reflected type, ObjType's name, for every entry.
        /// </summary>
        public ListCOM GetMethodsList()
        {
            ListCOM ret = new ListCOM();
            foreach (var item in Methods)
            {
                string sig = item.Attributes + " " + item.Name + " " + GetParametersToString(item) + " Return " + item.ReflectedType.Name;
                ret.Add(sig);
            }
            return ret;
        }
        public ListCOM GetPropertiesList()
        {
            ListCOM ret = new ListCOM();
            foreach (var item in Properties)
            {
                // Example entry: "None Int32 Count", giving attributes, type name, then property
                // name.
                string sig = item.Attributes + " " + item.PropertyType.Name + " "+item.Name;
                ret.Add(sig);
            }
            return ret;
        }

        /// <summary>
        /// For (int a, string b) this returns "(Int32 a,String b)"; with no parameters it returns
        /// "()".
        /// </summary>
        private string GetParametersToString(MethodInfo pM)
        {
            ParameterInfo[] mParam = pM.GetParameters();
            string str = "";
            foreach (var item in mParam)
            {
                str += (string.IsNullOrEmpty(str) ? "" : ",") + item.ParameterType.Name + " " + item.Name;
            }
            return "(" + str + ")";
        }

        public ClassCOM GetAssembly()
        {
            return new ClassCOM(ObjType.Assembly);
        }
        public ListCOM NewListCom()
        {
            return new ListCOM();
        }
        public ClassCOM GetLastException()
        {
            // Wraps whatever was last stored, so the script can read the exception's properties;
            // null when nothing has failed or after ClearLastException.
            return LastException == null ? null : new ClassCOM(LastException);
        }
        public void ClearLastException()
        {
            LastException = null;
        }

        /// <summary>
        /// Finds the type by full name in pDll and checks that a constructor accepts the list's
        /// argument types, then Activator.CreateInstance builds the instance from the argument
        /// values.
        /// </summary>
        public static ClassCOM CallConstructor(Assembly pDll, string pType, ListCOM pParam)
        {
            try
            {
                Type mType = pDll.GetType(pType);
                if (mType == null)
                    throw new Exception("Unknow class " + pType + " in " + pDll.FullName);
                ConstructorInfo mConstructor = mType.GetConstructor(pParam.GetTypeArray());
                if (mConstructor == null)
                    throw new Exception("invalid constructor parameters for the class " + pType);
                return new ClassCOM(Activator.CreateInstance(mType, pParam.GetArray()));
            }
            catch (TargetInvocationException ent)
            {
                // An exception thrown inside the constructor arrives wrapped; it is rethrown with
                // the type name in the message and the original as InnerException.
                throw new Exception(pType + " constructor throw error : " + ent.Message, ent.InnerException);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Example: 5 (Int32) is returned as 5, while a List&lt;int&gt; comes back as a new
        /// ClassCOM around it.
        /// </summary>
        internal static object VerifyReturn(object pValue)
        {
            if (pValue == null)
                return null;
            Type mType = pValue.GetType();
            if (BaseType.Contains(mType))
                return pValue;
            return new ClassCOM(pValue);
        }
        /// <summary>
        /// pParamList is ref so a null list can be replaced by an empty one the caller then sees.
        /// </summary>
        public static object CallMethod(object pObj, Type pType, string pReq, ref ListCOM pParamList)
        {
            object ret = null;
            if (pParamList == null)
                pParamList = new ListCOM();

            Type[] mParam = pParamList.GetTypeArray();
            MethodInfo mMethod = GetMethod(pType, pReq, mParam);

            try
            {
                object[] _Parameters = pParamList.GetArray();
                // Static methods get a null target whatever pObj is, so Call also reaches static
                // members.
                ret = VerifyReturn(mMethod.Invoke(mMethod.IsStatic ? null : pObj, _Parameters));
                // Invoke writes by-ref and out results into _Parameters, so copying each slot back
                // publishes them into the caller's list; basic values are stored raw, anything
                // else is wrapped.
                for (int i = 0; i < pParamList.Count(); i++)
                {
                    if (_Parameters[i] == null) { pParamList.List[i] = null; continue; }
                    string _ParamTypeFullName = (_Parameters[i].GetType().IsByRef ? _Parameters[i].GetType().FullName.Replace("&", "") : _Parameters[i].GetType().FullName);
                    if (BaseType.Find(x => x.FullName == _ParamTypeFullName) != null)
                        pParamList.List[i] = _Parameters[i];
                    else
                        pParamList.List[i] = new ClassCOM(_Parameters[i]);
                }


            }
            catch (TargetInvocationException ent)
            {
                // Unwraps the method's own exception and prefixes its message with the type and
                // method name.
                throw new Exception(pType.FullName + " " + pReq + " throw error : " + ent.InnerException.Message, ent.InnerException);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ret;
        }

        /// <summary>
        /// Candidates need the exact, case-sensitive name and the same parameter count; the first
        /// whose every parameter accepts the matching argument type is returned, in the order
        /// GetMethods gives.
        /// </summary>
        public static MethodInfo GetMethod(Type pType, string pReq, Type[] pParamType)
        {
            MethodInfo[] mMethods = pType.GetMethods();
            List<MethodInfo> l = mMethods.ToList().FindAll(x => x.GetParameters().Length == pParamType.Length && x.Name.Equals(pReq));
            Type[] pParamType2 = new Type[pParamType.Length];
            pParamType.CopyTo(pParamType2, 0);
            foreach (var item in l)
            {
                bool goodone = true;
                ParameterInfo[] x = item.GetParameters();
                for (int i = 0; goodone && i < pParamType.Length; i++)
                {
                    goodone = isInheritedType(x[i].ParameterType, pParamType[i]);
                }
                if (goodone)
                {
                    return item;
                }
            }
            string pParamTypeName = "";
            foreach (var item in pParamType)
            {
                pParamTypeName += (string.IsNullOrEmpty(pParamTypeName) ? "" : ",") + item.Name;
            }
            if (string.IsNullOrEmpty(pParamTypeName))
                pParamTypeName = "no parameter ";
            else
                pParamTypeName = "parameter(s) " + pParamTypeName;
            // Example message: "Unknow or not public method Foo with parameter(s) Int32,String in
            // class Bar".
            throw new Exception("Unknow or not public method " + pReq + " with " + pParamTypeName + " in class " + pType.Name);
        }


        /// <summary>
        /// Walks the argument type's base-class chain comparing full names with the parameter type,
        /// so a String argument fits an Object parameter through String, then Object.
        /// </summary>
        static bool isInheritedType(Type pType, Type pTypeCompare)
        {
            // Both sides must agree on being arrays; Int32[] then matches Int32[] by the full name
            // "System.Int32[]".
            if (pType.IsArray != pTypeCompare.IsArray)
                return false;
            // A null argument comes typed as object (ListCOM.GetTypeArray) and fits any parameter
            // that is not an array.
            if (pTypeCompare == typeof(object))
                return true;

            Type mType = pType;
            // A trailing '&' marks a by-ref parameter type; it is stripped so that "System.Int32&"
            // and "System.Int32" compare as equal names.
            string mTypeName = (pType.FullName[pType.FullName.Length - 1] == '&' ? pType.FullName.Replace("&", "") : pType.FullName);
            string mTestName = "";

            mType = pTypeCompare;
            // Only base classes are visited, not interfaces, so an interface-typed parameter
            // matches only an argument typed as object.
            do
            {
                mTestName = (mType.FullName[mType.FullName.Length-1] == '&' ? mType.FullName.Replace("&","") : mType.FullName);
                if (mTestName == mTypeName)
                {
                    return true;
                }
                mType = mType.BaseType;
            } while (mType != null);
            return false;
        }
    }
}
