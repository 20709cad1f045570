using System;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using ObdaLin.DEP.SDK.DotNet.Client.DAO;
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.OM.Approval;
using Xunit;
using ApprovalBatchDAO = ObdaLin.DEP.SDK.DotNet.Client.DAO.Approval.BatchDAO;
using ApprovalDocumentDAO = ObdaLin.DEP.SDK.DotNet.Client.DAO.Approval.DocumentDAO;
using ApprovalPageDAO = ObdaLin.DEP.SDK.DotNet.Client.DAO.Approval.PageDAO;
using ApprobatorDAO = ObdaLin.DEP.SDK.DotNet.Client.DAO.Approval.ApprobatorDAO;
using ConnectAuthDAO = ObdaLin.DEP.SDK.DotNet.Client.DAO.Connect.AuthDAO;
using AuthRequest = ObdaLin.DEP.SDK.DotNet.Client.OM.Connect.AuthRequest;
using ServiceDAO = ObdaLin.DEP.SDK.DotNet.Client.DAO.Offload.ServiceDAO;
using ServiceRegistration = ObdaLin.DEP.SDK.DotNet.Client.OM.Offload.Registration;
using PeppolHistoryDAO = ObdaLin.DEP.SDK.DotNet.Client.DAO.Peppol.HistoryDAO;
using PeppolReceiverDAO = ObdaLin.DEP.SDK.DotNet.Client.DAO.Peppol.ReceiverDAO;
using PeppolSettingsDAO = ObdaLin.DEP.SDK.DotNet.Client.DAO.Peppol.SettingsDAO;
using VM = ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager;
using VMDAO = ObdaLin.DEP.SDK.DotNet.Client.DAO.VersionManager;

namespace ObdaLin.DEP.SDK.DotNet.Client.Tests
{
    /// <summary>Approvals, services, peppol, connect bridge, version manager.</summary>
    [Collection("dep")]
    public class PluginTests
    {
        readonly DepFixture fx;
        public PluginTests(DepFixture fx) { this.fx = fx; }

        Folder NewFolder(Factory factory)
        {
            return factory.Get<FolderDAO>().Create(new Folder(DepFixture.LicenseId, "Plugins " + Guid.NewGuid().ToString("N"), "BE0111111111"));
        }

        [Fact]
        public void Approval_batch_documents_pages_and_approver_settings()
        {
            var factory = fx.Login();
            Folder folder = NewFolder(factory);
            var approvalBatches = factory.Get<ApprovalBatchDAO>();
            Assert.Null(approvalBatches.Get(folder.id, "admin"));
            Batch batch = approvalBatches.Get(folder.id, "admin", true);
            Assert.Equal(batch.id, approvalBatches.Get(folder.id, "admin").id);

            File file = factory.Get<FileDAO>().Upload(batch.id, new FileData("to-approve.pdf", new byte[] { 9 })).file;
            var documents = factory.Get<ApprovalDocumentDAO>();
            Document document = documents.Create(file.id, new AApproval { RuleName = "two-step", Stamp = new AStamp { Name = "approved" } });
            Assert.Equal("two-step", document.Data.Approval.RuleName);
            Assert.Equal(document.id, documents.List(batch.id, 1, 10).Single().id);
            Assert.Equal(file.id, factory.Get<ApprovalPageDAO>().List(document.id).Single().id);
            Assert.True(documents.Delete(document.id));
            Assert.Null(documents.Get(document.id));

            var approbators = factory.Get<ApprobatorDAO>();
            Assert.True(approbators.Update("admin1", new AApprobator { FirstName = "Ada", ApprovalStamp = "OK" }));
            Assert.Equal("Ada", approbators.Get("admin1").FirstName);
        }

        [Fact]
        public void Services_peppol_and_connect_bridge()
        {
            var factory = fx.Login();
            Folder folder = NewFolder(factory);
            Module module = factory.Get<ModuleDAO>().Create(new Module { license_id = DepFixture.LicenseId, folder_id = folder.id, code = "PEPPOL",
                settings = new JObject { { "email", "ap@shop.be" }, { "peppol_id", "0208:0123456789" } } });

            var services = factory.Get<ServiceDAO>();
            var service = services.Create(new ServiceRegistration { license_id = DepFixture.LicenseId, module_code = "PEPPOL", service_identifier = "peppol.send", is_enabled = true });
            Assert.Equal(module.id, service.module_id);
            Assert.Equal(service.id, services.GetByCode("peppol.send", DepFixture.LicenseId, "PEPPOL").id);
            Assert.True(services.Update(service, new JObject { { "is_enabled", false } }));
            Assert.False(services.GetById(service.id).is_enabled);

            Assert.Equal("0208:0123456789", factory.Get<PeppolSettingsDAO>().Get(module.id).peppol_id);
            var receivers = factory.Get<PeppolReceiverDAO>();
            Assert.Contains("ubl-be", receivers.Get("0208", "0123456789").supported_formats.invoice);
            Assert.Null(receivers.Get("0208", "0000000000"));
            Assert.Equal(HttpStatusCode.NotFound, receivers.Error.status_code);

            // a batch of the PEPPOL custom type (the id 003 sends) is in the history, another batch is not
            Batch sent = factory.Get<BatchDAO>().Create(new Batch(folder.id, "", "invoice 12", "d32def54-befb-483a-9bb1-c9eccf2277cc", 0, ""));
            Batch other = factory.Get<BatchDAO>().Create(new Batch(folder.id, "", "scan", "scan", 0, ""));
            File ubl = factory.Get<FileDAO>().Upload(sent.id, new FileData("INV-12.xml", new byte[] { 60, 47, 62 })).file;
            factory.Get<FileDAO>().Upload(other.id, new FileData("scan.pdf", new byte[] { 1 }));
            var history = factory.Get<PeppolHistoryDAO>();
            Assert.Equal("INV-12.xml", history.List(folder.id, 1, 10).Single().name);
            Assert.Equal(ubl.id, history.Get(ubl.id).ubl_id);

            var connect = factory.Get<ConnectAuthDAO>();
            Assert.Null(connect.GetConnection(new AuthRequest("admin1", folder.id)));
            Assert.Equal(HttpStatusCode.Forbidden, connect.Error.status_code);
            Assert.True(factory.Get<UserDAO>().Add(new User { id = "admin1" }, folder));
            Assert.False(string.IsNullOrEmpty(connect.GetConnection(new AuthRequest("admin1", folder.id)).access_token));
        }

        [Fact]
        public void Version_manager_products_modules_licence_infos_and_registrations()
        {
            var factory = fx.Login();
            var products = factory.Get<VMDAO.ProductDAO>();
            VM.Product product = products.Create(new VM.Product { license_id = DepFixture.LicenseId, type = VM.Product.ProductType.Logistics, version = "10.2" });
            Assert.NotNull(factory.Get<VMDAO.ProductFolderDAO>().Create(product.id, new VM.ProductFolder { folder_name = "Stock" }));
            var listed = (VM.ProductEx)products.List(DepFixture.LicenseId, 1, 10, VM.Product.ProductType.Logistics, true).Single();
            Assert.Equal("Stock", listed.products_folders.Single().folder_name);
            product.version = "10.3";
            Assert.True(products.Update(product));
            Assert.Equal("10.3", products.Get(DepFixture.LicenseId, VM.Product.ProductType.Logistics).version);

            VM.ModuleType type = factory.Get<VMDAO.ModuleTypeDAO>().GetByReference("ACC-STD");
            var modules = factory.Get<VMDAO.ModuleDAO>();
            Assert.NotNull(modules.Create(new VM.Module { license_id = DepFixture.LicenseId, module_type_id = type.id, quantity = 2 }));
            Assert.Equal(2, modules.GetByReference("ACC-STD", DepFixture.LicenseId).quantity);
            Assert.Equal("ACC-STD", modules.List(DepFixture.LicenseId, 1, 10, product: VM.Product.ProductType.Accounting).Single().module_type.reference);
            Assert.Empty(modules.List(DepFixture.LicenseId, 1, 10, product: VM.Product.ProductType.Logistics));

            var infos = factory.Get<VMDAO.LicenseInfoDAO>();
            Assert.NotNull(infos.Create(new VM.LicenseInfo { license_id = DepFixture.LicenseId, category = VM.LicenseInfo.Category.School }));
            Assert.Equal(VM.LicenseInfo.Category.School, infos.GetBySerial(DepFixture.Serial).category);

            var registrations = factory.Get<VMDAO.RegistrationDAO>();
            VM.Registration registration = registrations.Request(new VM.Registration.Request { serial = DepFixture.Serial, machine_code = "M-42", computer_name = "PC42" });
            Assert.Equal("M-42", registrations.Get(registration.id).machine_code);
            Assert.Null(registrations.Request(new VM.Registration.Request { serial = "NO-SUCH-SERIAL", machine_code = "M-1" }));
            // The stand-in issues no registration code: generation is always refused.
            Assert.False(registrations.Generate(registration, "ap@shop.be"));
            Assert.Null(registrations.Get(registration.id).registration_code);
        }
    }
}
