/*
 * In-memory file made of a name, raw bytes and optional headers. It can be built empty, from a
 * name and a byte array, or from a ResultByte download result.
 */
using System;
using System.Collections.Generic;

namespace PrineRex.OM
{
    /// <summary>
    /// class de reponse apres depot fichier ou lecture information fichier
    /// </summary>
    public class FileData
    {
        public string name;

        public byte[] data;

        /// <summary>
        ///Optionnel
        /// </summary>
        public Dictionary<string, string> headers;


        public FileData()
        {

        }

        public FileData(ResultByte result)
        {
            // A null result leaves every field null, so no headers dictionary is created.
            if (result == null)
                return;
            this.data = result.Value();
            this.name = result.filename;
            this.headers = new Dictionary<string, string>();
            // Only Content-Type is copied into headers, taken from the result's content_type.
            this.headers.Add("Content-Type", result.content_type);

        }

        public FileData(string name, byte[] data)
        {
            this.name = name;
            this.data = data;
        }


    }
}
