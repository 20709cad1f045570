using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    /// <summary>
    /// COM view of one setting value (module or plug-in setting).
    /// </summary>
    [Guid("B005BD33-0AB5-4C56-AAFA-A45A8BAA2179")]
    [ComVisible(true)]
    public class Setting : ISetting
    {
        public string Code { get; set; }
        public string FolderId { get; set; }
        public string Id { get; set; }
        public string JournalId { get; set; }
        public string LicenseId { get; set; }
        public string Name { get; set; }
        public string UserId { get; set; }
        public string Value { get; set; }
    }
}
