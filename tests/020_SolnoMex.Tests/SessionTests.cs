/*
 * Runs the session calls of ObdalinObject64 as Excel makes them, Init, Login, OpenDossier and
 * OpenBookYear, against temporary Installation folders. Each step is checked to refuse when an
 * earlier one failed or was skipped. Separate tests cover a missing ini or users file, the local
 * users file offered by Init, and finding the installation path from the registry. The assembly
 * attribute runs every test of the assembly one at a time.
 */
using System.IO;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolnoMex.Tests
{
    /// <summary>Init, Login, OpenDossier, OpenBookYear as Excel calls them.</summary>
    public class SessionTests
    {
        [Fact]
        public void Init_opens_the_DBF_installation_and_Login_refuses_without_a_serial()
        {
            using (new Installation())
            {
                var obdalin = new ObdalinObject64();
                Assert.Equal(InitializationReturnValue.Succeeded, obdalin.Init());

                // Without a serial, Login returns CannotFoundSerial with its message, and
                // OpenDossier then answers LoginMustBeDone.
                Assert.Equal(LoginReturnValue.CannotFoundSerial, obdalin.Login("ANNA", "WRONG", "E"));
                Assert.Equal("Can not found serial", obdalin.LastErrorMessage());
                Assert.Equal(DossierReturnValue.LoginMustBeDone, obdalin.OpenDossier("DEMO"));
                Assert.NotEqual(BookYearReturnValue.Succeeded, obdalin.OpenBookYear("2024"));
            }
        }

        [Fact]
        public void Init_reports_a_missing_ini_and_a_missing_users_file()
        {
            using (new Installation(withIni: false))
                Assert.Equal(InitializationReturnValue.IniNotFound, new ObdalinObject64().Init());
            // A missing users file gives Failed, not a value of its own.
            using (new Installation(withUsers: false))
                Assert.Equal(InitializationReturnValue.Failed, new ObdalinObject64().Init());
        }

        [Fact]
        public void Init_offers_the_users_file_beside_the_ini_when_UserPath_has_none_and_InitLocal_takes_it()
        {
            string elsewhere = Path.Combine(Path.GetTempPath(), "solnomex-users-" + System.Guid.NewGuid().ToString("N").Substring(0, 6));
            Directory.CreateDirectory(elsewhere);
            try
            {
                // UserPath points to an empty folder, so Init finds no users file there and
                // reports the one beside the ini, which InitLocal then uses.
                using (var install = new Installation(withUsers: false, iniBody: "UserPath=" + elsewhere + "\r\n"))
                {
                    // Init looks for Users.dbf and InitLocal for users.dbf beside ObdaLin.ini.
                    Installation.WriteUsers(Path.Combine(install.Folder, "Users.dbf"));
                    Installation.WriteUsers(Path.Combine(install.Folder, "users.dbf"));
                    var obdalin = new ObdalinObject64();

                    Assert.Equal(InitializationReturnValue.UsersFileLocalFounded, obdalin.Init());
                    Assert.Equal(InitializationReturnValue.Succeeded, obdalin.InitLocal());
                }
            }
            finally { Directory.Delete(elsewhere, true); }
        }

        [Fact]
        public void Calls_out_of_order_are_refused()
        {
            var obdalin = new ObdalinObject64();
            // Login before Init returns NotInitialized, and InitLocal before Init returns Failed.
            Assert.Equal(LoginReturnValue.NotInitialized, obdalin.Login("ANNA", "SECRET"));
            Assert.Equal(InitializationReturnValue.Failed, obdalin.InitLocal());
        }

        [Fact]
        public void The_installation_of_the_highest_version_is_found()
        {
            const string key = @"SOFTWARE\Obdalin\Obdalin\";
            // Compared as text, 9.10 would sort after 10.2, so expecting the 10.2 path shows that
            // versions are compared as numbers. A backslash is appended to the stored path.
            using (RegistryKey older = Registry.LocalMachine.CreateSubKey(key + "9.10"), newer = Registry.LocalMachine.CreateSubKey(key + "10.2"))
            {
                older.SetValue("ObdalinPath", "/tmp/obdalin9.10");
                newer.SetValue("ObdalinPath", "/tmp/obdalin10.2");
            }
            try
            {
                Assert.Equal("/tmp/obdalin10.2\\", Tools.Tools.GetObdalinPath());
            }
            finally
            {
                // The keys are removed even when the assertion fails. Passing false lets an absent
                // key pass without an exception.
                Registry.LocalMachine.DeleteSubKeyTree(key + "9.10", false);
                Registry.LocalMachine.DeleteSubKeyTree(key + "10.2", false);
            }
        }
    }
}
