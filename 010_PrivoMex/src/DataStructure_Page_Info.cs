/*
 * COM-visible shapes for a list of page and document id pairs and for a bare OCR text.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("ED86D6EE-8A32-4B73-8D5A-A9A6E6D918E6")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Page_Infos : IPage_Infos
    {
        [JsonProperty(PropertyName = "data")]
        public List<Page_Info> data { get; set; }

        public Page_Infos()
        {
            data = new List<Page_Info>();
            data.Clear();
        }

        /// <summary>
        /// An index at or past the end returns a new empty Page_Info rather than null; a negative
        /// index throws ArgumentOutOfRangeException.
        /// </summary>
        public Page_Info Item(int Range)
        {
            Page_Info t = new Page_Info();
            if (Range < data.Count)
            {
                t = data[Range];
            }
            return t;
        }

        public int Count()
        {
            return data.Count;
        }

        public void Add(Page_Info ToAdd)
        {
            data.Add(ToAdd);
        }

        public void resetData()
        {
            data.Clear();
        }
    }

    [ComVisible(true)]
    [Guid("71EC29B3-2651-4D4A-9D60-DE257FEC84F7")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Page_Info : IPage_Info
    {
        /// <summary>
        /// Ids are held as strings here, whereas Page.id is an int. Newtonsoft converts a JSON
        /// number into these string properties when reading.
        /// </summary>
        [JsonProperty(PropertyName = "page_id")]
        public string PageId { get; set; }

        [JsonProperty(PropertyName = "doc_id")]
        public string DocId { get; set;}
    }
    /// <summary>
    /// Wraps a single OCR text under the "ocr" key.
    /// </summary>
    [ComVisible(true)]
    [Guid("52CF6103-B091-485F-9018-550C730A0A16")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Ocr : IOcr
    {

        [JsonProperty(PropertyName = "ocr")]
        public string ocr { get; set; }
    }
}
