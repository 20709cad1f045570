/*
 * Starting values for entity settings. The fields are static and writable, so reassigning one
 * changes that default for the whole process.
 */
using Obdalin.CYTELIO.OM;

namespace Obdalin.Apis.Services
{
    /// <summary>
    /// Defaults a new BaseEntitySetting starts from.
    /// </summary>
    public static class Setting
    {
        public static bool DefaultIsShowId = false;
        public static int DefaultGetEntityLevel = 0;
        public static int DefaultSendEntityLevel = 1;
        public static ResultState DefaultStateGettingObj = ResultState.Normal;
        public static bool DefaultIsValidate = false;
        public static bool DefaultIsTranslacteId = false;
    }
}
