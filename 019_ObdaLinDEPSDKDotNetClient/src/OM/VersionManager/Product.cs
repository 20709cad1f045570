/*
 * Product installed under a license: product and invoicing type enums, installation code, version,
 * an optional accounting date range and post count, and free-form JSON properties read and written
 * as any type through the Properties<T> pair.
 */
using System;
using Newtonsoft.Json.Linq;
using ObdaLin.DEP.SDK.DotNet.Client.Tools;

namespace ObdaLin.DEP.SDK.DotNet.Client.OM.VersionManager
{
    /// <summary>
    /// A product model
    /// </summary>
    public class Product
    {
        /// <summary>
        /// Numbering starts at 1, so a field never set holds 0, which matches no named member.
        /// </summary>
        public enum ProductType
        {
            Accounting = 1,
            Logistics = 2,
            VirtualInvoice = 3,
            WinPrest = 4,
            BalanceAnalysis = 5,
            TerminalServices = 6,
            Advantage = 7,
            TaxMate = 8,
            Basic = 9
        };

        /// <summary>
        /// Also starts at 1; an unset invoice_type is 0 and names no member.
        /// </summary>
        public enum InvoicingType
        {
            Purchase = 1,
            AnnualRental = 2,
            MonthlyRental = 3,
            QuarterlyRental = 4
        }

        public string id;
        public string license_id;
        public ProductType type;
        public string installation_code;
        public string version;
        public DateTime? acc_date_begin;
        public DateTime? acc_date_end;
        public InvoicingType invoice_type;
        public int? post_count;
        public JObject properties;


        #region Methods
        /// <summary>
        /// Returns default(T) when no properties are stored, otherwise the stored JSON deserialized
        /// as T.
        /// </summary>
        public T Properties<T>()
        {
            if (this.properties != null)
            {
                return JTools.Deserialize<T>(this.properties);
            }

            return default(T);
        }

        /// <summary>
        /// Null clears properties; other values go through JTools.ToJObject, whereas the offload
        /// types call JObject.FromObject directly.
        /// </summary>
        public void Properties<T>(T value)
        {
            if (value == null)
            {
                this.properties = null;
                return;
            }

            this.properties = JTools.ToJObject(value);
        }
        #endregion

        public Product() : base()
        { }
    }
}
