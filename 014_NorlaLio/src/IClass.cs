/*
 * Declares a dual COM interface for wrapping a .NET object, giving each member a fixed dispatch ID
 * from 0 to 13 so late-bound COM clients can call by number as well as through the vtable.
 */
using System;
using System.Runtime.InteropServices;

namespace NorlaLio
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IClass
    {

        /// <summary>
        /// StaticCall and Call take the parameter list by ref, so the callee can hand a different
        /// list back to the COM caller.
        /// </summary>
        [DispId(0)]
        Object StaticCall(string Req, ref ListCOM Param);

        [DispId(1)]
        Object Call(string Req,ref ListCOM Param);

        [DispId(2)]
        Object GetProperty(string pPropertyName);
        
        [DispId(3)]
        void SetProperty(string pPropertyName, Object pValue);

        [DispId(4)]
        String GetObjType();
        [DispId(5)]
        Object GetObj();
        [DispId(6)]
        ListCOM GetMethodsList();
        [DispId(7)]
        ListCOM GetPropertiesList();
        [DispId(8)]
        ClassCOM GetAssembly();
        [DispId(9)]
        ListCOM NewListCom();
        [DispId(10)]
        Object Get(String Name);
        [DispId(11)]
        void Set(String Name, Object Value);
        [DispId(12)]
        ClassCOM GetLastException();
        [DispId(13)]
        void ClearLastException();
    }
}
