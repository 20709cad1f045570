/*
 * Carries the fields of one missing-invoice entry for COM clients and turns them into the SDK's
 * SetTask.SetMissingInvoice. The properties keep their values in the base property store under
 * their own names. The string constructor fills them from a tagged query string. ConvertToOm hands
 * a fresh SDK object and this instance to Tools.CopyComToOm. SetTaskCOM collects these objects and
 * converts each one when it converts itself.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using ObdaLin.Connect.SDK.Client.OM;

namespace PrivoMex
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("FB9498F6-BFCF-483B-83AF-C075A803C635")]
    public class SetMissingInvoiceCOM : DataPropertiesManagement
    {
        /// <summary>
        /// The accessor name minus its get_ or set_ prefix is the store key, so this value lives
        /// under name.
        /// </summary>
        public string name
        {
            get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        public string date
        {
            get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        public string currency
        {
            get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        public string journal
        {
            get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        public string comment
        {
            get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        /// <summary>
        /// Holds a whole number only; a query value that int.TryParse rejects leaves it unset.
        /// Whether the number counts cents is carried separately in amount_in_cents.
        /// </summary>
        public int amount
        {
            get { return GetProperty<int>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        public bool amount_in_cents
        {
            get { return GetProperty<bool>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        public SetMissingInvoiceCOM() : base()
        {

        }
        /// <summary>
        /// Each tag is looked up once, in this array's order, and the text between the quotes after
        /// it becomes the value. Any exception ends parsing silently, so a malformed string gives a
        /// partly filled object and reports no error.
        /// </summary>
        public SetMissingInvoiceCOM(string queryString) :this()
        {
            string[] attributesArray = {"[#name#]","[#date#]","[#journal#]","[#comment#]","[#amount#]","[#currency#]", "[#amount_in_cents#]" };
            
            if (!string.IsNullOrEmpty(queryString))
            {
                int intResult;
                string end = "";
                try
                {
                    for (int attributeIndex = 0; attributeIndex < attributesArray.Length; attributeIndex++)
                    {
                        int pos = queryString.IndexOf(attributesArray.ElementAt(attributeIndex));
                        if (pos != -1)
                        {
                            // Moves past the tag and one separator character to the opening quote,
                            // and the value runs to the next quote. For [#amount#]:"1250", pos is
                            // 11, endPos is 16 and the value is 1250.
                            pos = pos + attributesArray.ElementAt(attributeIndex).Length + 1;
                            int endPos = queryString.IndexOf("\"", pos + 1);
                            // A missing closing quote makes endPos -1, which passes this test; the
                            // negative Substring length then throws, and the catch ends parsing.
                            if (pos + (endPos - pos) < queryString.Length)
                            {
                                end = queryString.Substring(pos + 1, endPos - pos - 1);
                                switch (attributesArray.ElementAt(attributeIndex))
                                {
                                    case "[#name#]":
                                        name = end;
                                        break;
                                    case "[#date#]":
                                        date = end;
                                        break;
                                    case "[#amount#]":
                                        // TryParse keeps a value such as 12.50 from throwing; in
                                        // that case the amount is simply left unset.
                                        if (int.TryParse(end, out intResult))
                                        {
                                            amount = intResult;
                                        }
                                        break;
                                    case "[#currency#]":
                                        currency = end;
                                        break;
                                    case "[#journal#]":
                                        journal = end;
                                        break;
                                    case "[#comment#]":
                                        comment = end;
                                        break;
                                    case "[#amount_in_cents#]":
                                        // Any text other than 0, including an empty value, means
                                        // true.
                                        amount_in_cents = false;
                                        if (end != "0")
                                        {
                                            amount_in_cents = true;
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

            }
        }
        /// <summary>
        /// Called once per invoice from SetTaskCOM.ConvertToOm; the new SDK object is filled by
        /// Tools.CopyComToOm from this instance and then returned.
        /// </summary>
        internal SetTask.SetMissingInvoice ConvertToOm()
        {
            SetTask.SetMissingInvoice setMissngInvoiceOm = new SetTask.SetMissingInvoice();
            Tools.CopyComToOm<SetMissingInvoiceCOM>(setMissngInvoiceOm, this);
            return setMissngInvoiceOm;
        }
        //COM interface
        public void SetProperty(string property, object value)
        {
            // Lets COM callers set a field by property name through the base SetPropertyData.
            SetPropertyData(property, value);
        }
    }
}
