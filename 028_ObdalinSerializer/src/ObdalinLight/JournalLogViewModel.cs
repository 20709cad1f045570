/*
 * View model pairing a code and a name with the inherited identifier.
 */
namespace Obdalin.Serializer.ObdalinLight
{
    public class JournalLogViewModel : BaseViewModel
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
