/*
 * Plain data object for a client without an id; unlike ClientResponse, bank_accounts and
 * social_mandates are plain string arrays here rather than lists of objects.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.InteropServices;


namespace ObdaLin.CodaBox
{
     [Guid("B47582FF-3077-424F-806C-5D89678A9D67")]
    [ComVisible(true)]
    public class Client
    {
         public string fiduciary_id;
         public LegalEntity legal_entity;
         public string client_code;
         public string contact_name;
         public string contact_email;
         public string language;
         public string exact_email; 

         public string[] bank_accounts;

         public string[] social_mandates;

    }
}
