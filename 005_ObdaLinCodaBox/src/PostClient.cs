/*
 * Carries the data for a client-creation request as public fields, which Newtonsoft.Json
 * serializes under their own snake_case names by default, while the Guid and ComVisible attributes
 * expose the class to COM callers.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    /// <summary>
    /// Body for creating a client.
    /// </summary>
    [Guid("4D740DE2-D304-C9B9-960C-C1FE1B8E9FD8")]
    [ComVisible(true)]
    public class PostClient
   {
          public string id;
          public string fiduciary_id;
          public LegalEntity legal_entity;
          public string client_code;
          public string contact_name;
          public string contact_email;
          public string language;
          public string exact_email;
          /// <summary>
          /// These lists start as null until a caller assigns them.
          /// </summary>
          public List<CodaMandate> coda_mandates;
          public List<Bank_Account> bank_accounts;
          public List<SodaMandate> social_mandates;
   }
}
