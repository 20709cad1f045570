/*
 * Drives the user-administration DAOs of one Factory against a running DEP service. It creates a
 * folder and a user, links them directly and then through a group, and gives the user a role. A
 * second session signed in as that user checks the role's ACL in its profile. It also covers the
 * conflict on a taken username, contact updates, dealer lookups and the application lookup by
 * client id.
 */
using System;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using ObdaLin.DEP.SDK.DotNet.Client.DAO;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;
using Xunit;

namespace ObdaLin.DEP.SDK.DotNet.Client.Tests
{
    /// <summary>Users, groups, roles, contacts, dealers, applications, profile.</summary>
    [Collection("dep")]
    public class AdminTests
    {
        readonly DepFixture fx;
        public AdminTests(DepFixture fx) { this.fx = fx; }

        [Fact]
        public void Users_reach_folders_through_links_and_groups_and_get_role_acls()
        {
            var factory = fx.Login();
            // An eight-character random tag keeps usernames, folder names and group names unique
            // across runs on the same server.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            var users = factory.Get<UserDAO>();
            var folders = factory.Get<FolderDAO>();
            var groups = factory.Get<GroupDAO>();

            // The arguments are the licence, the folder's name and a VAT number.
            Folder folder = folders.Create(new Folder(DepFixture.LicenseId, "Folder " + tag, "BE0123456789"));
            User user = users.Create(new User { username = "user" + tag, password = "pw" + tag, license_id = DepFixture.LicenseId, is_enabled = true });
            Assert.Equal(user.id, users.Get(DepFixture.LicenseId, "user" + tag).id);

            // No link exists before Add and none remains after Remove.
            Assert.False(folders.IsLinked(folder.id, user.id));
            Assert.True(users.Add(user, folder));
            Assert.True(folders.IsLinked(folder.id, user.id));
            Assert.Contains(users.List(DepFixture.LicenseId, folder.id, 1, 10), u => u.id == user.id);
            Assert.True(users.Remove(user, folder));
            Assert.False(folders.IsLinked(folder.id, user.id));

            Group group = groups.Create(new Group { license_id = DepFixture.LicenseId, name = "Group " + tag });
            Assert.Equal(group.id, groups.Get(DepFixture.LicenseId, "Group " + tag).id);
            // The group is linked to both the user and the folder, which is enough for IsLinked to
            // report the user as reaching the folder.
            Assert.True(groups.Link(group, user, true));
            Assert.True(groups.Link(group, folder, true));
            Assert.True(folders.IsLinked(folder.id, user.id));

            // "Regis%" is a wildcard name filter, and Single fails unless exactly one role matches
            // it.
            Role role = factory.Get<RoleDAO>().List(DepFixture.LicenseId, "", "", 1, 10, "Regis%").Single();
            // The user's own session, so its profile ACLs reflect that user's roles.
            var signedIn = fx.Login("user" + tag, "pw" + tag);
            // GetBool returns the default false when the key is absent.
            Assert.False(JTools.GetBool(signedIn.Get<ProfileDAO>().Get().acls, "dep.obdalin.registrations.generate.allow", false));
            Assert.True(users.Add(user, role));
            // Filtering by the user id lists only roles held by that user, so exactly one is
            // expected.
            Assert.Single(factory.Get<RoleDAO>().List(DepFixture.LicenseId, user.id, "", 1, 10));
            Assert.True(JTools.GetBool(signedIn.Get<ProfileDAO>().Get().acls, "dep.obdalin.registrations.generate.allow", false));
        }

        [Fact]
        public void A_taken_username_is_refused()
        {
            var users = fx.Login().Get<UserDAO>();
            // On failure Create returns null and keeps the HTTP status in Error.
            Assert.Null(users.Create(new User { username = "admin", password = "x" }));
            Assert.Equal(HttpStatusCode.Conflict, users.Error.status_code);
        }

        [Fact]
        public void Contacts_dealers_and_applications()
        {
            var factory = fx.Login();
            var contacts = factory.Get<ContactDAO>();
            Assert.True(contacts.Update("c1", new JObject { { "city", "Liège" } }));
            Assert.Equal("Liège", contacts.Get("c1").city);

            Dealer dealer = factory.Get<DealerDAO>().Create(new Dealer { partner_id = "p1", name = "Dealer " + Guid.NewGuid().ToString("N") });
            Assert.Equal(dealer.id, factory.Get<DealerDAO>().Get("p1", dealer.name).id);
            // A name that matches no dealer gives null, not an exception.
            Assert.Null(factory.Get<DealerDAO>().Get("unknown-dealer"));

            Assert.Equal(DepFixture.ClientId, factory.Get<ApplicationDAO>().GetByClientId(DepFixture.ClientId).client_id);
        }
    }
}
