using Obdalin.Intrastat.Classes;
using ViesStandIn;
using Xunit;

namespace ObdalinIntrastat.Tests
{
    /// <summary>VAT numbers checked against the VIES stand-in on 127.0.0.1.</summary>
    public class VatCheckTests : System.IDisposable
    {
        private readonly ViesServer vies;
        private readonly VatCheck check;

        public VatCheckTests()
        {
            vies = new ViesServer(0);
            vies.AddValid("BE0123456749");
            vies.Start();
            check = new VatCheck { ViesUrl = vies.BaseUrl };
        }

        public void Dispose() => vies.Dispose();

        [Fact]
        public void VatIsValid_AsksViesOnceForEachCleanedNumber()
        {
            Assert.True(check.VatIsValid("be 0123.456-749"));
            Assert.False(check.VatIsValid("LU12345678"));
            Assert.Equal(2, vies.Requests);

            // Both answers are kept under the cleaned number: no further request.
            Assert.True(check.VatIsValid("BE0123456749"));
            Assert.Equal(true, check.CheckVatInMemory("BE 0123 456 749"));
            Assert.Equal(false, check.CheckVatInMemory("lu12345678"));
            Assert.Null(check.CheckVatInMemory("FR12345678901"));
            Assert.Equal(2, vies.Requests);
        }

        [Fact]
        public void VatIsValid_RetriesWhileViesIsBusy_ThenKeepsTheAnswer()
        {
            vies.SetBusy("BE0123456749", 2);
            Assert.True(check.VatIsValid("BE0123456749"));
            Assert.Equal(3, vies.Requests);
            Assert.Equal(true, check.CheckVatInMemory("BE0123456749"));
        }

        [Fact]
        public void VatIsValid_GivesUpAfterSevenBusyAnswers_AndKeepsNothing()
        {
            vies.SetBusy("BE0123456749", 100);
            (bool valid, var node) = check.VatCheckVies("BE0123456749");
            Assert.False(valid);
            Assert.Equal("MS_MAX_CONCURRENT_REQ", node["userError"].ToString());
            Assert.Equal(7, vies.Requests);

            Assert.False(check.VatIsValid("BE0123456749"));
            Assert.Null(check.CheckVatInMemory("BE0123456749"));
        }

        [Fact]
        public void VatIsValid_GivesFalseAndKeepsNothing_WhenViesCannotBeReached()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var offline = new VatCheck { ViesUrl = "http://127.0.0.1:" + port + "/taxation_customs/vies/rest-api/ms/" };

            Assert.Equal((false, null), offline.VatCheckVies("BE0123456749"));
            Assert.False(offline.VatIsValid("BE0123456749"));
            Assert.Null(offline.CheckVatInMemory("BE0123456749"));
        }

        [Fact]
        public void VatCheckVies_SendsNothingForANumberTooShort()
        {
            Assert.Equal((false, null), check.VatCheckVies("BE 1"));
            Assert.Equal(0, vies.Requests);
        }

        [Theory]
        [InlineData("QV999999999999", true)]
        [InlineData("QN999999999999", true)]
        [InlineData("BE 9999.9999.9999", true)]
        [InlineData("EL999999999999", true)]   // Greece by its VAT prefix
        [InlineData("GR999999999999", false)]
        [InlineData("XX999999999999", false)]
        [InlineData("BE99999999999", false)]   // eleven nines
        [InlineData("BE999999999998", false)]
        public void IsCounterPartyUnknownForIntrastat_TakesTwelveNinesAfterAKnownPrefix(string vat, bool unknown)
        {
            Assert.Equal(unknown, check.IsCounterPartyUnknownForIntrastat(vat));
        }
    }
}
