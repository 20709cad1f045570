using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Newtonsoft.Json;

namespace Obdalin.MessageQueue.JSonClass
{
    /// <summary>
    /// Where the plugin answers: the web socket of the sender
    /// </summary>
    public class KeyStorage
    {
        public string socket { get; set; }
    }

    /// <summary>
    /// DEP credentials carried by every plugin message
    /// </summary>
    [Guid("5d3e8a3b-1c44-4c1e-8f0e-7b2a9d6c3e41")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class DEPConnection : IDEPConnection
    {
        public string username { get; set; }
        public string refresh_token { get; set; }
        public string epassword { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public KeyStorage storage { get; set; }
    }

    /// <summary>
    /// The plainest plugin message: a plugin id and an action
    /// </summary>
    [Guid("b6a4f2d1-93c7-4e55-a0d8-2c6e1f7b9a31")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class JsonMessage : IJsonMessage
    {
        public string idPlugin { get; set; }
        public string action { get; set; }
    }

    /// <summary>
    /// Message of the upload and folder subscription plugins
    /// </summary>
    public class Messagejson
    {
        public string idPlugin { get; set; }
        public string action { get; set; }
        public int batch_action { get; set; }
        public string message { get; set; }
        public string name { get; set; }
        public string batch_id { get; set; }
        public string folder_id { get; set; }
        public string journal_id { get; set; }
        public string custom_type { get; set; }
        public string callback { get; set; }
        public bool do_not_close { get; set; }
        public bool delete_directory { get; set; }
        [JsonProperty("connection")]
        public DEPConnection Connection { get; set; }
        public List<string> files { get; set; }
        public DepFolder[] folders { get; set; }
    }

    /// <summary>
    /// Request of the manual download plugin
    /// </summary>
    [Guid("e4b1c9a7-5f26-4d8b-b3a0-6d9e2f1c7b51")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class MessageDownload : IJsonDownloadBatchMessage
    {
        public string idPlugin { get; set; }
        public string action { get; set; }
        public DEPConnection connection { get; set; }
        public string folder_id { get; set; }
        public string custom_type { get; set; }
    }
}

namespace Obdalin.MessageQueue.JSonClass.DashBoard
{
    /// <summary>
    /// Request to the dashboard plugin to compute one folder
    /// </summary>
    public class UpdateFolder
    {
        public string idPlugin { get; set; }
        public string action { get; set; }
        public DEPConnection connection { get; set; }
        public string folder_id { get; set; }
        public string dashboard_path { get; set; }
    }

    /// <summary>
    /// Request to the dashboard plugin to compute the folders of a user
    /// </summary>
    public class UpdateForUser
    {
        public string idPlugin { get; set; }
        public string action { get; set; }
        public DEPConnection connection { get; set; }
        public string user_id { get; set; }
        public string dashboard_path { get; set; }
    }
}
