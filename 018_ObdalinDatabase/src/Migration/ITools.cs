/*
 * COM-visible checks: a server connection test with an optional login and password, and
 * isMSODBCDriverInstalled, both returning bool. MigrationErrorLevel has the two levels Warning and
 * Critical.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Obdalin.Database.Migration
{
    [ComVisible(true), Guid("3A6C0214-8A6B-4F66-A42B-61211EA2006F")]
    public interface ITools
    {
        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool checkConnection(string serverName, string userLogin = "", string userPwd = "");

        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool isMSODBCDriverInstalled();
    }

    /// <summary>
    /// Warning is 0, so an unset MigrationErrorLevel reads as Warning.
    /// </summary>
    public enum MigrationErrorLevel
    {
        Warning = 0,
        Critical = 1
    }
}
