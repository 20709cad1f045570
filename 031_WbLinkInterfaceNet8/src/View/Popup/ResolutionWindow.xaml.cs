using System;
using System.Windows;
using System.Windows.Controls;
using WbLinkInterfaceNet8.Helpers;
using WbLinkInterfaceNet8.Model;

namespace WbLinkInterfaceNet8.View.Popup;

/// <summary>
/// Chooses how each import warning is resolved: the error code's allowed actions, set on the
/// import's error codes (saved into CONFLICTS.RES by the main window's "Save param").
/// </summary>
public partial class ResolutionWindow
{
    // The codes whose resolution is saved into CONFLICTS.RES.
    private static readonly string[] ErrorCodes = { "ACC_MISS", "ACC_MOD", "TAB_MOD", "MEM_DIFF", "SEQ_RUPT", "DOC_NUM", "SAM_FIL", "OUT_DAT", "ANF_MOD", "ACN_MIS", "DOC_ANA", "CUR_ERR", "PER_CLO", "LANG_ERR", "FILE_REV", "OUT_BKY", "GLAN_INC", "VAT_LOCK" };

    private bool loading;

    internal ParamPropertie Parameters { get; set; }

    internal ResolutionWindow(ParamPropertie param)
    {
        InitializeComponent();
        Parameters = param;
        DataContext = Parameters;
        ResourceHelpers.SetLanguageText(ResolutionGrid, Parameters.CultureInfoUsed);
        ErrorCodeListBox.ItemsSource = ErrorCodes;
    }

    private void ErrorCodeListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (ErrorCodeListBox.SelectedItem is not string code)
            return;

        loading = true;
        var errorCode = Parameters.Wb.Import.ErrorCodes.Item(code);
        TxtDescription.Text = errorCode.Description;
        ComboboxSoluce.Items.Clear();
        int current = errorCode.GetResolution;
        // AllowableActions is the comma-separated list of action names allowed for the code.
        foreach (var action in errorCode.AllowableActions.Split(','))
        {
            ComboboxSoluce.Items.Add(action.Trim());
            // The action names are the TypeSolution names (wbAccept, wbReplace ...).
            if (Enum.TryParse(action.Trim(), true, out FensaRia.TypeSolution solution) && (int)solution == current)
                ComboboxSoluce.SelectedIndex = ComboboxSoluce.Items.Count - 1;
        }
        loading = false;
    }

    private void ComboboxSoluce_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (loading || ErrorCodeListBox.SelectedItem is not string code || ComboboxSoluce.SelectedItem is not string action
            || !Enum.TryParse(action, true, out FensaRia.TypeSolution solution))
            return;

        Parameters.Wb.Import.ErrorCodes.Item(code).SetResolution = solution;
        Parameters.LogMessage("Resolution " + code + ": " + action);
    }

    private void BtnClose_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
