/*
 * Collects the fields of a task to be written, for COM clients, and turns them into the SDK's
 * SetTask. As in the search options, each property stores its value in the base property store
 * under its own name: the accessor name minus its get_ or set_ prefix. ConvertToOm copies the
 * values through Tools.CopyComToOm and converts the missing-invoice list separately, item by item.
 * ReadQueryStringForUpdate builds an instance from the same tagged query format the search options
 * read, and hands the task id back through a ref parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ObdaLin.Connect.SDK.Client.OM;

namespace PrivoMex
{
    /// <summary>
    /// COM-visible with a dual interface and a fixed CLSID, like the search options class.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("E58C8429-709D-4B58-945F-7273346AD550")]
    public class SetTaskCOM : DataPropertiesManagement
    {
        /// <summary>
        /// Substring(4) turns get_name or set_name into "name", the key used by the base class's
        /// property store.
        /// </summary>
        public string name
        {
            get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        public string description
        {
            get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        public string date
        {
            get { return GetProperty<string>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        public int status
        {
            get { return GetProperty<int>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        public int assigned_to
        {
            get { return GetProperty<int>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        public int document_id
        {
            get { return GetProperty<int>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        public bool notify
        {
            get { return GetProperty<bool>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }        
        public bool reply_to_module_accountant
        {
            get { return GetProperty<bool>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        /// <summary>
        /// Holds COM wrappers, not SDK objects. ConvertToOm turns each element into a
        /// SetTask.SetMissingInvoice.
        /// </summary>
        public SetMissingInvoiceCOM[] missing_invoices
        {
            get { return GetProperty<SetMissingInvoiceCOM[]>(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)); }
            set { base.PropertyModified(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4), value); }
        }
        
        /// <summary>
        /// Wraps the invoice array in ArrayCOM for COM clients.
        /// </summary>
        public ArrayCOM Missing_invoicesArray()
        {
            return new ArrayCOM(missing_invoices);
        }
        public SetTaskCOM():base()
        {

        }
        /// <summary>
        /// Copies the plain fields through Tools.CopyComToOm, then rebuilds the invoice array. The
        /// invoices are only rebuilt when missing_invoices has been modified, so an untouched list
        /// leaves the SDK object's invoices at whatever the copy and SetTask's constructor
        /// produced.
        /// </summary>
        internal SetTask ConvertToOm()
        {
            SetTask setTaskOm = new SetTask();
            Tools.CopyComToOm<SetTaskCOM>(setTaskOm, this);
            if (propertyIsModified("missing_invoices"))
            {
                List<SetTask.SetMissingInvoice> invoices = new List<SetTask.SetMissingInvoice>();
                // Each wrapper converts itself. The resulting array keeps the order in which
                // invoices were added.
                foreach (SetMissingInvoiceCOM item in missing_invoices)
                {
                    invoices.Add(item.ConvertToOm());
                }
                setTaskOm.missing_invoices = invoices.ToArray();
            }
            return setTaskOm;
        }
        ~SetTaskCOM()
        {
            // Assigns through the property setter, so it goes through PropertyModified like any
            // other write.
            this.missing_invoices = null;
        }
        public void AddMissingInvoice(SetMissingInvoiceCOM missingInvoice)
        {
            // Passes the current array and the new item to the base AddToArray, then stores the
            // array it returns.
            missing_invoices = AddToArray(missing_invoices, missingInvoice);
        }

        /// <summary>
        /// Uses the same tag format and delimiters as SearchTaskOptionsCOM.LoadQueryString. The
        /// [#id#] value goes into the ref parameter instead of the returned object. It never
        /// reports failure: a null or empty string gives an empty object with id set to 0.
        /// </summary>
        internal static SetTaskCOM ReadQueryStringForUpdate(string queryString,ref int id)
        {
            SetTaskCOM resultSetTaskCOM = new SetTaskCOM();
            string[] attributesArray = { "[#id#]","[#name#]", "[#description#]", "[#idDoc#]", "[#notify#]", "[#assigner#]", "[#status#]", "[#assigned_to#]", "[#date#]" };
            string[] attributesArrayArrayType = { "[#status#]", "[#assigned_to#]" };
            if (string.IsNullOrEmpty(queryString))
            {
                id = 0;
                return resultSetTaskCOM;
            }
            string end = "";
            try
            {
                for (int attributeIndex = 0; attributeIndex < attributesArray.Length; attributeIndex++)
                {
                    int pos = queryString.IndexOf(attributesArray.ElementAt(attributeIndex));
                    if (pos != -1)
                    {
                        // Same position trace as the search parser: the tag length plus one
                        // separator character lands pos on the opening quote or bracket.
                        pos = pos + attributesArray.ElementAt(attributeIndex).Length + 1;
                        int endPos = queryString.IndexOf("\"", pos + 1);
                        if (attributesArrayArrayType.Contains(attributesArray.ElementAt(attributeIndex)) && queryString.IndexOf('[', pos) == pos)
                        {
                            endPos = queryString.IndexOf(']', pos);
                        }
                        if (pos + (endPos - pos) < queryString.Length)
                        {
                            // Takes the characters between the delimiters. Any later Int32
                            // conversion failure falls through to the empty catch.
                            end = queryString.Substring(pos + 1, endPos - pos - 1);
                            switch (attributesArray.ElementAt(attributeIndex))
                            {
                                case "[#id#]":
                                    // Until this tag is found and parsed, id keeps the value the
                                    // caller passed in.
                                    id = Convert.ToInt32(end);
                                    break;
                                case "[#idDoc#]":
                                    resultSetTaskCOM.document_id = Convert.ToInt32(end);
                                    break;
                                case "[#name#]":
                                    resultSetTaskCOM.name = end;
                                    break;
                                case "[#date#]":
                                    resultSetTaskCOM.date = end;
                                    break;
                                case "[#status#]":
                                    if (end.StartsWith("["))
                                    {
                                        end = end.Substring(1);
                                    }
                                    if (end.EndsWith("]"))
                                    {
                                        end = end.Substring(0, end.Length - 1);
                                    }
                                    if (end.StartsWith("\""))
                                    {
                                        end = end.Substring(1);
                                    }
                                    // Splits and unquotes every item, but a task holds a single
                                    // status. For [#status#]:[3, 5], the status becomes 3 and 5 is
                                    // dropped.
                                    string[] statusarray = end.Split(',');
                                    for (int index = 0; index < statusarray.Length; index++)
                                    {
                                        statusarray[index] = statusarray[index].TrimStart();
                                        statusarray[index] = statusarray[index].TrimEnd();
                                        if (statusarray[index].StartsWith("\""))
                                        {
                                            statusarray[index] = statusarray[index].Substring(1);
                                        }
                                        if (statusarray[index].EndsWith("\""))
                                        {
                                            statusarray[index] = statusarray[index].Substring(0, statusarray[index].Length - 1);
                                        }
                                    }
                                    // Split always returns at least one element, so an empty list
                                    // leaves "" at index 0, and Int32.Parse throws on it.
                                    if (statusarray.Length > 0)
                                    {
                                        resultSetTaskCOM.status = Int32.Parse(statusarray[0]);
                                    }
                                    break;

                                case "[#assigned_to#]":
                                    if (end.StartsWith("["))
                                    {
                                        end = end.Substring(1);
                                    }
                                    if (end.EndsWith("]"))
                                    {
                                        end = end.Substring(0, end.Length - 1);
                                    }
                                    if (end.StartsWith("\""))
                                    {
                                        end = end.Substring(1);
                                    }
                                    string[] assignarray = end.Split(',');
                                    for (int index = 0; index < assignarray.Length; index++)
                                    {
                                        assignarray[index] = assignarray[index].TrimStart();
                                        assignarray[index] = assignarray[index].TrimEnd();
                                        if (assignarray[index].StartsWith("\""))
                                        {
                                            assignarray[index] = assignarray[index].Substring(1);
                                        }
                                        if (assignarray[index].EndsWith("\""))
                                        {
                                            assignarray[index] = assignarray[index].Substring(0, assignarray[index].Length - 1);
                                        }
                                    }
                                    if (assignarray.Length > 0)
                                    {
                                        // As with status, only the first listed id is kept. For
                                        // ["7", "9"] this stores 7.
                                        resultSetTaskCOM.assigned_to = Int32.Parse(assignarray[0]);
                                    }
                                    break;
                                case "[#notify#]":
                                    // Any text other than exactly "0" turns notify on.
                                    resultSetTaskCOM.notify = false;
                                    if (end != "0")
                                    {
                                        resultSetTaskCOM.notify = true;
                                    }
                                    break;
                                case "[#description#]":
                                    resultSetTaskCOM.description = end;
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Parse errors are swallowed. On a bad value the caller gets the object filled up to
            // the failing tag, and id keeps whatever it held when the throw happened.
            return resultSetTaskCOM;
        }

        //COM interface
        public void SetProperty(string property,object value)
        {
            // The COM entry point for setting a field by name. It forwards the name and value
            // unchanged to SetPropertyData.
            SetPropertyData(property, value);
        }
    }
}
