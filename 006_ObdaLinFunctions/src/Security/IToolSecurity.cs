/*
 * COM-visible contract for setting a signing certificate from a file path and key, checking it and
 * reading the last error message.
 */
using System.Runtime.InteropServices;

namespace ObdaLin.Functions.Security;

[ComVisible(true)]
[Guid("9A78D133-6579-4AB7-BDA0-83FE555CF167")]
public interface IToolSecurity
{
    /// <summary>
    /// PreserveSig keeps the declared signatures for COM instead of mapping them to HRESULT
    /// returns.
    /// </summary>
    [PreserveSig]
    void SetSigningCertificate(string certificateFilePath, string certificatePrivateKey);

    [PreserveSig]
    ToolSecurity.CertificatesStatus checkCertificate();

    [PreserveSig]
    string GetLastErrorMessage();
}
