using System;
using System.Net;
using Newtonsoft.Json.Linq;
using ObdaLin.DEP.SDK.DotNet.Client.DAO;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using Xunit;

namespace ObdaLin.DEP.SDK.DotNet.Client.Tests
{
    /// <summary>Licences, cartridges, modules.</summary>
    [Collection("dep")]
    public class LicenceTests
    {
        readonly DepFixture fx;
        public LicenceTests(DepFixture fx) { this.fx = fx; }

        [Fact]
        public void Licence_with_cartridge_and_module()
        {
            var factory = fx.Login();
            var licenses = factory.Get<LicenseDAO>();
            string serial = "SER-" + Guid.NewGuid().ToString("N").Substring(0, 8);

            Assert.True(licenses.IsAvailable(serial));
            License license = licenses.Create(new License { serial = serial, name = "Shop", dealer_id = "d2", is_enabled = true });
            Assert.False(licenses.IsAvailable(serial));
            Assert.Equal(license.id, licenses.Get("d2", serial).id);
            Assert.True(licenses.Update(license.id, new JObject { { "name", "Shop & Co" } }));
            Assert.Equal("Shop & Co", licenses.Get(license.id).name);

            var cartridges = factory.Get<CartridgeDAO>();
            Cartridge cartridge = cartridges.Create(new Cartridge { license_id = license.id, capacity = 100, type = 1, is_ready = true });
            Assert.True(cartridges.Update(cartridge.id, new JObject { { "used", 7 } }));
            Assert.Equal(7, Assert.Single(cartridges.List(license.id, 1, 10)).used);

            ModuleType type = factory.Get<ModuleTypeDAO>().GetByCode("PEPPOL");
            var modules = factory.Get<ModuleDAO>();
            Module module = modules.Create(new Module { license_id = license.id, type_id = type.id, code = type.code, name = type.name, is_enabled = true });
            Assert.Equal(module.id, modules.Get(license.id, "", "PEPPOL").id);
            Assert.Contains(licenses.List("d2", 1, 10, module_code: "PEPPOL"), l => l.id == license.id);

            Assert.True(modules.Delete(module.id));
            Assert.Null(modules.Get(module.id));
            Assert.Equal(HttpStatusCode.NotFound, modules.Error.status_code);
        }
    }
}
