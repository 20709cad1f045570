/*
 * Wraps a list of Bank_Account for COM callers: Item and Count read it, Add appends (nulls and
 * duplicates included), and resetData empties it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    [Guid("70D1D92C-2139-4C40-8B68-FD8D43DE4C6C")]
    [ComVisible(true)]
    public class Bank_Accounts
    {
        public List<Bank_Account> bank_accounts { get; set; }

        public Bank_Accounts()
        {
            bank_accounts = new List<Bank_Account>(); 
            bank_accounts.Clear();
        }

        /// <summary>
        /// Returns the entry at Range, or a fresh Bank_Account that is not stored in the list when
        /// Range &gt;= Count (with two entries, Item(2) gives an empty one); a negative Range
        /// throws from the list indexer.
        /// </summary>
        public Bank_Account Item(int Range)
        {
            Bank_Account b = new Bank_Account();

            if (Range < bank_accounts.Count)
            {
                b = bank_accounts[Range];
            }
            return b;

        }

        public int Count()
        {
            return bank_accounts.Count;
        }

        public void Add(Bank_Account ToAdd)
        {
            bank_accounts.Add(ToAdd);
        }

        public void resetData()
        {
            bank_accounts.Clear();
        }
    }
}
