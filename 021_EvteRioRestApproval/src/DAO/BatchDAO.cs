/*
 * Looks up the approval batch for a folder and user with a GET on the approvals plugin's batches
 * endpoint, passing create along as well. It returns the Batch on HTTP 200; otherwise it stores
 * the response's error in Error and returns null.
 */
using System;
using System.Net;

using PrineRex;
using PrineRex.Tools;
using PrineRex.OM;
using PrineRex.DAO;

namespace EvteRioRestApproval.DAO
{
    public class BatchDAO : IDAO
    {
        public BatchDAO(Connection connection) : base(connection) {}

        public Batch Get(string folder_id, string username, bool create = false)
        {
            // An empty or null folder id returns null before resetError, so Error keeps whatever
            // an earlier call left in it.
            if(String.IsNullOrEmpty(folder_id)) return null;
            Url url = new Url(connection.Auth.host + "plugins/approvals/batches");
            url.Add("folder_id",folder_id);
            url.Add("username",username);
            url.Add("create",create);
            resetError();
            Result res = connection.Query("GET", url.ToUri());
            if(res.status == HttpStatusCode.OK) return res.Value<Batch>();
            
            Error = res.Error();
            return null;
        }
    }
}
