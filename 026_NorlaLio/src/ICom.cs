/*
 * Declares four dual COM interfaces, so late-bound clients can call them through IDispatch and
 * early-bound clients through the vtable. ICom takes a DLL file path and returns class lists,
 * instances and static-call results. IClass acts on one wrapped object, ICompile takes source
 * text, an output file and assemblies, and IList is a minimal indexed list. List results use
 * ListCOM and object results use ClassCOM.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NorlaLio
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IClass
    {
        /// <summary>
        /// The explicit DispIds fix the dispatch numbers that late-bound callers use, so
        /// renumbering members breaks existing COM clients. Param is passed by ref, so the callee
        /// can replace the ListCOM the caller sees.
        /// </summary>
        [DispId(0)]
        object StaticCall(string Req, ref ListCOM Param);
        [DispId(1)]
        object Call(string Req, ref ListCOM Param);
        [DispId(2)]
        object GetProperty(string pPropertyName);
        [DispId(3)]
        void SetProperty(string pPropertyName, object pValue);
        [DispId(4)]
        string GetObjType();
        [DispId(5)]
        object GetObj();
        
        [DispId(6)]
        ListCOM GetMethodsList();
        [DispId(7)]
        ListCOM GetPropertiesList();

        [DispId(8)]
        ClassCOM GetAssembly();
        [DispId(9)]
        ListCOM NewListCom();
        [DispId(10)]
        object Get(string Name);
        [DispId(11)]
        void Set(string Name, object Value);
        [DispId(12)]
        ClassCOM GetLastException();
        [DispId(13)]
        void ClearLastException();
    }

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICom
    {
        [DispId(0)]
        void Init(string pDllFile);

        [DispId(1)]
        ListCOM GetClassList();
        [DispId(2)]
        ListCOM GetClassProperties(string pClass);
        [DispId(3)]
        ListCOM GetClassConstructors(string pClass);
        [DispId(4)]
        ListCOM GetClassMethods(string pClass);

        [DispId(5)]
        ListCOM NewListCom();

        [DispId(6)]
        ClassCOM ComDllVersion();
        [DispId(7)]
        ClassCOM CalledDllVersion();
        [DispId(8)]
        ClassCOM NewClass(string pClassName, ListCOM pParam);
        /// <summary>
        /// Uses the same by-ref ListCOM parameter as IClass.StaticCall, with the target class named
        /// by pClassName.
        /// </summary>
        [DispId(9)]
        object StaticCall(string pClassName, string pReq, ref ListCOM pParam);

        [DispId(10)]
        ClassCOM GetDllVersion(string pClassName);
        [DispId(11)]
        ClassCOM GetLastException();
        [DispId(12)]
        void ClearLastException();
    }
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICompile
    {
        [DispId(0)]
        void Init(string pCode, string pOutFile, string pFrameworkVersion, bool pDebug);
        [DispId(1)]
        void AddAssembly(string pAssembly);
        [DispId(2)]
        bool Compile();
        [DispId(3)]
        string GetError();
    }
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IList
    {
        [DispId(0)]
        object Get(int index);
        [DispId(1)]
        void Add(object Element);
        [DispId(2)]
        int Count();
    }
}
