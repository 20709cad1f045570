/*
 * Wraps a list of SocialOffice for COM callers: Item and Count read it, Add appends (nulls and
 * duplicates included), and resetData empties it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    [Guid("EDD3C32C-CF74-4A2A-B6C2-206AF4FD82B6")]
    [ComVisible(true)]
    public class SocialOffices
    {
        public List<SocialOffice> list { get; set; }

        public SocialOffices()
        {
            list = new List<SocialOffice>();
            list.Clear();
        }

        /// <summary>
        /// Returns list[Range], or a new SocialOffice that is not stored in the list when Range
        /// &gt;= Count; a negative Range throws from the list indexer.
        /// </summary>
        public SocialOffice Item(int Range)
        {
            SocialOffice b = new SocialOffice();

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

        public void Add(SocialOffice ToAdd)
        {
            list.Add(ToAdd);
        }

        public void resetData()
        {
            list.Clear();
        }
    }
}
