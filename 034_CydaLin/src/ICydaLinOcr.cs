/*
 * COM contract for one OCR record: a timestamp, an int source, and reference, folder, journal and
 * field objects, filled either from an array of GenericElement or one named value at a time.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin  
{
    [ComVisible(true)]
    [Guid("72DBBF31-F66F-4D27-B09F-12C7087537AC")]
    public interface ICydaLinOcr
    {
         DateTime datelog { get; set; }
         int source { get; set; }
         Reference reference { get; set; }
         Folder folder { get; set; }
         JournalType journalType { get; set; }
         Field fields { get; set; }
         void SetInformations(GenericElement[] _jsonElements);
         void SetInformation(string elementname, string elementvalue);
         void SetInformation(string elementname, string elementvalue, int x, int y, int width, int height);

    }
}
