/*
 * Builds a fake Virtual Invoice installation and checks how VIApplication finds the program and
 * its configuration folder, and how VIConfiguration reads the module switches. InstallProgram
 * registers a COM ProgID whose CLSID points at an empty exe. ConfigFolderInIni adds a
 * VirtualInvoice.ini beside that exe. Each test then builds a new VIApplication or VIConfiguration
 * and compares what it resolves with the folders the test created. The registry keys written here
 * are not removed, and each later InstallProgram call overwrites the ProgID's CLSID.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace ObdaLin.VirtualInvoice.Core.Tests
{
    // The registry keys the code reads are process-wide (Mono keeps its own registry): one class, run in order.
    public class VirtualInvoiceTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own GUID folder;
        /// nothing here deletes these folders.
        /// </summary>
        readonly string _root = Path.Combine(Path.GetTempPath(), "vi-" + Guid.NewGuid().ToString("N"));

        string InstallProgram()
        {
            string exeDir = Directory.CreateDirectory(Path.Combine(_root, "program")).FullName;
            string exe = Path.Combine(exeDir, "VirtualInvoice.exe");
            File.WriteAllText(exe, "");
            // A new upper-case CLSID on each call; the ProgID's default value then points at it,
            // so the most recently installed exe is the one found.
            string clsid = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
            using (var key = Registry.ClassesRoot.CreateSubKey(@"VirtualInvoice.VIMainObject\CLSID")) key.SetValue("", clsid);
            using (var key = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + clsid + @"\LocalServer32")) key.SetValue("", "\"" + exe + "\"");
            return exe;
        }

        /// <summary>
        /// LocalPath is a folder that exists. NetworkPath is _root\none, which does not exist
        /// unless a test creates it. UseNetwork takes the caller's value.
        /// </summary>
        string ConfigFolderInIni(string useNetwork = "false")
        {
            string exe = InstallProgram();
            string config = Directory.CreateDirectory(Path.Combine(_root, "config")).FullName;
            // The ini lines are separated by \n alone.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(exe), "VirtualInvoice.ini"),
                "[Resources]\nLocalPath=" + config + "\nNetworkPath=" + Path.Combine(_root, "none") + "\nUseNetwork=" + useNetwork + "\n");
            return config;
        }

        [Fact]
        public void LocatesTheProgramThroughItsComRegistration()
        {
            string exe = InstallProgram();
            var app = new VIApplication();
            Assert.Equal(exe, app.getExeInstallationPath());
            // The ini is looked for in the exe's own folder under the fixed name
            // VirtualInvoice.ini.
            Assert.Equal(Path.Combine(Path.GetDirectoryName(exe), "VirtualInvoice.ini"), app.getIniPath());
        }

        [Fact]
        public void ConfigurationFolderFromIniOrElseFromUserRegistry()
        {
            // The ini has UseNetwork=false, so LocalPath is expected.
            string config = ConfigFolderInIni();
            Assert.Equal(config, new VIApplication().getConfigurationPath());

            // No ini beside the program: the user's registry settings are read instead.
            File.Delete(Path.Combine(Path.GetDirectoryName(new VIApplication().getExeInstallationPath()), "VirtualInvoice.ini"));
            string regConfig = Directory.CreateDirectory(Path.Combine(_root, "regconfig")).FullName;
            // This per-user key uses the same value names as the ini's [Resources] section.
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\ObdaLin Application\Virtual Invoice\Resources"))
            {
                key.SetValue("LocalPath", regConfig);
                key.SetValue("UseNetwork", "false");
            }
            Assert.Equal(regConfig, new VIApplication().getConfigurationPath());
        }

        [Fact]
        public void NetworkFolderWhenTheLanIsUp()
        {
            // UseNetwork is true, but the network folder does not exist yet, so the first call
            // still yields the local folder.
            string local = ConfigFolderInIni("true");
            string network = Path.Combine(_root, "none");
            // The LAN check goes through sensapi.dll (the Win32 stand-in here): with the LAN up the
            // existing network folder wins, otherwise the local one.
            Assert.Equal(local, new VIApplication().getConfigurationPath());
            Directory.CreateDirectory(network);
            // The expected result mirrors the LAN test: any interface that is not loopback and is
            // up counts as a LAN.
            bool lanUp = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                n.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback &&
                n.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up);
            // The network folder now exists, so whether a LAN interface is up alone decides the
            // expected folder.
            Assert.Equal(lanUp ? network : local, new VIApplication().getConfigurationPath());
        }

        [Fact]
        public void ModuleChecksReadTheConfigurationFiles()
        {
            string config = ConfigFolderInIni();
            // Only the plugin named MsgQueuePluginIndexing with Activate True matters to the
            // indexing check; the Other entry is there alongside it.
            File.WriteAllText(Path.Combine(config, "VirtualInvoice Settings.xml"),
                "<VISettings><AutomationPlugins><AutomationPlugin Name=\"Other\" Activate=\"True\"/>" +
                "<AutomationPlugin Name=\"MsgQueuePluginIndexing\" Activate=\"True\"/></AutomationPlugins></VISettings>");
            File.WriteAllText(Path.Combine(config, "VirtualInvoice Notification.xml"),
                "<UserMailNotifications><Contact>approver@example.invalid</Contact></UserMailNotifications>");
            // A licence file whose activation was never granted: the approval module is refused.
            File.WriteAllText(Path.Combine(config, "Virtual Invoice License.xml"),
                "<License><Company>Test</Company><Serial>12345678</Serial><InstallCode>X</InstallCode><Activated>not-activated</Activated></License>");

            var vi = new VIConfiguration();
            // isOffloadModuleEnabled of a name absent from the settings file gives false.
            Assert.True(vi.isOffloadIndexingModuleEnabled());
            Assert.False(vi.isOffloadModuleEnabled("Missing"));
            Assert.True(vi.isApprovalModuleEnabled());
            Assert.False(vi.isApprovalModuleAvailable());

            File.WriteAllText(Path.Combine(config, "VirtualInvoice Notification.xml"), "<UserMailNotifications/>");
            Assert.False(new VIConfiguration().isApprovalModuleEnabled());
        }
    }
}
