// Namespaces the Wow files import (CWowClass.cs, WowCustomer.cs) that no built part declares:
// the Wow code takes no type from them, so they stand empty here for those using directives.
namespace Obdalin.CYTELIO.OM.Config
{
}

namespace Obdalin.CYTELIO.OM.Core
{
}

namespace Obdalin.CYTELIO.DAL.Document.Purchase
{
}
