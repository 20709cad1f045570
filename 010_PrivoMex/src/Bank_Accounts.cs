/*
 * Holds a list of Bank_Account records that COM clients read by index and count, with Add and
 * resetData to fill or empty it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("732A3409-15A9-4CE1-AEC4-1C21FB09C3E6")]
    public class Bank_Accounts : IBank_Accounts
    {
        public List<Bank_Account> data { get; set; }
        public Bank_Accounts()
        {
            data = new List<Bank_Account>();
            data.Clear();
        }
        /// <summary>
        /// When Range is within the list, returns the stored account itself. When it is past the
        /// end, returns a new blank account. A negative Range passes the check, and the list
        /// indexer then throws.
        /// </summary>
        public Bank_Account Item(int Range)
        {
            Bank_Account ret = new Bank_Account();
            if (Range < data.Count) ret = data[Range];
            return ret;
        }
        public int Count() { return data.Count; }
        public void Add(Bank_Account ToAdd)
        {
            data.Add(ToAdd);
        }
        public void resetData() { data.Clear(); }
    }
}
