/*
 * Reads and updates customer and supplier records through the WowClass instance handed to init,
 * whose folder object does every fetch and save and whose log and credential flag are shared by
 * all methods. GetCustomerModifiedFields and GetCustomerFieldsListByCode turn a customer and its
 * linked third record into a flat list of StructField entries in table "CUST". UpdateThirdByCode,
 * UpdateCustByCode and UpdateSupplierByCode apply such a list back, matching on the Field name,
 * then save. The getAll...Code methods list the codes of records changed after a given date, and
 * GetBalance sums a customer's balance rows. init must run before any other method, because each
 * one dereferences oWow.
 */
using System;
using System.Collections.Generic;
using Obdalin;
using Obdalin.CYTELIO.DAL;
using Obdalin.CYTELIO.DAL.Accounting;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;
using Obdalin.Apis.Services;

namespace NorlaLio.Wow
{
    public class WowCustomer
    {
        /// <summary>
        /// Shared context supplying isCredentialOk, folder for all data access, and log; it stays
        /// null until init is called, so any other call made first throws NullReferenceException.
        /// </summary>
        WowClass oWow;
        public string name = "";
        public DateTime Date;

        public WowCustomer()
        {

        }

        /// <summary>
        /// Stores the context that every other method uses; it has to be called once, right after
        /// construction, before any lookup or update.
        /// </summary>
        public void init(WowClass poWow)
        {
            this.oWow = poWow;
        }



        /// <summary>
        /// Returns zero when the credentials are not accepted or no customer has the code.
        /// Otherwise it loads every CustomerBalance row linked to that customer code and adds up
        /// their Totals, skipping rows with no Total. For example, totals of 100, none and -20.5
        /// give 79.5.
        /// </summary>
        public Decimal GetBalance(string pcCode = "")
        {
            if (!this.oWow.isCredentialOk)
                return Decimal.Zero;

            Customer customer = this.GetCustomerByCode(pcCode);
            if (customer == null)
                return Decimal.Zero;

            ICriteria criteria = new CustomerBalanceDAO().CreateCriteria();
            // Joins Customer.Id to the balance row's Parent_Id under the alias "customer", which
            // the condition on the next line relies on for its "customer." prefix.
            criteria.CreateAlias("customer", typeof(Obdalin.CYTELIO.OM.Customer), BaseCustomer.Names.Id, Obdalin.CYTELIO.OM.Accounting.CustomerBalance.Names.Parent_Id);
            criteria.Add(Condition.Eq("customer." + BaseCustomer.Names.Code, pcCode.Trim()));
            // Only the fetch is timed; the elapsed time goes both to the console and to the
            // context log.
            var stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();
            IList<Obdalin.CYTELIO.OM.Accounting.CustomerBalance> folder = this.oWow.folder.GetFilterAll<Obdalin.CYTELIO.OM.Accounting.CustomerBalance>(criteria, true);
            stopWatch.Stop();
            Console.WriteLine("GetBalance: {0}", stopWatch.Elapsed);
            this.oWow.log("GetBalance: " + stopWatch.Elapsed.ToString() + "" + Environment.NewLine);
            Decimal num1 = 0M;
            // With no matching rows the loop does not run and the result is 0.
            for (int index = 0; index < folder.Count; ++index)
            {
                if (folder[index].Total.HasValue)
                    num1 += folder[index].Total.Value;
            }
            return num1;
        }
        /// <summary>
        /// Unlike the code lookups, this one does not check isCredentialOk; it returns whatever
        /// GetById returns for the id.
        /// </summary>
        public Obdalin.CYTELIO.OM.Customer GetCustomerById(string pcGuid)
        {
            var stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();
            Obdalin.CYTELIO.OM.Customer customerFound = this.oWow.folder.GetById<Obdalin.CYTELIO.OM.Customer>(pcGuid);
            stopWatch.Stop();
            Console.WriteLine("CustomerExist: {0}", stopWatch.Elapsed);


            return customerFound;
        }

        /// <summary>
        /// Returns null when the credentials are not accepted. The code is trimmed before the
        /// lookup, so a null code throws at Trim. pnLevel is passed through unchanged to GetByCode;
        /// the reads in this class use 1, and the update paths use 2.
        /// </summary>
        public Obdalin.CYTELIO.OM.Customer GetCustomerByCode(string pcCode = "", Int16 pnLevel = 1)
        {
            if (!this.oWow.isCredentialOk)
                return null;
            pcCode = pcCode.Trim();

            var stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();
            Obdalin.CYTELIO.OM.Customer customerFound =   this.oWow.folder.GetByCode<Obdalin.CYTELIO.OM.Customer>(pcCode, pnLevel);
            stopWatch.Stop();
            Console.WriteLine("CustomerExist: {0}", stopWatch.Elapsed);


            return customerFound;
        }


        /// <summary>
        /// Same pattern as GetCustomerByCode, but for Supplier records: null on rejected
        /// credentials, and a trimmed code passed to GetByCode with pnLevel.
        /// </summary>
        public Obdalin.CYTELIO.OM.Supplier GetSupplierByCode(string pcCode = "", Int16 pnLevel = 1)
        {
            if (!this.oWow.isCredentialOk)
                return null;
            pcCode = pcCode.Trim();

            var stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();
            Obdalin.CYTELIO.OM.Supplier customerFound = this.oWow.folder.GetByCode<Obdalin.CYTELIO.OM.Supplier>(pcCode, pnLevel);
            stopWatch.Stop();
            Console.WriteLine("SupplierExist: {0}", stopWatch.Elapsed);


            return customerFound;
        }





        /// <summary>
        /// Uses a cutoff twenty years back, so that every field is exported. A customer whose dates
        /// are empty defaults to ten years ago, which is still later than the cutoff and so is
        /// included.
        /// </summary>
        public List GetCustomerFieldsListByCode(string pcCode)
        {
            return GetCustomerModifiedFields(pcCode, DateTime.Now.AddYears(-20));
        }

        /// <summary>
        /// Returns null when no customer has the code. Otherwise it returns the StructField entries
        /// for the customer part changed after ptCustModifiedDate and for the third part changed
        /// after it, each checked on its own. Any exception is logged, and the entries collected up
        /// to that point are returned.
        /// </summary>
        public List GetCustomerModifiedFields(string pcCode, DateTime ptCustModifiedDate)
        {
            // Created outside the try, so the fields gathered before a failure are still returned.
            List ListTargetFields = new List();

            try
            {
                Customer customer = this.GetCustomerByCode(pcCode);
                if (customer == null)
                    return null;
                StructField lStF;

                ICriteria criteria = new CustomerDAO().CreateCriteria();
                // Joins the customer's Third_Id to Third.Id under the alias "third" and filters on
                // the trimmed customer code.
                criteria.CreateAlias("third", typeof(Obdalin.CYTELIO.OM.Third), Obdalin.CYTELIO.OM.Third.Names.Id, BaseCustomer.Names.Third_Id).Add(Condition.Eq(BaseCustomer.Names.Code, pcCode.Trim()));
                // The order of these projections fixes the indexes read below: [0] customer
                // Modified, [1] customer Id, [2] third Modified, [3] third Id.
                List<Projections> ProjList = new List<Projections>();
                ProjList.Add(Projections.Property(BaseCustomer.Names.Modified));
                ProjList.Add(Projections.Property(BaseCustomer.Names.Id));
                ProjList.Add(Projections.Property("third." + Obdalin.CYTELIO.OM.Third.Names.Modified));
                ProjList.Add(Projections.Property("third." + Obdalin.CYTELIO.OM.Third.Names.Id));
                criteria.SetProjection(ProjList);
                Newtonsoft.Json.Linq.JArray jarray = this.oWow.folder.GetFillterAll(criteria.JsonCriteriaSerialize(), "Customer");

                foreach (var item in jarray)
                {
                    // Empty dates fall back to ten years ago, which counts as modified for any
                    // cutoff earlier than that.
                    DateTime lCustModifiedDate = DateTime.Now.AddYears(-10);
                    DateTime lThirdModifiedDate = DateTime.Now.AddYears(-10);
                    // Dates must match "dd/MM/yyyy HH:mm:ss" exactly. Any other text throws a
                    // FormatException, which ends the loop in the catch below.
                    if (item[0].ToString() != "")
                        lCustModifiedDate = DateTime.ParseExact(item[0].ToString(), "dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                    if (item[2].ToString() != "")
                        lThirdModifiedDate = DateTime.ParseExact(item[2].ToString(), "dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

                    // Strictly later, so a record modified exactly at the cutoff is not exported.
                    if (lCustModifiedDate > ptCustModifiedDate)
                    {
                        // Re-fetched by Id to read the full object with its linked records. CODE
                        // and WOWCUGUID are always added; the other fields only when their linked
                        // value is present.
                        Obdalin.CYTELIO.OM.Customer customer2 = this.oWow.folder.GetById<Obdalin.CYTELIO.OM.Customer>(item[1].ToString());
                        lStF = AddTooCustList("CUST", "CODE", customer2.Code);
                        ListTargetFields.AddValue(lStF);
                        lStF = AddTooCustList("CUST", "WOWCUGUID", customer2.Id.ToString());
                        ListTargetFields.AddValue(lStF);
                        if (customer2.Memo != null)
                        {
                            lStF = AddTooCustList("CUST", "MEMO", customer2.Memo);
                            ListTargetFields.AddValue(lStF);
                        }
                        if (customer2.GLAccountDefault != null)
                        {
                            lStF = AddTooCustList("CUST", "GENERALACCCOUNT", customer2.GLAccountDefault.Code);
                            ListTargetFields.AddValue(lStF);
                        }
                        if (customer2.Vat != null)
                        {
                            // Turns \" back into ". AddTooCustList then strips every double quote,
                            // so a stored code A\"B is sent as AB.
                            lStF = AddTooCustList("CUST", "VATID", customer2.Vat.Code.Replace(@"\""", "\""));
                            ListTargetFields.AddValue(lStF);
                        }
                        if (customer2.Category != null)
                        {
                            lStF = AddTooCustList("CUST", "CUSTTYPE", customer2.Category.Code);
                            ListTargetFields.AddValue(lStF);
                        }
                        if (customer2.PayCode != null)
                        {
                            lStF = AddTooCustList("CUST", "PAYDISC", customer2.PayCode.Code);
                            ListTargetFields.AddValue(lStF);
                        }
                    }
                    if (lThirdModifiedDate > ptCustModifiedDate)
                    {
                        // Third-level fields come from a separate fetch by the projected third Id.
                        // WOWTHGUID and VATNUM are always added, with VATNUM possibly empty.
                        Obdalin.CYTELIO.OM.Third ct = this.oWow.folder.GetById<Obdalin.CYTELIO.OM.Third>(item[3].ToString());
                        lStF = AddTooCustList("CUST", "WOWTHGUID", ct.Id.ToString());
                        ListTargetFields.AddValue(lStF);
                        if (ct.Name != null)
                        {
                            lStF = AddTooCustList("CUST", "NAME", ct.Name);
                            ListTargetFields.AddValue(lStF);
                        }
                        if (ct.WebSite != null)
                        {
                            lStF = AddTooCustList("CUST", "WEBSITE", ct.WebSite);
                            ListTargetFields.AddValue(lStF);
                        }
                        string lVatNumber = ct.VatNumber ?? "";
                        // Digits are grouped as 4.3.3 only when the number has 10 characters and no
                        // dot after the first character, e.g. "0123456789" becomes "0123.456.789";
                        // any other number, and no number (""), is sent as it is.
                        if (ct.VatNumber != null && ct.VatNumber.Length == 10 &&  ct.VatNumber.IndexOf('.')<= 0)
                            lVatNumber = ct.VatNumber.Substring(0, 4) + "." + ct.VatNumber.Substring(4, 3) + "." + ct.VatNumber.Substring(7, 3);

                        lStF = AddTooCustList("CUST", "VATNUM", lVatNumber);
                        ListTargetFields.AddValue(lStF);
                        if (ct.VatCountry != null)
                        {
                            lStF = AddTooCustList("CUST", "VATCOUNT", ct.VatCountry.Code);
                            ListTargetFields.AddValue(lStF);
                        }
                        if (ct.Language != null)
                        {
                            lStF = AddTooCustList("CUST", "LANGUAGE", ct.Language.Code);
                            ListTargetFields.AddValue(lStF);
                        }
                        if (ct.Currency != null)
                        {
                            lStF = AddTooCustList("CUST", "CURRID", ct.Currency.Code);
                            ListTargetFields.AddValue(lStF);
                        }
                        if (ct.Civility != null)
                        {
                            lStF = AddTooCustList("CUST", "TITLE", ct.Civility.Code);
                            ListTargetFields.AddValue(lStF);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Only the exception message is logged. The method still returns the list,
                // possibly partial, rather than null.
                this.oWow.log("GetCustomerModifiedFields : " + ex.Message + Environment.NewLine);
            }
            return ListTargetFields;
        }

        /// <summary>
        /// The customer is looked up first, so a code that exists as both a customer and a supplier
        /// only updates the customer. Returns 1 when neither is found, as the single updates do.
        /// </summary>
        public Int16 UpdateThirdByCode(string pcCode, List poListStruct)
        {
            // Both lookups use level 2, as the single update methods do on their own. A return
            // value of 0 means the record was saved.
            Obdalin.CYTELIO.OM.Customer customer = this.GetCustomerByCode(pcCode, 2);
            if (customer == null)
            {
                Obdalin.CYTELIO.OM.Supplier supplier = this.GetSupplierByCode(pcCode, 2);
                if (supplier == null)
                    return 1;

                // Passing the found supplier avoids a second lookup inside UpdateSupplierByCode.
                return UpdateSupplierByCode(pcCode, poListStruct, supplier);

            }

            return UpdateCustByCode(pcCode, poListStruct, customer);

        }

        /// <summary>
        /// Uses the supplier passed in, or else looks it up by code at level 2 and returns 1 when
        /// none is found. Each entry is then applied by its Field name; unknown names, including
        /// CUSTTYPE, are ignored, and a later entry with the same name overwrites an earlier one.
        /// The supplier is saved once at the end, and the method returns 0.
        /// </summary>
        public Int16 UpdateSupplierByCode(string pcCode, List poListStruct, Obdalin.CYTELIO.OM.Supplier poSupplier = null)
        {
            Obdalin.CYTELIO.OM.Supplier supplier = null;
            if (poSupplier == null)
            {
                supplier = this.GetSupplierByCode(pcCode, 2);
                if (supplier == null)
                    return 1;
            }
            else
            {
                supplier = poSupplier;
            }

            // Entries are applied in list order, and nothing is saved until all of them have been
            // processed.
            foreach (StructField lStF1 in poListStruct.Value)
            {
                switch (lStF1.Field)
                {
                    case "NAME":
                        if (supplier.Third == null)
                            break;
                        supplier.Third.Name = lStF1.Value;
                        break;
                    case "WEBSITE":
                        if (supplier.Third == null)
                            break;
                        supplier.Third.WebSite = lStF1.Value;
                        break;
                    // The VAT number arrives under the name VAT, while GetCustomerModifiedFields
                    // sends it as VATNUM.
                    case "VAT":
                        if (supplier.Third == null)
                            break;
                        supplier.Third.VatNumber = lStF1.Value;
                        break;
                    // VATID, PAYDISC and the codes that follow change the Code on the linked
                    // object itself, and are skipped when that object is absent.
                    case "VATID":
                        if (supplier.Vat == null)
                            break;
                        // Escapes each " as \", the reverse of the unescaping in
                        // GetCustomerModifiedFields; for example, A"B is stored as A\"B.
                        supplier.Vat.Code = lStF1.Value.Replace("\"", "\\\"");
                        break;
                    case "PAYDISC":
                        if (supplier.PayCode == null)
                            break;
                        supplier.PayCode.Code = lStF1.Value;
                        break;
                    case "VATCOUNT":
                        if (supplier.Third.VatCountry == null)
                            break;
                        supplier.Third.VatCountry.Code = lStF1.Value;
                        break;
                    case "LANGUAGE":
                        if (supplier.Third.Language == null)
                            break;
                        supplier.Third.Language.Code = lStF1.Value;
                        break;
                    case "CURRID":
                        if (supplier.Third.Currency == null)
                            break;
                        supplier.Third.Currency.Code = lStF1.Value;
                        break;
                    case "TITLE":
                        if (supplier.Third.Civility == null)
                            break;
                        supplier.Third.Civility.Code = lStF1.Value;
                        break;
                }

            }
            // A single save covers the supplier together with the changes made to its linked
            // objects above.
            this.oWow.folder.UpdateByCode<Obdalin.CYTELIO.OM.Supplier>(supplier, 3, false);
            return 0;
        }

        /// <summary>
        /// Same flow as UpdateSupplierByCode, applied to a customer. It also handles CUSTTYPE,
        /// which sets the Code of the linked Category, and it returns 1 when no customer is found,
        /// 0 after saving.
        /// </summary>
        public Int16 UpdateCustByCode(string pcCode, List poListStruct, Obdalin.CYTELIO.OM.Customer poCustomer = null)
        {
            Obdalin.CYTELIO.OM.Customer customer = null;
            if (poCustomer == null)
            {
                customer = this.GetCustomerByCode(pcCode, 2);
                if (customer == null)
                    return 1;
            }
            else
            {
                customer = poCustomer;
            }

            foreach (StructField lStF1 in poListStruct.Value)
            {
                switch (lStF1.Field)
                {
                    case "NAME":
                        if (customer.Third == null)
                            break;
                        customer.Third.Name = lStF1.Value;
                        break;
                    case "WEBSITE":
                        if (customer.Third == null)
                            break;
                        customer.Third.WebSite = lStF1.Value;
                        break;
                    case "VAT":
                        if (customer.Third == null)
                            break;
                        customer.Third.VatNumber = lStF1.Value;
                        break;
                    case "VATID":
                        if (customer.Vat == null)
                            break;
                        // Stored with quotes escaped as \", which GetCustomerModifiedFields later
                        // reverses before the quotes are stripped.
                        customer.Vat.Code = lStF1.Value.Replace("\"", "\\\"");
                        break;
                    case "CUSTTYPE":
                        if (customer.Category == null)
                            break;
                        customer.Category.Code = lStF1.Value;
                        break;
                    case "PAYDISC":
                        if (customer.PayCode == null)
                            break;
                        customer.PayCode.Code = lStF1.Value;
                        break;
                    case "VATCOUNT":
                        if (customer.Third.VatCountry == null)
                            break;
                        customer.Third.VatCountry.Code = lStF1.Value;
                        break;
                    case "LANGUAGE":
                        if (customer.Third.Language == null)
                            break;
                        customer.Third.Language.Code = lStF1.Value;
                        break;
                    case "CURRID":
                        if (customer.Third.Currency == null)
                            break;
                        customer.Third.Currency.Code = lStF1.Value;
                        break;
                    case "TITLE":
                        if (customer.Third.Civility == null)
                            break;
                        customer.Third.Civility.Code = lStF1.Value;
                        break;
                }
            }
            // Saved once, after every entry has been applied.
            this.oWow.folder.UpdateByCode<Obdalin.CYTELIO.OM.Customer>(customer, 3, false);
            return 0;
        }

        /// <summary>
        /// Builds one entry. pcType defaults to "", and every double quote is removed from the
        /// value, so "ACME" becomes ACME. A null pcValue throws at Replace, which is why callers
        /// check nullable values before calling.
        /// </summary>
        public StructField AddTooCustList(string pcTable, string pcField, string pcValue,  string pcType = "")
        {
            StructField structField = new StructField();
            structField.Table = pcTable;
            structField.Field = pcField;
            structField.Type = pcType;
            structField.Value = pcValue.Replace("\"", "");
            return structField;
        }


        /// <summary>
        /// Lists customers whose own Modified date or whose third's Modified date is strictly later
        /// than pdLastScan. Only Value is set on each entry, to the customer code. A null result
        /// from the fetch gives an empty list.
        /// </summary>
        public List getAllCustomerCode(DateTime pdLastScan)
        {
            ICriteria criteria = new CustomerDAO().CreateCriteria();
            // The Or condition means a change to either the customer or its third record is enough
            // for it to be listed.
            criteria.CreateAlias("third", typeof(Obdalin.CYTELIO.OM.Third), Obdalin.CYTELIO.OM.Third.Names.Id, BaseCustomer.Names.Third_Id).Add(Condition.Or(Condition.Gt(BaseCustomer.Names.Modified, pdLastScan), Condition.Gt("third." + Obdalin.CYTELIO.OM.Third.Names.Modified, pdLastScan)));
            IList<Obdalin.CYTELIO.OM.Customer> customerFounds = this.oWow.folder.GetFilterAll<Obdalin.CYTELIO.OM.Customer>(criteria);

            List listCode = new List();
            if (customerFounds != null)
            {
                foreach (Obdalin.CYTELIO.OM.Customer cust in customerFounds)
                {
                    StructField structField1 = new StructField();
                    structField1.Value = cust.Code;
                    listCode.AddValue(structField1);

                }
            }
            return listCode;
        }

        /// <summary>
        /// Same as getAllCustomerCode, but for suppliers, joined to Third through
        /// BaseSupplier.Third_Id.
        /// </summary>
        public List getAllSupplyerCode(DateTime pdLastScan)
        {
            ICriteria criteria = new SupplierDAO().CreateCriteria();
            criteria.CreateAlias("third", typeof(Obdalin.CYTELIO.OM.Third), Obdalin.CYTELIO.OM.Third.Names.Id, BaseSupplier.Names.Third_Id).Add(Condition.Or(Condition.Gt(BaseSupplier.Names.Modified, pdLastScan), Condition.Gt("third." + Obdalin.CYTELIO.OM.Third.Names.Modified, pdLastScan)));
            IList<Obdalin.CYTELIO.OM.Supplier> customerFounds = this.oWow.folder.GetFilterAll<Obdalin.CYTELIO.OM.Supplier>(criteria);

            List listCode = new List();
            if (customerFounds != null)
            {
                foreach (Obdalin.CYTELIO.OM.Supplier cust in customerFounds)
                {
                    StructField structField1 = new StructField();
                    structField1.Value = cust.Code;
                    listCode.AddValue(structField1);

                }
            }
            return listCode;
        }

        /// <summary>
        /// Concatenates the customer codes and then the supplier codes, without removing
        /// duplicates. With customers A and B and supplier B, the result is A, B, B.
        /// </summary>
        public List getAllThirdCode(DateTime pdLastScan)
        {
            List listThird = new List();
            List listCode = this.getAllCustomerCode(pdLastScan);
            for (int i = 0; i < listCode.Size(); i++)
                listThird.AddValue(listCode.GetValue(i));

            List listSupplier = this.getAllSupplyerCode(pdLastScan);
            for (int i = 0; i < listSupplier.Size(); i++)
                listThird.AddValue(listSupplier.GetValue(i));

            return listThird;
        }


    }


}
