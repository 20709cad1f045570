/*
 * A COM-visible field holder with a fixed GUID. It carries a serial number plus one string per
 * trade category, and this code converts it to no SDK type.
 */
using System;
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    [ComVisible(true)]
    [Guid("081B382E-A5C4-4D75-8799-25A3847FB4DD")]
    public class BasicVM
    {
        public string serial_number;
        public string standard;
        public string butchers;
        public string bakers;
        public string cafe_owners;
        public string hairdressers;
        public string pharmacists;
        public string icecream_parlour;
        public string chip_stall;
        public string small_cafe;
        public string baker_and_shop;
    }
}
