/*
 * Three COM-visible interfaces, each pinned by a Guid and with every method marked PreserveSig, so
 * COM callers get the bool, int, string or string[] result directly instead of through an HRESULT
 * retval. IFolderXml covers fiscal-year entries, read by integer id and attribute name or listed
 * by name, along with save and drop operations. IOrgXml and IUsersXml share the Load and
 * GetConnectionString pair with ISqlXml.
 */
using System;
using System.Windows.Forms;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Obdalin.Database
{
    [ComVisible(true)]
    [Guid("1022D4F0-A15D-489B-A530-B5C7EBFC8EB1")]
    public interface IFolderXml
    {
        [PreserveSig]
        bool  Load(string file);

        [PreserveSig]
        bool IsXmlValid();

        [PreserveSig]
        int   GetFiscalYearCount();

        [PreserveSig]
        string GetConnectionString();

        [PreserveSig]
        string GetFiscalYearValue(int id, string attribute);

        [PreserveSig]
        string[] GetNameOfFiscalYears();

        [PreserveSig]
        bool Save();

        [PreserveSig]
        bool DropDatabase();

        [PreserveSig]
        string GetFolderName();

        [PreserveSig]
        bool AddFiscalYearInXml(string bookYearID, string shortLabel, string folder);
    }


    /// <summary>
    /// Support class to manipulate ORG xml file
    /// </summary>
    [ComVisible(true)]
    [Guid("99AAAE88-02F1-4123-8380-B61EB934D264")]
    public interface IOrgXml
    {
        [PreserveSig]
        bool Load(string file);

        [PreserveSig]
        string GetConnectionString();

        [PreserveSig]
        string[] GetServersToArray();

        /// <summary>
        /// Same signature as ISqlXml.GetSqlCredential; any implementation must assign all three out
        /// parameters before returning normally, and COM sees them as [out].
        /// </summary>
        [PreserveSig]
        bool GetSqlCredential(string serverName, out string sqlUser, out string sqlPassword, out bool sqlWindowsAuth);
    }

    
    [ComVisible(true)]
    [Guid("d1b56bba-b503-4aec-b6a4-34afafce9f10")]
    public interface IUsersXml
    {
        [PreserveSig]
        bool Load(string file);

        [PreserveSig]
        string GetConnectionString();
       
    }
}
