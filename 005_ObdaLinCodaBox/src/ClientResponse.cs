/*
 * Client record with its id, a nested LegalEntity and three child lists; paired Item and Count
 * methods let COM callers walk each list by index, because generic lists are not exposed through
 * COM.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace ObdaLin.CodaBox
{
     [Guid("4D740DE2-D304-49B9-960C-C1FE1B8E9FD6")]
    [ComVisible(true)]
    public class ClientResponse
    {
          public string id;
          public string fiduciary_id;
          public LegalEntity legal_entity;
          public string client_code;
          public string contact_name;
          public string contact_email;
          public string language;
          public string exact_email;

          public List<CodaMandate> coda_mandates;
          public System.Collections.Generic.List<Bank_Account> bank_accounts;
          public System.Collections.Generic.List<SodaMandate> social_mandates;

          public string mycodabox_url;

          /// <summary>
          /// All three Item methods follow one rule: an index below Count returns the stored
          /// element, an index at or past the end returns a new empty object not stored in the
          /// list, and a negative index throws from the list indexer.
          /// </summary>
          public CodaMandate coda_mandatesItem(int Range)
          {
              CodaMandate b = new CodaMandate();

              if (Range < coda_mandates.Count)
              {
                  b = coda_mandates[Range];
              }
              return b;

          }
          /// <summary>
          /// Each Count and Item method needs its list to be non-null, or it throws
          /// NullReferenceException; with three mandates, coda_mandatesCount gives 3 and
          /// coda_mandatesItem(3) gives an empty one.
          /// </summary>
          public int coda_mandatesCount()
          {
              return coda_mandates.Count;
          }

          public Bank_Account bank_accountssItem(int Range)
          {
              Bank_Account b = new Bank_Account();

              if (Range < bank_accounts.Count)
              {
                  b = bank_accounts[Range];
              }
              return b;

          }
          public int bank_accountsCount()
          {
              return bank_accounts.Count;
          }
          public SodaMandate social_mandatesItem(int Range)
          {
              SodaMandate b = new SodaMandate();

              if (Range < social_mandates.Count)
              {
                  b = social_mandates[Range];
              }
              return b;

          }
          public int social_mandatesCount()
          {
              return social_mandates.Count;
          }
    }
}
