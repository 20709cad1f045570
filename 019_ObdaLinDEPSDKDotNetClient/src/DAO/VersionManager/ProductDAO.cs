/*
 * Manages version-manager products at plugins/versionmanager/products through list, create, update
 * and delete calls. Creation expects 201 Created, while changes addressed by product.id expect 204
 * No Content. Get builds on List by asking for a single item of one type. Unexpected statuses
 * store result.Error() in Error and yield null or false.
 */
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;
using System.Collections.Generic;
using System.Linq;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO.VersionManager
{
    public class ProductDAO : IDAO
    {
        public ProductDAO(Connection connection) : base(connection)
        {
        }

        public List<OM.VersionManager.Product> List(string licenseId, int page, int per_page, Product.ProductType? type = null, bool withProductsFolders = false)
        {
            Url url = new Url(connection, "plugins/versionmanager/products");
            url.Add("license_id", licenseId);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("with_products_folders", withProductsFolders);
            // type is added only when a value is given, and it is sent as the enum's integer
            // value, so the query carries a number rather than a name.
            if (type != null)
            {
                url.Add("type", (int)type);
            }

            resetError();
            var result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                List<OM.VersionManager.Product> list = new ();
                // The body is read as List<ProductEx> and each item is cast to Product, so callers
                // receive ProductEx instances typed as Product.
                list = result.Value<List<ProductEx>> ().Cast<OM.VersionManager.Product>().ToList();
                return list;
            }

            Error = result.Error();

            return null;
        }

        public Product Get(string licenseId, Product.ProductType type)
        {
            // Page 1 with per_page 1 asks for only the first product of that type. A null or empty
            // list yields null, and on failure Error has already been set inside List.
            List<OM.VersionManager.Product> list = List(licenseId, 1, 1, type);

            if (list != null && list.Count > 0)
            {
                return list[0];
            }

            return null;
        }

        public Product Create(Product product)
        {
            Url url = new Url(connection, "plugins/versionmanager/products");

            resetError();
            var result = this.connection.Query("POST", url.ToUri(), product);

            if (result.status == System.Net.HttpStatusCode.Created)
            {
                return result.Value<OM.VersionManager.Product>();
            }

            Error = result.Error();

            return null;
        }

        public bool Update(Product product)
        {
            // A null product returns false before resetError, so Error keeps its previous value.
            if (product == null)
            {
                return false;
            }

            Url url = new Url(connection, "plugins/versionmanager/products/" + product.id);

            resetError();
            var result = this.connection.Query("PUT", url.ToUri(), product);

            if (result.status == System.Net.HttpStatusCode.NoContent)
            {
                return true;
            }

            Error = result.Error();

            return false;
        }

        public bool Delete(Product product)
        {
            if (product == null)
            {
                return false;
            }

            Url url = new Url(connection, "plugins/versionmanager/products/" + product.id);

            resetError();
            var result = this.connection.Query("DELETE", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.NoContent)
            {
                return true;
            }

            Error = result.Error();

            return false;
        }
    }
}
