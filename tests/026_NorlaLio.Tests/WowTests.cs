using System;
using System.IO;
using System.Linq;
using EntityApiServer;
using NorlaLio.Wow;
using Obdalin.Apis.Services;
using Obdalin.Apis.Services.v2;
using Obdalin.CYTELIO.OM;
using Xunit;

// Mono's System.Web deadlocks when its configuration is first read on two threads at once (the VIES SOAP
// client's and the entity stand-in's query parsing), so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorlaLio.Tests
{
    public class WowTests
    {
        const string Email = "accounting@example.be";
        const string ExchangeCode = "exchange-code-1";

        // with their ids and the customer's Third_Id, as the folder holds them
        static void Put(EntitiesServices store, string code, string name, DateTime? customerModified, DateTime? thirdModified, string vat = "0123456789")
        {
            // The Third is inserted first because the Customer refers to the Id it returns. The
            // vat default is a ten-digit number, so the formatting check below has one to work on.
            Third third = store.Insert(new Third { Id = Guid.NewGuid(), Code = code, Name = name, VatNumber = vat, Modified = thirdModified }, 1, false, true);
            store.Insert(new Customer { Id = Guid.NewGuid(), Code = code, Memo = "memo " + code, Third_Id = third.Id, Modified = customerModified }, 1, false, true);
        }

        [Fact]
        public void WowClassLogsInAndReadsTheFolderCustomers()
        {
            // A token lifetime of one hour keeps the access token valid for the whole test.
            EntityServer server = new EntityServer(LocalRoute.FreePort(), Email, ExchangeCode, TimeSpan.FromHours(1));
            server.Start();
            try
            {
                // lastScan is one day back, and each Modified stamp below is either now or 30 days
                // before it, so every stamp falls clearly on one side.
                DateTime lastScan = DateTime.Now.AddDays(-1);
                EntitiesServices store = new EntitiesServices(new UserCredential(server.BaseUrl, Email, ExchangeCode), "F001");
                // C001 changed only on the customer and C002 only on its third. C003 has no stamps
                // at all and must not be reported as changed.
                Put(store, "C001", "Acme", DateTime.Now, lastScan.AddDays(-30));
                Put(store, "C002", "Globex", lastScan.AddDays(-30), DateTime.Now);
                Put(store, "C003", "Initech", null, null);

                WowClass wow = new WowClass();
                wow.pcUrl = server.BaseUrl;
                // Login uses the same folder code, F001, that the data was seeded in.
                Assert.True(wow.Login(Email, ExchangeCode, "F001"));

                Assert.True(wow.CustomerExist("C003"));
                Assert.False(wow.CustomerExist("C999"));
                // changed after the last scan: C001 itself, C002 through its third
                List changed = wow.getAllCustomerCode(lastScan);
                // Each entry of the returned List is a StructField whose Value is a code, and the
                // expected order is C001 then C002.
                Assert.Equal(new[] { "C001", "C002" }, Enumerable.Range(0, changed.Size()).Select(i => ((StructField)changed.GetValue(i)).Value));

                List fields = wow.GetCustomerFieldsListByCode("C003");
                var byName = Enumerable.Range(0, fields.Size()).Select(i => (StructField)fields.GetValue(i)).ToDictionary(f => f.Field, f => f.Value);
                Assert.Equal("C003", byName["CODE"]);
                Assert.Equal("memo C003", byName["MEMO"]);
                Assert.Equal("Initech", byName["NAME"]);
                // The ten-digit VAT 0123456789 comes back in groups of 4, 3 and 3 digits separated
                // by dots.
                Assert.Equal("0123.456.789", byName["VATNUM"]);
                // WOWTHGUID carries the id of the customer's third as a string.
                Assert.Equal(store.GetByCode<Customer>("C003").Third_Id.ToString(), byName["WOWTHGUID"]);
                // a code padded with spaces finds the customer, its fields and its balance rows
                store.Insert(new Obdalin.CYTELIO.OM.Accounting.CustomerBalance { Id = Guid.NewGuid(), Parent_Id = store.GetByCode<Customer>("C003").Id, Total = 12.5m }, 1, false, true);
                Assert.Equal(12.5m, wow.GetBalance(" C003 "));
                Assert.Contains(wow.GetCustomerFieldsListByCode(" C003 ").Value.Cast<StructField>(), f => f.Field == "CODE" && f.Value == "C003");
                // no VAT number, or one of another length, is sent as it is
                Put(store, "C004", "Hooli", null, null, null);
                Put(store, "C005", "Vandelay", null, null, "12345678");
                Func<string, string> vatOf = code => wow.GetCustomerFieldsListByCode(code).Value.Cast<StructField>().Single(f => f.Field == "VATNUM").Value;
                // A null VAT number comes back as an empty string.
                Assert.Equal("", vatOf("C004"));
                Assert.Equal("12345678", vatOf("C005"));

                // a supplier is updated through its own resource; an unknown code is reported
                Third supplierThird = store.Insert(new Third { Id = Guid.NewGuid(), Code = "S001", Name = "Umbrella" }, 1, false, true);
                store.Insert(new Supplier { Id = Guid.NewGuid(), Code = "S001", Third_Id = supplierThird.Id, Third = supplierThird }, 2, false, true);
                List update = new List();
                update.AddValue(new StructField { Field = "NAME", Value = "Umbrella Corp" });
                // UpdateThirdByCode returns 0 when the supplier was found and its third renamed,
                // and 1 for S999, which does not exist.
                Assert.Equal(0, wow.UpdateThirdByCode("S001", update));
                Assert.Equal("Umbrella Corp", store.GetByCode<Supplier>("S001", 2).Third.Name);
                Assert.Equal(1, wow.UpdateThirdByCode("S999", update));

                // The trailing separator is needed because the log path is built by appending
                // logWow.txt straight to the directory, as the check below does.
                string dir = Path.Combine(Path.GetTempPath(), "norlalio-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
                Directory.CreateDirectory(dir);
                // Because lLogNorlaLio is on and cTempDir is set, the failed login below writes
                // its reason to logWow.txt in this directory.
                WowClass wrong = new WowClass { pcUrl = server.BaseUrl, lLogNorlaLio = true, cTempDir = dir };
                Assert.False(wrong.Login(Email, "not-the-code", "F001"));
                Assert.False(wrong.isCredentialOk);
                // Once isCredentialOk is false, GetOpenDocumentHeader returns null.
                Assert.Null(wrong.GetOpenDocumentHeader("C001"));
                Assert.Contains("Authentication is not success Not Authentication, Error code: Unauthorized", File.ReadAllText(dir + "logWow.txt"));
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
