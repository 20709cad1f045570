/*
 * Group record: id, owning license and application ids, a name and creation time.
 */
using System;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A group model
    /// </summary>
    public class Group
    {
        public DateTime creationtime;
        public string id;
        public string license_id;
        public string application_id;
        public string name;

        public Group() : base()
        { }
    }
}
