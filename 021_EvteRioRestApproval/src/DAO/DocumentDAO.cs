/*
 * Reads, lists, attaches approvals to and deletes approval documents through the approvals
 * plugin's REST endpoints. Every request is preceded by resetError. Reads expect 200 and writes
 * expect 204; any other status stores the response's error in Error and yields null or false.
 * Create chains into Get to return the updated document.
 */
using System;
using System.Collections.Generic;
using System.Net;

using PrineRex;
using PrineRex.Tools;
using PrineRex.OM;
using PrineRex.DAO;
using EvteRioRestApproval.OM;

namespace EvteRioRestApproval.DAO
{
    public class DocumentDAO : IDAO
    {
        public DocumentDAO(Connection connection) : base(connection) {}

        public Document Get(string document_id)
        {
            // An empty id skips the request and leaves Error untouched.
            if(String.IsNullOrEmpty(document_id)) return null;
            Url url = new Url(connection.Auth.host + "plugins/approvals/documents/" + document_id);
            resetError();
            Result res = connection.Query("GET", url.ToUri());
            if(res.status == HttpStatusCode.OK) return res.Value<Document>();
            
            Error = res.Error();
            return null;
        }

        public List<Document> List(string batch_id, int page, int per_page)
        {
            Url url = new Url(connection.Auth.host + "plugins/approvals/documents");
            // batch_id, page and per_page are sent unchecked, unlike the id check in Get.
            url.Add("batch_id",batch_id);
            url.Add("page",page);
            url.Add("per_page",per_page);
            resetError();
            Result res = connection.Query("GET", url.ToUri());
            if(res.status == HttpStatusCode.OK) return res.Value<List<Document>>();
            
            Error = res.Error();
            return null;
        }

        public Document Create (string file_id, AApproval approval)
        {
            Url url = new Url(connection.Auth.host + "plugins/approvals/documents/approval/" + file_id);
            resetError();
            Result res = connection.Query("PUT", url.ToUri(), approval);
            // A 204 carries no body, so the document is fetched again, passing the file id as the
            // document id; if that Get fails, null comes back with Get's Error.
            if(res.status == HttpStatusCode.NoContent) return Get(file_id);
            
            Error = res.Error();
            return null;
        }

        public bool Delete( string document_id)
        {
            Url url = new Url(connection.Auth.host + "plugins/approvals/documents/" + document_id);
            resetError();
            Result res = connection.Query("DELETE", url.ToUri());
            if(res.status == HttpStatusCode.NoContent) return true;

            Error = res.Error();
            return false;
        }
    }
}
