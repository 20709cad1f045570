using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    /// <summary>
    /// A file to upload: its name and the directory it is read from.
    /// </summary>
    [Guid("EEDEA83C-8FFC-47D0-96FA-07448ECC6065")]
    [ComVisible(true)]
    public class ScanFile : IScanFile
    {
        public string FileName { get; set; }
        public string DirectoryPath { get; set; }
    }
}
