using System;
using System.Runtime.InteropServices;

namespace Obdalin.MessageQueue
{
    /// <summary>
    /// Processing paths of a folder, sent with the folder to the download plugins
    /// </summary>
    [Guid("2f0f7f2e-6a61-4d52-9b9b-0e5d1a7c4a11")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class DepData : IDepData
    {
        public string processing_path_processed { get; set; }
        public string processing_path_originals { get; set; }
    }

    /// <summary>
    /// A DEP folder as sent in the folder lists of the plugin messages
    /// </summary>
    [Guid("8c1d6c55-3f0b-4b43-a2a9-4c7d5f9e2b21")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class DepFolder : IDepFolder
    {
        public string id { get; set; }
        public string name { get; set; }
        public DepData data { get; set; }

        public void SetDepdata(DepData _data)
        {
            data = _data;
        }
    }
}
