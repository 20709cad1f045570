/*
 * Gathers the virtual-invoice constants: flag and country enums, a minimum key length, two table
 * names and a desk id string.
 */
namespace Obdalin.Database.Core.VirtualInvoice
{
    public class VIConstants
    {
        /// <summary>
        /// Apart from NONE, each value is a distinct bit, so values can be OR-ed, e.g. NAME |
        /// VATNUMBER = 0x4 | 0x8 = 0xC.
        /// </summary>
        public enum ThirdInfo
        {
            NONE = 0,
            ALL = 0x1,
            NUMBER = 0x2,
            NAME = 0x4,
            VATNUMBER = 0x8,
            CPTBNKNUM1 = 0x10,
            CPTBNKNUM2 = 0x20,
            CPTBNKNUM3 = 0x40,
            SKEY = 0x80
        }

        public enum VATCODECOUNTRY
        {
            VI_BE = 0,
            VI_FR = 1,
            VI_LU = 2
        }

        public const int MARK_ID_EXTRA_KEY1_MIN_LENGTH = 4;

        public const string WVI_TABLE_NAME_SUPPLIERS = "WVI_SUPPLIERS";

        public const string WVI_TABLE_NAME_CUSTOMERS = "WVI_CUSTOMERS";

        public const string WVI_CUSTOMER_DESK_GUID = "VICUSTDESK_da5f95da-ae66-41ec-b6cc";
    }
}
