using System.IO;
using SaftExport;
using Xunit;

namespace FAIA.Tests
{
    /// <summary>Accounts classified into balance categories from Parameters.xml and BalanceInternal_LUX.xml.</summary>
    public class BalanceClassificationTests
    {
        static readonly string Resources = Path.Combine(Path.GetDirectoryName(typeof(BalanceClassificationTests).Assembly.Location), "Resources");

        static ZALRINEXBalanceInternalXML Load(string country = "LU")
        {
            // The balance file lies under <install>\Resources\Org; the shipped Resources folder stands for the install.
            var balance = new ZALRINEXBalanceInternalXML();
            balance.ReadParamXML(Path.GetDirectoryName(Resources) + "\\", Path.Combine(Resources, "Parameters.xml"), country);
            return balance;
        }

        [Fact]
        public void Accounts_get_the_category_of_their_order_page_range()
        {
            var balance = Load();
            Assert.Equal("Charges", balance.Find("AccountType='600100'"));
            Assert.Equal("Income", balance.Find("accounttype='70010500'"));
            Assert.Equal("Liabilities", balance.Find("AccountType='440000'"));
            Assert.Contains(balance.AccountTypeSaft, t => t.Name == "Charges" && t.AccountNumberFrom == "60000000" && t.AccountNumberTo == "69999999");
        }

        [Fact]
        public void IntervalOut_leaves_a_range_out_and_a_single_account_matches_only_itself()
        {
            var balance = Load();
            Assert.Equal("Assets", balance.Find("AccountType='105000'"));
            Assert.Equal("Liabilities", balance.Find("AccountType='106500'"));
            Assert.Equal("Income", balance.Find("AccountType='410000'"));
            Assert.Null(balance.Find("AccountType='410001'"));
            Assert.Contains(balance.AccountTypeSaft, t => t.Name == "Income" && t.AccountNumberFrom == "41000000" && t.AccountNumberTo == "41000000");
        }

        [Fact]
        public void Every_entry_of_an_IntervalOut_list_leaves_its_accounts_out()
        {
            string install = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(install, "Resources", "Org"));
            try
            {
                File.WriteAllText(Path.Combine(install, "Resources", "Org", "BalanceInternal_LUX.xml"),
                    "<BalanceInternal><Heading><OrderPage>1</OrderPage><Interval>100000/399999</Interval><IntervalOut>106000/106999;108000;109000</IntervalOut></Heading>" +
                    "<Heading><OrderPage>2</OrderPage><Interval>108000;106000/106999</Interval></Heading></BalanceInternal>");
                var balance = new ZALRINEXBalanceInternalXML();
                balance.ReadParamXML(install + "\\", Path.Combine(Resources, "Parameters.xml"), "LU");

                Assert.Equal("Liabilities", balance.Find("AccountType='106500'"));
                Assert.Equal("Liabilities", balance.Find("AccountType='108000'"));
                Assert.Equal("Assets", balance.Find("AccountType='107000'"));
                Assert.Null(balance.Find("AccountType='109000'"));
                Assert.Contains(balance.AccountTypeSaft, t => t.Name == "Liabilities" && t.AccountNumberFrom == "10800000" && t.AccountNumberTo == "10800000");
            }
            finally
            {
                Directory.Delete(install, true);
            }
        }

        [Fact]
        public void Unknown_accounts_other_forms_and_other_countries_give_nothing()
        {
            var balance = Load();
            Assert.Null(balance.Find("AccountType='900000'"));
            Assert.Null(balance.Find("AccountType='ABC'"));
            Assert.Null(balance.Find("Account='600100'"));
            Assert.Null(Load("BE").Find("AccountType='600100'"));
        }
    }
}
