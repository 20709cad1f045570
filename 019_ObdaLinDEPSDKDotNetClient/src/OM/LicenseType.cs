/*
 * License type catalog entry: id, code, name and creation time, with no behavior.
 */
using System;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A license type model
    /// </summary>
    public class LicenseType
    {
        #region Properties

        public string id;
        public string code;
        public string name;

        public DateTime creationtime;

        #endregion

        public LicenseType() : base()
        { }
    }
}
