/*
 * Reads a fixed JSON client answer into ClientResponse with Newtonsoft.Json and prints the client
 * code and legal entity name. It then walks the mandates and bank accounts by index through their
 * Count and Item methods.
 */
using System;
using Newtonsoft.Json;
using ObdaLin.CodaBox;

// The host's part: read a CodaBox client answer into the COM shapes and walk it with Item/Count.
class Program
{
    static void Main()
    {
        string json = "{\"id\":\"c-1\",\"client_code\":\"ACME\",\"legal_entity\":{\"name\":\"Acme BV\"}," +
                      "\"coda_mandates\":[{\"id\":\"m-1\",\"state\":\"active\",\"ibans\":[\"BE68539007547034\"]}]," +
                      "\"bank_accounts\":[{\"iban\":\"BE68539007547034\",\"bic\":\"KREDBEBB\"}],\"social_mandates\":[]}";
        var client = JsonConvert.DeserializeObject<ClientResponse>(json);
        Console.WriteLine(client.client_code + " " + client.legal_entity.name);
        for (int i = 0; i < client.coda_mandatesCount(); i++)
            Console.WriteLine("mandate " + client.coda_mandatesItem(i).id + " " + client.coda_mandatesItem(i).state + " " + client.coda_mandatesItem(i).ibansItem(0));
        for (int i = 0; i < client.bank_accountsCount(); i++)
            Console.WriteLine("account " + client.bank_accountssItem(i).iban + " " + client.bank_accountssItem(i).bic);
    }
}
