/*
 * Payment setting view model: inherited identifier plus a code and a name.
 */
namespace Obdalin.Serializer.ObdalinLight
{
    public class PaymentSettingViewModel : BaseViewModel
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
