/*
 * Wraps an IList<ScanFile>; Add, Clear and Count let COM clients, which cannot use generic types,
 * manage it.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    [Guid("65BED0E5-20A0-49A7-81AA-13A169FFB1F8")]
    [ComVisible(true)]
    public interface IListScanFile
    {
        IList<ScanFile> List { get; set; }

        //  Methods
        void Add(ScanFile scanFile);
        void Clear();
        int Count();
    }
}
