using System.Windows;
using WbLinkInterfaceNet8.Helpers;
using WbLinkInterfaceNet8.Model;

namespace WbLinkInterfaceNet8.View.Popup;

/// <summary>
/// The import options (ChkParam0..8 and the backup folder), bound to the shared parameters and
/// saved into def_linking.wbl by the main window's "Save param".
/// </summary>
public partial class ParamWindow
{
    internal ParamPropertie Parameters { get; set; }

    internal ParamWindow(ParamPropertie param)
    {
        InitializeComponent();
        Parameters = param;
        DataContext = Parameters;
        ResourceHelpers.SetLanguageText(ParamGrid, Parameters.CultureInfoUsed);
    }

    private void BtnClose_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
