/*
 * Plain record for an application: two identifiers, a name, an enabled flag and a creation time,
 * with no logic.
 */
using System;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// Application model
    /// </summary>
    public class Application
    {
        public string id;
        public string client_id;
        public string name;

        public bool is_enabled;
        public DateTime creationtime;

        public Application() : base()
        { }

    }
}
