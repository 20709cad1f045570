/*
 * Fetches the pages of an approval document as a list of File objects with a GET on the
 * documents/pages endpoint, passing the document id along. It returns null and sets Error when the
 * status is not 200.
 */
using System.Collections.Generic;
using System.Net;

using PrineRex;
using PrineRex.Tools;
using PrineRex.OM;
using PrineRex.DAO;

namespace EvteRioRestApproval.DAO
{
    public class PageDAO : IDAO
    {
        public PageDAO(Connection connection) : base(connection) {}

        public List<File> List(string document_id)
        {
            Url url = new Url(connection.Auth.host + "plugins/approvals/documents/pages");
            url.Add("document_id",document_id);
            resetError();
            Result res = connection.Query("GET", url.ToUri());
            if(res.status == HttpStatusCode.OK) return res.Value<List<File>>();
            
            Error = res.Error();
            return null;
        }
    }
}
