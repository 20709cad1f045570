/*
 * Wraps a single Bank_Account under a data property so COM clients can read it.
 */
using System;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("7F94B9BC-291F-42FE-A078-11D7642DD6EC")]
    public class Bank_AccountData : IBank_AccountData
    {
        public Bank_Account data { get; set; }
    }
}
