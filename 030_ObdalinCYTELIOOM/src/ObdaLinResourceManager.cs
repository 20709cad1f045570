using System;
using System.Globalization;
using System.Resources;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Captions of the model, read from the assembly's "Obdalin.CYTELIO.OM.Resources" resources in
    /// the current UI culture. A key with no caption (or no resources at all) is returned as is.
    /// </summary>
    public class ObdaLinResourceManager
    {
        private static readonly ObdaLinResourceManager _resources = new ObdaLinResourceManager();
        private readonly ResourceManager _manager = new ResourceManager("Obdalin.CYTELIO.OM.Resources", typeof(ObdaLinResourceManager).Assembly);

        public static ObdaLinResourceManager Resources
        {
            get { return _resources; }
        }

        public string GetResource(string key)
        {
            string value = null;
            try
            {
                value = _manager.GetString(key, CultureInfo.CurrentUICulture);
            }
            catch (MissingManifestResourceException)
            {
            }
            return string.IsNullOrEmpty(value) ? key : value;
        }
    }
}
