/*
 * Notification and renewal options for a license's cartridges: thresholds in days, units and
 * percent, who gets notified (dealer, all admins, one user, extra addresses) and a history of
 * notices per cartridge. The two nullable flags let a value stay unset instead of reading as
 * false.
 */
using System;
using System.Collections.Generic;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A cartridge option model
    /// </summary>
    public class CartridgeOption
    {
        #region Properties

        public string id;
        public string license_id;
        public int less_than_days;
        public int less_than_units;
        public int less_than_percent;
        public bool notify_dealer;
        public bool notify_all_admins;
        public string notify_user_id;
        public string[] notify_addresses;
        public List<Notified> notify_history;
        public bool? is_auto_renew;
        public bool? is_no_ocr;

        public class Notified
        {
            public string cartridge_id;
            public DateTime date;
            public bool enable;
        }

        #endregion

        public CartridgeOption()
        { }

    }
}
