using System;
using System.Runtime.InteropServices;


namespace SolnoMex.Tools
{
/// <summary>
/// Finds an already running COM object by ProgID through the ROT, without starting a new instance.
/// </summary>
internal class InternalMarshal
{
    [DllImport("ole32")]
    static extern int CLSIDFromProgIDEx(
        [MarshalAs(UnmanagedType.LPWStr)] string lpszProgID, out Guid lpclsid);

    [DllImport("oleaut32")]
    static extern int GetActiveObject(
        [MarshalAs(UnmanagedType.LPStruct)] Guid rclsid,
        IntPtr pvReserved, [MarshalAs(UnmanagedType.IUnknown)] 
      out object ppunk);

    /// <summary>
    /// Recherche dans la Runtime Object Table (ROT) 
    /// la première instance de l'objet COM au nom indiqué.
    /// </summary>
    /// <param name="progId"></param>
    /// <returns>L'objet</returns>
    public static object GetActiveObject(string progId)
    {
        // Calls the two-argument overload explicitly, because the single-argument call would bind
        // back to this method.
        return GetActiveObject(progId, true);
    }

    /// <summary>
    /// Recherche dans la Runtime Object Table (ROT)
    /// la première instance de l'objet COM au nom indiqué.
    /// </summary>
    /// <param name="progId">Les points d'interrogation des noms de l'objet-OLE</param>
    /// <param name="throwOnError">Si <c>true</c>, une exception Win32 Exception sera renvoyée si l'objet n'est pas trouvé.</param>
    /// <returns>L'objet, ou Null s'il n'est pas trouvé.</returns>
    public static object GetActiveObject(string progId, bool throwOnError = true)
    {
        if (progId == null) throw new ArgumentNullException("progId");

        // A negative HRESULT means failure; with throwOnError false both steps give null instead
        // of an exception.
        int hr;
        Guid clsid;

        hr = CLSIDFromProgIDEx(progId, out clsid);
        if (hr < 0)
        {
            if (throwOnError) Marshal.ThrowExceptionForHR(hr);
            return null;
        }

        object obj;
        // Only a registered object is returned; no instance is created when none is running.
        hr = GetActiveObject(clsid, IntPtr.Zero, out obj);
        if (hr < 0)
        {
            if (throwOnError) Marshal.ThrowExceptionForHR(hr);
            return null;
        }

        return obj;
    }
}
}
