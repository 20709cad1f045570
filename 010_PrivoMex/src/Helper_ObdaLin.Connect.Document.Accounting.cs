using System;
using System.Reflection;
using System.Runtime.InteropServices;
using ObdaLin.Connect.SDK.Client.OM;

namespace PrivoMex
{
    /// <summary>
    /// Accountige Class for COM purpose
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("820C0370-46F3-4366-927E-E5D91AC0C17A")]
    public class AccountingCOM : DataPropertiesManagement
    {
        /// <see cref="PrivoMex.Document.Accounting.third_code"/>
        public string third_code
        {
            // Name.Substring(4) strips the "get_" or "set_" prefix from the accessor name, for
            // example "get_third_code" becomes "third_code". Renaming a property therefore renames
            // its storage key.
            get { return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); }   //gets the name of the property and substrat 4 first char (get or set)
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4),value); }       //gets the name of the property and substrat 4 first char (get or set)
        }
        /// <see cref="PrivoMex.Document.Accounting.journal"/>
        public string journal
        {
            get { return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); }   //gets the name of the property and substrat 4 first char (get or set)
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4), value); }       //gets the name of the property and substrat 4 first char (get or set)
        }
        /// <see cref="PrivoMex.Document.Accounting.period"/>
        public string period
        {
            get { return GetProperty<string>(MethodBase.GetCurrentMethod().Name.Substring(4)); }   //gets the name of the property and substrat 4 first char (get or set)
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4),value); }       //gets the name of the property and substrat 4 first char (get or set)
        }
        /// <see cref="PrivoMex.Document.Accounting.doc_nr"/>
        public long doc_nr
        {
            // For a doc_nr that has never been set this returns whatever GetProperty<long> yields
            // for a missing key.
            get { return this.GetProperty<long>(MethodBase.GetCurrentMethod().Name.Substring(4)); }   //gets the name of the property and substrat 4 first char (get or set)
            set { PropertyModified(MethodBase.GetCurrentMethod().Name.Substring(4),value);  }       //gets the name of the property and substrat 4 first char (get or set)
        }
        public string Doc_nrToString()
        {
            // Returns null until doc_nr has been modified, so COM callers can tell an unset number
            // from 0.
            if (this.propertyIsModified("doc_nr"))
            {
                return Tools.NullableToString(this.doc_nr);
            }
            return null;
        }


        public AccountingCOM () { }

        /// <summary> Internal AccountingCOM constructor from the SDK's Accounting object </summary>
        /// <param name="accounting">ObdaLin.Connect.SDK.Client.OM.Document.Accounting object </param>
        internal AccountingCOM(ObdaLin.Connect.SDK.Client.OM.Document.Accounting accounting)
        {
            // A null SDK object leaves every property unset instead of throwing.
            if (accounting == null)
            {
                return;
            }
            Tools.CopyOmToCom(this, accounting);
        }

        /// <summary> Convert a Accounting object from COM to ObdaLin SDK </summary>
        /// <returns> return a <see cref="ObdaLin.Connect.SDK.Client.OM.Document.Accounting"/> object from  <see cref="AccountingCOM"/> object  </returns>
        /// <seealso cref="ObdaLin.Connect.SDK.Client.OM.Document.Accounting"/>
        internal ObdaLin.Connect.SDK.Client.OM.Document.Accounting GetOmObj()
        {
            var om = new ObdaLin.Connect.SDK.Client.OM.Document.Accounting();
            // Copies from this wrapper into a new SDK object, so the wrapper's state is left as it
            // is.
            Tools.CopyComToOm(om, this);
            return om;
        }

        /// <summary>
        /// Sets a value by its name at run time, for COM callers that cannot bind to the typed
        /// properties.
        /// </summary>
        public void SetProperty(string propertyName, object value)
        {
            SetPropertyData(propertyName, value);
        }
    }
}
