/*
 * Wraps a list of CodaMandate for COM callers: Item and Count read it, Add appends (nulls and
 * duplicates included), and resetData empties it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    [Guid("8DD3C32C-CF74-4A2A-B6C2-206AF4FD82B6")]
    [ComVisible(true)]
    public class CodaMandates
    {
        public List<CodaMandate> list { get; set; }

        public CodaMandates()
        {
            list = new List<CodaMandate>();
            list.Clear();
        }

        /// <summary>
        /// Returns list[Range], or a new CodaMandate that is not stored in the list when Range
        /// &gt;= Count (on an empty list, Item(0) gives an empty one); a negative Range throws.
        /// </summary>
        public CodaMandate Item(int Range)
        {
            CodaMandate b = new CodaMandate();

            if (Range < list.Count)
            {
                b = list[Range];
            }
            return b;

        }

        public int Count()
        {
            return list.Count;
        }

        public void Add(CodaMandate ToAdd)
        {
            list.Add(ToAdd);
        }

        public void resetData()
        {
            list.Clear();
        }

    }
}
