/*
 * Communication message payload: recipient user list, transport type, the user, license and folder
 * it relates to, and free-form JSON data.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM.Communication 
{
    /// <summary>
    /// A communication message model
    /// </summary>
    public class Message
    {
        public List<string> user_list;
        public string transport_type;

        public string user_id;
        public string license_id;
        public string folder_id;

        public JObject data;

        public Message() : base()
        { }

    }
}
