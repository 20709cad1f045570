/*
 * Wraps a list of SodaMandate in social_mandates for COM callers: Item and Count read it, Add
 * appends (nulls and duplicates included), and resetData empties it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    [Guid("8DD3C32C-CF74-FA2A-B6C2-206AF4FD82B6")]
    [ComVisible(true)]
    public class SodaMandates
    {
        public List<SodaMandate> social_mandates { get; set; }

        public SodaMandates()
        {
            social_mandates = new List<SodaMandate>(); 
            social_mandates.Clear();
        }

        /// <summary>
        /// Returns social_mandates[Range], or a new SodaMandate that is not stored in the list when
        /// Range &gt;= Count (with one entry, Item(1) gives an empty one); a negative Range throws
        /// from the list indexer.
        /// </summary>
        public SodaMandate Item(int Range)
        {
            SodaMandate b = new SodaMandate();

            if (Range < social_mandates.Count)
            {
                b = social_mandates[Range];
            }
            return b;
        }

        public int Count()
        {
            return social_mandates.Count;
        }

        public void Add(SodaMandate ToAdd)
        {
            social_mandates.Add(ToAdd);
        }

        public void resetData()
        {
            social_mandates.Clear();
        }
    }
}
