/*
 * Page-related JSON shapes. PostPage pairs a document_id, an optional position and OCR text with a
 * file reference. GetPages is a COM-friendly list wrapper over GetPage entries. IGetPage holds
 * page fields privately.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("BD2203AD-4BA7-4094-BE02-E9D38BF65CF4")]
    [ClassInterface(ClassInterfaceType.None)]
    public class PostPage : IPostPage
    {

        [JsonProperty(PropertyName = "document_id")]
        public int document_id { get; set; }

        [JsonProperty(PropertyName = "position")]
        public int? position { get; set; }

        [JsonProperty(PropertyName = "ocr")]
        public string ocr { get; set; }

        /// <summary>
        /// Refers to an uploaded file through the uuid carried by PostFile.
        /// </summary>
        [JsonProperty(PropertyName = "file")]
        public PostFile file { get; set; }
    }
    [ComVisible(true)]
    [Guid("43CCE7D1-140F-4903-8526-80C6D4639872")]
    [ClassInterface(ClassInterfaceType.None)]
    public class GetPages : IGetPages
    {

        [JsonProperty(PropertyName = "data")]
        public List<GetPage> data { get; set; }

        public GetPages()
        {
            data = new List<GetPage>();
            data.Clear();
        }

        /// <summary>
        /// An index at or past the end returns a new empty GetPage instead of null; a negative
        /// index throws.
        /// </summary>
        public GetPage Item(int Range)
        {
            GetPage t = new GetPage();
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

        public void Add(GetPage ToAdd)
        {
            data.Add(ToAdd);
        }

        public void resetData()
        {
            data.Clear();
        }
    }
    /// <summary>
    /// Its fields are private, yet Newtonsoft still reads and writes them because each one carries
    /// JsonProperty. No member of the class exposes them to other code.
    /// </summary>
    [ComVisible(true)]
    [Guid("B490A09C-E4FB-412C-901D-2936693F0C89")]
    [ClassInterface(ClassInterfaceType.None)]
    public class IGetPage
    {

        [JsonProperty(PropertyName = "document_id")]
        private int document_id;


        [JsonProperty(PropertyName = "id")]
        private int id;


        [JsonProperty(PropertyName = "position")]
        private int? position;


        [JsonProperty(PropertyName = "ocr")]
        private string ocr;


        [JsonProperty(PropertyName = "file")]
        private GetFile file;
    }
}
