using System;
using Obdalin.CYTELIO.DAL;
using Xunit;

namespace Obdalin.CYTELIO.DAL.Tests
{
    /// <summary>
    /// The licence token checksum rule, and the token checks refusing when the licence store
    /// cannot be read. No checksum here is made for a real licence.
    /// </summary>
    [Collection("DALEngine")]
    public class LicenceTests
    {
        private static readonly Guid TokenId = new Guid("11111111-2222-3333-4444-555555555555");
        private static readonly Guid LicenceId = new Guid("66666666-7777-8888-9999-000000000000");

        private static string CheckSum(string computerCode = "PC-01", bool sync = false, DateTime? lastCheck = null, int? maxSyncDays = 30, bool selfHost = false)
        {
            return DALEngine.CreateCheckSum(TokenId, LicenceId, computerCode, sync, lastCheck ?? new DateTime(2024, 3, 5, 9, 0, 0), maxSyncDays, selfHost);
        }

        [Fact]
        public void CheckSum_IsUpperHexMd5_AndKeepsOnlyTheDayOfTheLastCheck()
        {
            string morning = CheckSum();
            Assert.Matches("^[0-9A-F]{32}$", morning);
            Assert.Equal(morning, CheckSum(lastCheck: new DateTime(2024, 3, 5, 23, 59, 59)));
            Assert.NotEqual(morning, CheckSum(lastCheck: new DateTime(2024, 3, 6, 9, 0, 0)));
        }

        [Fact]
        public void CheckSum_ChangesWithComputerSyncDelayAndHosting()
        {
            string baseSum = CheckSum();
            Assert.NotEqual(baseSum, CheckSum(computerCode: "PC-02"));
            Assert.NotEqual(baseSum, CheckSum(sync: true));
            Assert.NotEqual(baseSum, CheckSum(maxSyncDays: 31));
            Assert.NotEqual(baseSum, CheckSum(selfHost: true));
            // A missing delay counts as 0.
            Assert.Equal(CheckSum(maxSyncDays: 0), CheckSum(maxSyncDays: null));
        }

        [Fact]
        public void TokenCheck_WithoutReachableLicenceStore_RefusesInsteadOfPassing()
        {
            // The token is in no licence store reachable through the configured 127.0.0.1: the check
            // throws or answers false, never true.
            bool? accepted = null;
            try { accepted = DALEngine.IsComputerCodeCorrect(TokenId, "PC-01"); }
            catch (Exception) { }
            Assert.NotEqual(true, accepted);
            Assert.Null(DALEngine.CurrentContext);
        }
    }
}
