/*
 * Checks three migration helpers with no connection. The licence check refuses any serial that is
 * not eight characters long. CheckUserUsed classifies a login by its user name.
 * GetUsersEncryptCode keeps the end of the serial.
 */
using System.Data.SqlClient;
using Obdalin.Database.Migration;
using Xunit;

namespace ObdalinDatabase.Tests
{
    /// <summary>
    /// Migration rules that need no server: the serial check, the names derived from the serial and
    /// the users-file encrypt code.
    /// </summary>
    public class MigrationRulesTests
    {
        [Theory]
        [InlineData("")]
        [InlineData("1234567")]
        [InlineData("123456789")]
        public void LicenceServerUser_RefusesSerialNotEightLong(string serial)
        {
            // The connection argument is null, so the serial length alone decides these cases: 0,
            // 7 and 9 characters all return the same tuple.
            Assert.Equal((false, "bad licence"), UsersAndRolesTools.CheckObdalinLicenceServerUser(null, serial));
        }

        [Theory]
        [InlineData("Data Source=s;Integrated Security=true", UsersAndRolesTools.TypeOfUser.Other)]
        [InlineData("Data Source=s;User ID=ZALRINEX_GENERIC;Password=p", UsersAndRolesTools.TypeOfUser.Generic)]
        [InlineData("Data Source=s;User ID=ZALRINEX_12345678;Password=p", UsersAndRolesTools.TypeOfUser.Licence)]
        [InlineData("Data Source=s;User ID=sa;Password=p", UsersAndRolesTools.TypeOfUser.Other)]
        public void LoginKind_FollowsTheLoginName(string cs, UsersAndRolesTools.TypeOfUser expected)
        {
            // Integrated security has no user name and counts as Other, like sa. A GENERIC suffix
            // gives Generic and an eight-digit suffix gives Licence.
            Assert.Equal(expected, UsersAndRolesTools.CheckUserUsed(new SqlConnectionStringBuilder(cs)));
        }

        [Theory]
        [InlineData("12345678", "2345678")]
        [InlineData("123", "123")]
        public void UsersEncryptCode_IsTheLastSevenCharacters(string serial, string expected)
        {
            // "12345678" drops only its first character. A serial shorter than seven, such as
            // "123", comes back whole.
            Assert.Equal(expected, GenericTools.GetUsersEncryptCode(serial));
        }
    }
}
