using Obdalin.CYTELIO.OM;

namespace Obdalin.Apis.Services
{
    public class ValidateClass
    {

    }
}
