/*
 * Product extended with its product folders and a separate count of them.
 */
using System.Collections.Generic;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager
{
    /// <summary>
    /// A Product model (Extended)
    /// </summary>
    public class ProductEx : Product
    {
        public int products_folders_count;
        public List<ProductFolder> products_folders;

        public ProductEx() : base()
        { }
    }
}
