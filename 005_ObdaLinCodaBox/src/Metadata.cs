/*
 * Metadata for one feed entry, mixing statement fields such as numbers, balance date, iban and
 * movement count with invoice fields such as type, date, provider and names; dates are kept as
 * strings.
 */
using System.Runtime.InteropServices;

namespace ObdaLin.CodaBox
{
    [Guid("81ED37EA-ADB7-4277-AC30-161E3E4A8BC1")]
    [ComVisible(true)]
    public class Metadata
    {
        /// <summary>
        /// The int fields read 0 when no value is set, so a 0 cannot be told apart from a missing
        /// value.
        /// </summary>
        public int first_statement_number;
        public int last_statement_number;
        public string new_balance_date;
        public string iban;
        public string bank;
        public string currency;
        public int movement_count;
        public string extension_zone;
        public string vat_number;
        public string social_welfare_id;
        public int file_counter;
        public string accounting_period;
        public string creation_date;
        public string invoice_type;
        public string invoice_date;
        public string provider;
        public string invoice_name;
        public string original_file_name;
    }
}
