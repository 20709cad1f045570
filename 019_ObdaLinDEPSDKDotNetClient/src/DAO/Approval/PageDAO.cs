/*
 * Lists the pages of an approval document as OM.File entries with a GET on
 * plugins/approvals/documents/pages, with document_id passed through url.Add. A 200 OK body
 * becomes the list; any other status sets Error from the result and returns null.
 */
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;
using System.Collections.Generic;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO.Approval
{
    public class PageDAO : IDAO
    {
        public PageDAO(Connection connection) : base(connection)
        {
        }

        /// <summary>
        /// List approval documents pages
        /// </summary>
        /// <param name="document_id">Document id</param>
        /// <returns>List of pages</returns>
        public List<OM.File> List(string document_id)
        {
            Url url = new(connection.Auth.host + "plugins/approvals/documents/pages");
            url.Add("document_id", document_id);

            resetError();
            var result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<List<OM.File>>();
            }

            Error = result.Error();

            return null;
        }
    }
}
