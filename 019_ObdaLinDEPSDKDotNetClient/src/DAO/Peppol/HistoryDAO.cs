/*
 * Reads history entries under plugins/peppol/codabox/history. List pages through a folder's
 * entries and Get fetches one file's entry by id. Each returns HistoryFile data only on 200 OK;
 * otherwise it stores result.Error() in Error and returns null.
 */
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.OM.Peppol;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;
using System.Collections.Generic;

namespace ObdaLin.DEP.SDK.DotNet.Client.DAO.Peppol
{
    public class HistoryDAO : IDAO
    {
        public HistoryDAO(Connection connection) : base(connection)
        {
        }

        /// <summary>
        /// folder_id, page, per_page and get_status all go through url.Add. get_status defaults to
        /// false here but to true in Get, so a single lookup requests status by default while a
        /// listing does not.
        /// </summary>
        public List<HistoryFile> List(string folder_id, int page, int per_page, bool get_status = false)
        {
            Url url = new (connection.Auth.host + "plugins/peppol/codabox/history");

            url.Add("folder_id", folder_id);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("get_status", get_status);

            resetError();
            var result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<List<HistoryFile>>();
            }

            Error = result.Error();

            return null;
        }

        public HistoryFile Get(string file_id, bool get_status = true)
        {
            Url url = new(connection.Auth.host + "plugins/peppol/codabox/history/" + file_id);
            url.Add("get_status", get_status);

            resetError();
            var result = this.connection.Query("GET", url.ToUri(), null);

            if (result.status == System.Net.HttpStatusCode.OK)
            {
                return result.Value<HistoryFile>();
            }

            Error = result.Error();

            return null;
        }
    }
}
