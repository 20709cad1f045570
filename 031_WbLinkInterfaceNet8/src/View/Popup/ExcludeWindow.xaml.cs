/*
 * Lets the user choose which customer, supplier and account fields are listed in
 * Parameters.CbField, a comma-separated string of prefixed upper-case field names. The constructor
 * reads CbField and sorts every field of the three field sets on Parameters.Wb into an Origin
 * list, or into a Dest list when its prefixed name is already in CbField. The include and exclude
 * buttons move the selected entry between the two lists of the active tab and re-sort both. Save
 * rebuilds CbField from the three Dest lists and closes the window. All six lists live on the
 * shared ParamPropertie, which is also the window's data context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WbLinkInterfaceNet8.Helpers;
using Obdalin.Intrastat.Interface;
using WbLinkInterfaceNet8.Model;

namespace WbLinkInterfaceNet8.View.Popup;

public partial class ExcludeWindow : IWBTranslate
{
    internal ParamPropertie Parameters { get; set; }

    internal ExcludeWindow(ParamPropertie param)
    {
        InitializeComponent();
        Parameters = param;
        // The ParamPropertie instance is both the binding source and the store for the lists and
        // CbField, so changes made here are seen by whoever passed it in.
        DataContext = Parameters;

        // SET TEXT INTO THE CURRENT LANGUAGE
        ResourceHelpers.SetLanguageText(ExcludeGrid, Parameters.CultureInfoUsed);

        // Create list
        Parameters.ListCustomerOrigin = [];
        // The lists are replaced with empty ones before AddInList appends to them, so reopening
        // the window does not duplicate entries left from a previous session.
        Parameters.ListCustomerDest = [];
        Parameters.ListSupplierOrigin = [];
        Parameters.ListSupplierDest = [];
        Parameters.ListAccountOrigin = [];
        Parameters.ListAccountDest = [];
        AddInList("customers", Parameters.ListCustomerOrigin, 1,Parameters.ListCustomerDest);
        AddInList("suppliers", Parameters.ListSupplierOrigin, 2,Parameters.ListSupplierDest);
        AddInList("accounts", Parameters.ListAccountOrigin, 3,Parameters.ListAccountDest);
        // Sorting returns new List objects that are assigned back. TransfertCmb later uses a
        // ListBox SelectedIndex as an index into these lists, so the list boxes must show them in
        // this same order.
        Parameters.ListCustomerOrigin = Parameters.ListCustomerOrigin.OrderBy(x => x).ToList();
        Parameters.ListCustomerDest = Parameters.ListCustomerDest.OrderBy(x => x).ToList();
        Parameters.ListSupplierOrigin = Parameters.ListSupplierOrigin.OrderBy(x => x).ToList();
        Parameters.ListSupplierDest = Parameters.ListSupplierDest.OrderBy(x => x).ToList();
        Parameters.ListAccountOrigin = Parameters.ListAccountOrigin.OrderBy(x => x).ToList();
        Parameters.ListAccountDest = Parameters.ListAccountDest.OrderBy(x => x).ToList();


    }

    /// <summary>
    /// Add in a list the field want to create
    /// </summary>
    /// <param name="type">Type accounts</param>
    /// <param name="lst">List who added</param>
    private void AddInList(string type, List<string> lst, int iValue, List<string> Dest)
    {
        // Customers is the default field set when type matches none of the three cases.
        var s = Parameters.Wb.Customers;

        // CbField is read as a comma-separated list; an empty last piece left by a trailing comma
        // is dropped, so values with or without the trailing comma keep every code, and an
        // empty value leaves an empty list.
        var lst2 = Parameters.CbField.Split(',').ToList();
        if (lst2.Count > 0 && lst2[lst2.Count - 1].Length == 0) lst2.RemoveAt(lst2.Count - 1);
        for (int i = 0; i < lst2.Count; i++)
        {
            // Upper-casing here, together with the upper-cased field names below, makes the match
            // against CbField case-insensitive.
            lst2[i] = lst2[i].ToUpper();
        }
        switch (type)
        {
            case "customers":
                s = Parameters.Wb.Customers;
                break;
            case "suppliers":
                s = Parameters.Wb.Suppliers;
                break;
            case "accounts":
                s = Parameters.Wb.Accounts;
                break;
        }

        // Fields are read 1-based and looked up by the string form of the index, so the loop runs
        // from 1 up to Fields.Count inclusive.
        for (var i = 1; i <= s.Fields.Count; i++)
        {
            string orgValue = "";
            // The prefix tells the three field sets apart inside the single CbField string. An
            // iValue other than 1 to 3 leaves the prefix empty.
            switch (iValue)
            {
                case 1:
                    orgValue = "CSFS->";
                    break;
                case 2:
                    orgValue = "CSF->";
                    break;
                case 3:
                    orgValue = "ACF->";
                    break;
            }
            // Example: a supplier field named " zone " is looked up as "CSF->ZONE".
            if (lst2.Contains(orgValue + s.Fields.Item(i.ToString()).Name.Trim().ToUpper()))
            {
                // Parentheses in the caption become double quotes, so the only '(' left is the one
                // before the field name. bSave_Click relies on this when it splits on '('.
                Dest.Add(s.Fields.Item(i.ToString()).Caption.Replace("(", "\"").Replace(")", "\"").Replace(",", ";") + "(" + s.Fields.Item(i.ToString()).Name + ")");
                continue;
            }
            lst.Add(s.Fields.Item(i.ToString()).Caption.Replace("(", "\"").Replace(")", "\"").Replace(",", ";") + " (" + s.Fields.Item(i.ToString()).Name + ")");
        }
    }

    /// <summary>
    /// Builds CbField from the Dest lists in the fixed order customers, suppliers, accounts. A
    /// comma goes before every entry except the first one written. Example: a customer entry
    /// "Zone(zone)" and an account entry "Vat(vat)" give "CSFS-&gt;ZONE,ACF-&gt;VAT". If all Dest
    /// lists are empty, CbField becomes an empty string.
    /// </summary>
    private void bSave_Click(object sender, RoutedEventArgs e)
    {
        Parameters.CbField = "";
        var PremielementAdd = true;
        foreach (var t in Parameters.ListCustomerDest)
        {
            // Taking the part after the first '(' and stripping ')' recovers the field name, which
            // is then upper-cased to match the form AddInList looks for.
            var t1 = t.Split('(')[1].Trim().ToUpper().Replace("(", "").Replace(")", "");
            if (!PremielementAdd)
            {
                Parameters.CbField += ",";
            }
            Parameters.CbField = Parameters.CbField + "CSFS->" + t1;
            PremielementAdd = false;
        }
        foreach (var t in Parameters.ListSupplierDest)
        {
            var t1 = t.Split('(')[1].Trim().ToUpper().Replace("(", "").Replace(")", "");
            if (!PremielementAdd)
            {
                Parameters.CbField += ",";
            }

            Parameters.CbField = Parameters.CbField + "CSF->" + t1;
            PremielementAdd = false;
        }
        foreach (var t in Parameters.ListAccountDest)
        {
            var t1 = t.Split('(')[1].Trim().ToUpper().Replace("(", "").Replace(")", "");
            if (!PremielementAdd)
            {
                Parameters.CbField += ",";
            }

            Parameters.CbField = Parameters.CbField + "ACF->" + t1;
            PremielementAdd = false;
        }
        Close();
    }
    private void AddZone(long idx, LnkZone newzone)
    {
        var row = new[] { newzone.LnkType, newzone.Ref, newzone.WbName, newzone.CbName };
    }

    public string GetText(string key)
    {
        // Looks up the text for key in the culture held by Parameters.CultureInfoUsed.
        return ResourceHelpers.GetLanguageText(key, Parameters.CultureInfoUsed);
    }

    public void UpdateLanguage()
    {
        // SET TEXT INTO THE CURRENT LANGUAGE
        ResourceHelpers.SetLanguageText(ExcludeGrid, Parameters.CultureInfoUsed);
    }

    /// <summary>
    /// Include field
    /// </summary>
    private void bIncludeField_Click(object sender, RoutedEventArgs e)
    {
        // Tab index 0, 1 and 2 map to customers, suppliers and accounts. Any other index does
        // nothing.
        switch (tManageField.SelectedIndex)
        {
            case 0:
                TransfertCmb(Parameters.ListCustomerOrigin, Parameters.ListCustomerDest, ClientListBoxOrigin);
                Parameters.ListCustomerOrigin = Parameters.ListCustomerOrigin.OrderBy(x => x).ToList();
                Parameters.ListCustomerDest = Parameters.ListCustomerDest.OrderBy(x => x).ToList();
                break;
            case 1:
                TransfertCmb(Parameters.ListSupplierOrigin, Parameters.ListSupplierDest, SupplierListBoxOrigin);
                Parameters.ListSupplierOrigin = Parameters.ListSupplierOrigin.OrderBy(x => x).ToList();
                Parameters.ListSupplierDest = Parameters.ListSupplierDest.OrderBy(x => x).ToList();
                break;
            case 2:
                TransfertCmb(Parameters.ListAccountOrigin, Parameters.ListAccountDest, AccountListBoxOrigin);
                Parameters.ListAccountOrigin = Parameters.ListAccountOrigin.OrderBy(x => x).ToList();
                Parameters.ListAccountDest = Parameters.ListAccountDest.OrderBy(x => x).ToList();
                break;
        }
    }

    /// <summary>
    /// Exclude field
    /// </summary>
    private void bExclude_Click(object sender, RoutedEventArgs e)
    {
        // Moves the entry selected in the Dest list box of the active tab back to its Origin list,
        // then re-sorts both lists.
        switch (tManageField.SelectedIndex)
        {
            case 0:
                TransfertCmb(Parameters.ListCustomerDest, Parameters.ListCustomerOrigin, ClientListBoxDest);
                Parameters.ListCustomerOrigin = Parameters.ListCustomerOrigin.OrderBy(x => x).ToList();
                Parameters.ListCustomerDest = Parameters.ListCustomerDest.OrderBy(x => x).ToList();
                break;
            case 1:
                TransfertCmb(Parameters.ListSupplierDest, Parameters.ListSupplierOrigin, SupplierListBoxDest);
                Parameters.ListSupplierOrigin = Parameters.ListSupplierOrigin.OrderBy(x => x).ToList();
                Parameters.ListSupplierDest = Parameters.ListSupplierDest.OrderBy(x => x).ToList();
                break;
            case 2:
                TransfertCmb(Parameters.ListAccountDest, Parameters.ListAccountOrigin, AccountListBoxDest);
                Parameters.ListAccountOrigin = Parameters.ListAccountOrigin.OrderBy(x => x).ToList();
                Parameters.ListAccountDest = Parameters.ListAccountDest.OrderBy(x => x).ToList();
                break;
        }

    }

    /// <summary>
    /// Moves the item at the list box's selected index from lstOrigin to the end of lstDest, and
    /// does nothing when nothing is selected. The list box must show lstOrigin in the same order,
    /// or the wrong entry is moved.
    /// </summary>
    private void TransfertCmb(List<string> lstOrigin, List<string> lstDest, ListBox origin)
    {
        if (origin.SelectedIndex == -1)
        {
            return;
        }

        lstDest.Add(lstOrigin[origin.SelectedIndex]);
        lstOrigin.RemoveAt(origin.SelectedIndex);
    }
}
