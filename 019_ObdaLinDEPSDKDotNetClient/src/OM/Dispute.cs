/*
 * Dispute record for a batch within a folder: a name, a list of comment strings and a status
 * string.
 */
using System.Collections.Generic;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A dispute model
    /// </summary>
    public class Dispute
    {
        public string batch_id;
        public string folder_id;
        public string name;
        public List<string> comments;
        public string status;

        public Dispute() : base()
        {
            
        }
    }
}
