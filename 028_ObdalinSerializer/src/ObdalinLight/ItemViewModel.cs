/*
 * Minimal item view extending BaseViewModel with only a code and a name.
 */
namespace Obdalin.Serializer.ObdalinLight
{
    public class ItemViewModel : BaseViewModel
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
