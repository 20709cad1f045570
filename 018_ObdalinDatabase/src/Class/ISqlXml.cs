/*
 * COM-exposed contract, fixed by its Guid, for loading from a file name and reading a connection
 * string, server names and per-server SQL credentials; PreserveSig keeps each result as the COM
 * return rather than an HRESULT.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Obdalin.Database.Class
{
    [ComVisible(true)]
    [Guid("D3D7205C-57C6-4461-8583-82C1EB043BD7")]
    public interface ISqlXml
    {
        [PreserveSig]
        bool Load(string file);

        [PreserveSig]
        string GetConnectionString();

        [PreserveSig]
        string[] GetFolderServersToArray();

        [PreserveSig]
        bool GetSqlCredential(string serverName, out string sqlUser, out string sqlPassword, out bool sqlWindowsAuth);
    }   
}
