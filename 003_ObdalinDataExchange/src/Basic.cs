/*
 * Converts a BasicVM into a Basic product by copying its serial number and setting each module
 * through SetModule, one call per ModuleType. SlaveInfo only holds a temporary installation code
 * and its validity as strings.
 */
using ObdaLin.DEP.SDK.DotNet.Client.OM;
using ObdaLin.DEP.SDK.DotNet.Client.Communication;
using ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager;

namespace Obdalin.DataExchange
{
    public class Basic : ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager.Products.Basic
    {
        /// <summary>
        /// The cast is explicit, so callers must write (Basic)vm, and a null source gives null
        /// instead of throwing.
        /// </summary>
        public static explicit operator Basic(BasicVM obj)
        {
            if (obj is null) return null;
            Basic m = new Basic() { serial_number = obj.serial_number };

            // Ten modules are set, each pairing a BasicVM field with the ModuleType of matching
            // name.
            m.SetModule(ModuleType.Standard, obj.standard);
            m.SetModule(ModuleType.Butchers, obj.butchers);
            m.SetModule(ModuleType.Bakers, obj.bakers);
            m.SetModule(ModuleType.CafeOwners, obj.cafe_owners);
            m.SetModule(ModuleType.HairDressers, obj.hairdressers);
            m.SetModule(ModuleType.Pharmacists, obj.pharmacists);
            m.SetModule(ModuleType.IcecreamParlour, obj.icecream_parlour);
            m.SetModule(ModuleType.ChipStall, obj.chip_stall);
            m.SetModule(ModuleType.SmallCafe, obj.small_cafe);
            m.SetModule(ModuleType.BakerAndShop, obj.baker_and_shop);
            return m;
        }
    }

    public class SlaveInfo
    {
        public string installation_code_temporary;
        public string installation_code_temporary_validity;
    }
}
