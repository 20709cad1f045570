/*
 * Accounting product properties: folder count and a temporary installation code with an optional
 * validity date.
 */
using System;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager.Products
{
    /// <summary>
    /// An accounting model
    /// </summary>
    public class Accounting
    {
        public int folder_count;
        public string installation_code_temporary;
        public DateTime? installation_code_temporary_validity;
    }
}
