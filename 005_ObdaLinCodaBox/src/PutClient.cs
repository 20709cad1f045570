/*
 * Carries only the bank account and social mandate lists, so it holds far fewer client fields than
 * PostClient.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
     [Guid("4D740DE2-D304-49B9-960C-CCFE1B8E9FD8")]
    [ComVisible(true)]
    public class PutClient
   {
          public List<Bank_Account> bank_accounts;
          public List<SodaMandate> social_mandates;
    }
}
