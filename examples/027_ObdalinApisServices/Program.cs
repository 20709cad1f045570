// Example host of the entity API client, as 026's WowClass uses it: opens a folder session,
// inserts two customers, reads them by code, all and filter, updates one and deletes it.
// Start the entity API stand-in first (stubs/EntityApiServer), then:
//   mono Obdalin.Apis.Services.Example.exe [baseUrl] [email] [exchange code] [folder]
using System;
using Obdalin.Apis.Services;
using Obdalin.Apis.Services.v2;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.OM;

namespace Obdalin.Apis.Services.Example
{
    class Program
    {
        static int Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:5027/";
            var credential = new UserCredential(url, args.Length > 1 ? args[1] : "accounting@example.be", args.Length > 2 ? args[2] : "exchange-code-1");
            EntitiesServices folder;
            try
            {
                folder = new EntitiesServices(credential, args.Length > 3 ? args[3] : "F001");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 1;
            }
            Console.WriteLine("authenticated at " + url + ", access token " + credential.AccessToken);

            foreach (var code in new[] { "C001", "C002" })
            {
                var customer = new Customer { Code = code, Memo = "customer " + code, Third = new Third { Code = code, Name = "Third " + code } };
                folder.Insert(customer, 2);
                Console.WriteLine("inserted " + code);
            }

            var c1 = folder.GetByCode<Customer>("C001", 2);
            Console.WriteLine("by code: " + c1.Code + " '" + c1.Memo + "' third " + c1.Third.Name);
            foreach (var c in folder.GetAll<Customer>())
                Console.WriteLine("all: " + c.Code + " " + c.Id);

            var criteria = new CustomerDAO().CreateCriteria();
            criteria.Add(Condition.Eq(BaseCustomer.Names.Code, "C002"));
            foreach (var c in folder.GetFilterAll<Customer>(criteria))
                Console.WriteLine("filter Code = C002: " + c.Code + " '" + c.Memo + "'");

            c1.Memo = "updated";
            folder.UpdateByCode<Customer>(c1, 2, false);
            Console.WriteLine("after update: '" + folder.GetByCode<Customer>("C001").Memo + "'");

            folder.DeleteByCode<Customer>("C001");
            Console.WriteLine("after delete: C001 " + (folder.GetByCode<Customer>("C001") == null ? "gone" : "still there") + ", " + folder.GetAll<Customer>().Count + " left");
            folder.DeleteAll<Customer>();
            return 0;
        }
    }
}
