/*
 * Locates one file by its name and the directory that holds it.
 */
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    [Guid("8277E5CD-C3F7-494D-AD5D-CB1801ACD713")]
    [ComVisible(true)]
    public interface IScanFile
    {
        string FileName { get; set; }
        string DirectoryPath { get; set; }
    }

}
