/*
 * Manages the folders of a version-manager product. Listing and creation use
 * plugins/versionmanager/products/{productId}/folders. Update and delete use
 * plugins/versionmanager/products/folders/{id} and need only the folder's own id. A listing
 * expects 200 OK, creation 201 Created and changes 204 No Content; any other status stores
 * result.Error() in Error and returns null or false.
 */
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;
using System.Collections.Generic;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO.VersionManager
{
    public class ProductFolderDAO : IDAO
    {
        public ProductFolderDAO(Connection connection) : base(connection)
        {
        }

        /// <summary>
        /// productId is placed into the path as given, and page and per_page go through url.Add.
        /// </summary>
        public List<ProductFolder> List(string productId, int page, int per_page)
        {
            Url url = new Url(connection, "plugins/versionmanager/products/" + productId + "/folders");
            url.Add("page", page);
            url.Add("per_page", per_page);

            resetError();
            var result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<List<ProductFolder>>();
            }

            Error = result.Error();

            return null;
        }

        /// <summary>
        /// The owning product comes from the productId argument, not from productFolder. The 201
        /// body is returned as the created ProductFolder.
        /// </summary>
        public ProductFolder Create(string productId, ProductFolder productFolder)
        {
            Url url = new Url(connection, "plugins/versionmanager/products/" + productId + "/folders");

            resetError();
            var result = this.connection.Query("POST", url.ToUri(), productFolder);

            if (result.status == System.Net.HttpStatusCode.Created)
            {
                return result.Value<ProductFolder>();
            }

            Error = result.Error();

            return null;
        }

        public bool Update(ProductFolder productFolder)
        {
            // A null folder returns false with no request and leaves Error as it was.
            if (productFolder == null)
            {
                return false;
            }

            // The path leaves out the product id, so the folder id alone selects the target.
            Url url = new Url(connection, "plugins/versionmanager/products/folders/" + productFolder.id);

            resetError();
            var result = this.connection.Query("PUT", url.ToUri(), productFolder);

            if (result.status == System.Net.HttpStatusCode.NoContent)
            {
                return true;
            }

            Error = result.Error();

            return false;
        }

        public bool Delete(ProductFolder productFolder)
        {
            if (productFolder == null)
            {
                return false;
            }

            Url url = new Url(connection, "plugins/versionmanager/products/folders/" + productFolder.id);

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
