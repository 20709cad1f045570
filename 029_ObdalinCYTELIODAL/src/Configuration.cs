/*
 * Groups a source connection and a destination connection with the target context they apply to.
 */
namespace Obdalin.CYTELIO.DAL
{
    public class Configuration
    {
        #region Properties
        public ConnectionOM SourceServer { get; set; }
        public ConnectionOM DestinationServer { get; set; }
        public ConfigurationContext TargetContext { get; set; }
        #endregion
    }
}
