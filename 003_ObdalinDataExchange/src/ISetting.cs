/*
 * One setting: code, id, name and string value, together with license, folder, journal and user
 * ids, all read-write strings.
 */
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    [Guid("bee2a2f0-f228-40a6-ac27-2453edd9e6b4")]
    [ComVisible(true)]
    public interface ISetting
    {
        string Code { get; set; }
        string FolderId { get; set; }
        string Id { get; set; }
        string JournalId { get; set; }
        string LicenseId { get; set; }
        string Name { get; set; }
        string UserId { get; set; }
        string Value { get; set; }
    }
}
