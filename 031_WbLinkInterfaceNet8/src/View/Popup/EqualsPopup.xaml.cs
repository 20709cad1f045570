using System;
using System.Linq;
using System.Windows;
using WbLinkInterfaceNet8.Helpers;
using WbLinkInterfaceNet8.Model;

namespace WbLinkInterfaceNet8.View.Popup;

/// <summary>
/// The Cubic field correspondence ("=" button): one "field=field" pair a line, kept in CbCorr as
/// a comma-separated list and handed to the import by SigParamFieldLink.
/// </summary>
public partial class EqualsPopup
{
    internal ParamPropertie Parameters { get; set; }

    internal EqualsPopup(ParamPropertie param)
    {
        InitializeComponent();
        Parameters = param;
        DataContext = Parameters;
        ResourceHelpers.SetLanguageText(EqualsGrid, Parameters.CultureInfoUsed);
        TxtCbCorr.Text = (Parameters.CbCorr ?? "").Replace(",", Environment.NewLine);
    }

    private void BtnSave_Click(object sender, RoutedEventArgs e)
    {
        Parameters.CbCorr = string.Join(",", TxtCbCorr.Text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()));
        Close();
    }
}
