/*
 * Drives DepAdmin against the shared "dep" server. It covers creating and disabling licences,
 * creating customers and updating their contacts, disabling a licence's users, and adding
 * version-manager modules. It also covers the registration and install-code calls, which answer
 * with numeric status codes. Records the admin calls cannot create are pushed with fx.Server.Seed
 * as JSON, written with single quotes that are turned into double quotes before sending. Serials
 * and names carry a random suffix so tests do not clash on the same server.
 */
using System;
using System.Linq;
using Xunit;

namespace Obdalin.DataExchange.Tests
{
    /// <summary>DepAdmin licence/customer admin, version-manager modules, registration codes.</summary>
    [Collection("dep")]
    public class AdminTests
    {
        readonly DepFixture fx;
        public AdminTests(DepFixture fx) { this.fx = fx; }

        /// <summary>
        /// Gives a prefix plus the first 8 hex digits of a GUID.
        /// </summary>
        static string Serial(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 8); }

        [Fact]
        public void licence_is_created_under_the_dealer_and_disabled()
        {
            string token;
            var admin = fx.Open<DepAdmin>(out token);
            string serial = Serial("S");
            Result created = admin.CreateLicense(token, serial, "Branch licence", "");
            Assert.True(created.IsSuccess, created.ErrorMessage);
            // GetLicenseRest is called with an empty token and still returns the record, which
            // shows the new licence filed under dealer "d1".
            Assert.Equal("d1", admin.GetLicenseRest("", serial).dealer_id);

            // After disabling, GetLicenseId reports LicenseDisabled instead of returning an id.
            Assert.True(admin.DisableLicense(token, serial, true).IsSuccess);
            Assert.Equal((int)InternalErrorType.LicenseDisabled, admin.GetLicenseId(token, serial).ErrorCode);
        }

        [Fact]
        public void customer_is_created_once_and_its_contact_updated()
        {
            string token;
            var admin = fx.Open<DepAdmin>(out token);
            string name = Serial("ACME");
            Result created = admin.CreateCustomer(token, name);
            Assert.True(created.IsSuccess, created.ErrorMessage);
            // A second create with the same name returns the existing customer's Id rather than
            // making a duplicate.
            Assert.Equal(created.Id, admin.CreateCustomer(token, name).Id);
            Assert.Equal(created.Id, admin.GetCustomerId(token, name).Id);

            // A customer whose dealer record carries a contact (the server's own customers).
            string known = Serial("KNOWN");
            // The dealer named after the customer links to the seeded contact through contact_id.
            // The update then rewrites that contact, as the later reads of FirstName "Eve" and
            // City "Namur" show.
            fx.Server.Seed(("{ 'contacts': [ { 'id': 'c-" + known + "', 'firstname': 'Old' } ], " +
                            "'dealers': [ { 'id': 'd-" + known + "', 'partner_id': 'bd85bda3-cfe5-4756-9a31-ff0d28aa3a00', 'name': '" + known + "', 'contact_id': 'c-" + known + "' } ] }").Replace('\'', '"'));
            Assert.True(admin.UpdateContactFromCustomerName(token, known, "Eve", "Boss", known, "081", "eve@acme.test", "BE0123456789", "Rue 2", "5000", "BE", "Namur").IsSuccess);
            Result contact = admin.GetContactFromCustomerName(token, known);
            Assert.Equal("Eve", contact.ContactInfo.FirstName);
            Assert.Equal("Namur", contact.ContactInfo.City);
        }

        [Fact]
        public void all_users_of_a_licence_are_disabled()
        {
            string token;
            var admin = fx.Open<DepAdmin>(out token);
            string serial = Serial("STAFF");
            // The seeded licence has two enabled users with password "pw", so both could log in
            // before DisableAllUsers runs.
            fx.Server.Seed(("{ 'licenses': [ { 'id': 'l-" + serial + "', 'serial': '" + serial + "', 'name': 'Staff', 'dealer_id': 'd1', 'is_enabled': true } ], " +
                            "'users': [ { 'id': 'u1-" + serial + "', 'username': 'ann-" + serial + "', 'password': 'pw', 'license_id': 'l-" + serial + "', 'is_enabled': true }, " +
                                      "{ 'id': 'u2-" + serial + "', 'username': 'ben-" + serial + "', 'password': 'pw', 'license_id': 'l-" + serial + "', 'is_enabled': true } ] }").Replace('\'', '"'));
            Assert.True(admin.DisableAllUsers(token, serial).IsSuccess);
            // GetTokenSession takes no token. Its failure for both users shows that every user of
            // the licence was disabled.
            Assert.False(admin.GetTokenSession("ann-" + serial, "pw").IsSuccess);
            Assert.False(admin.GetTokenSession("ben-" + serial, "pw").IsSuccess);
        }

        [Fact]
        public void version_manager_module_is_added_updated_and_removed()
        {
            string token;
            var admin = fx.Open<DepAdmin>(out token);
            // The date is given as eight digits without separators, followed by the extra numbers
            // 2 and 10.5.
            Result added = admin.ModuleVMAddLicense(token, DepFixture.Serial, "ACC-STD", "01022026", 2, 10.5);
            Assert.True(added.IsSuccess, added.ErrorMessage);
            // Adding the same module for the same serial again returns the same Id, so the call
            // updates rather than duplicates. The last two arguments may also be left out.
            Assert.Equal(added.Id, admin.ModuleVMAddLicense(token, DepFixture.Serial, "ACC-STD", "01032026", 3).Id);
            // A date with dashes is refused with BadDate.
            Assert.Equal((int)InternalErrorType.BadDate, admin.ModuleVMAddLicense(token, DepFixture.Serial, "ACC-STD", "2026-03-01").ErrorCode);
            Assert.True(admin.ModuleVMRemoveLicense(token, DepFixture.Serial, "ACC-STD").IsSuccess);
        }

        [Fact]
        public void each_internal_error_keeps_its_own_name()
        {
            string[] names = Enum.GetNames(typeof(InternalErrorType));
            // Enum.ToString gives a single name per value, so two members sharing a value would
            // make one name come back changed and the sequences differ. The test therefore keeps
            // every member's value distinct.
            Assert.Equal(names, names.Select(n => ((InternalErrorType)Enum.Parse(typeof(InternalErrorType), n)).ToString()));
        }

        [Fact]
        public void registration_request_is_recorded_and_code_generation_refused()
        {
            string token;
            var admin = fx.Open<DepAdmin>(out token);
            // An empty machine id gives status -1.
            Assert.Equal(-1, admin.RegistrationResquest(DepFixture.Serial, "", "9.1", "PC1", "joe", "").status);
            RegistrationRequestResult r = admin.RegistrationResquest(DepFixture.Serial, "MACHINE-1", "9.1", "PC1", "joe", "desk");
            // The request reaches the server; issuing the code is a licence step the stand-in always refuses.
            Assert.Equal(-4, r.status);
            Assert.StartsWith("Generate problem", r.message);
            Assert.True(string.IsNullOrEmpty(r.code));
            // An unknown serial gives status -2.
            Assert.Equal(-2, admin.RegistrationResquest("S-NONE", "MACHINE-1", "9.1", "PC1", "joe", "").status);
        }

        [Fact]
        public void install_code_only_for_accountant_licences()
        {
            string token;
            var admin = fx.Open<DepAdmin>(out token);
            // The seeded licence is refused with -3 and an unknown serial with -2, so callers can
            // tell the two cases apart.
            Assert.Equal(-3, admin.GetInstallCode(DepFixture.Serial, "9.1").status);
            Assert.Equal(-2, admin.GetInstallCode("1-NONE", "9.1").status);
        }
    }
}
