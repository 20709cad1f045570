/*
 * Wraps a list of Fiduciary for COM callers: Item and Count read it, Add appends (nulls and
 * duplicates included), and resetData empties it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    [Guid("ED86D6EE-8A32-4B73-8D5A-A9A6E6D918E6")]
    [ComVisible(true)]
    public class Fiduciaries
    {
        public List<Fiduciary> list { get; set; }

        public Fiduciaries()
        {
            list = new List<Fiduciary>();
            list.Clear();
        }

        /// <summary>
        /// Returns list[Range], or a new Fiduciary with default fields that is not stored in the
        /// list when Range &gt;= Count; a negative Range throws from the list indexer.
        /// </summary>
        public Fiduciary Item(int Range)
        {
            Fiduciary b = new Fiduciary();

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

        public void Add(Fiduciary ToAdd)
        {
            list.Add(ToAdd);
        }

        public void resetData()
        {
            list.Clear();
        }
    }
}
