using System.Windows;
using WbLinkInterfaceNet8.Helpers;
using WbLinkInterfaceNet8.Model;

namespace WbLinkInterfaceNet8.View.Popup;

/// <summary>
/// The Cubic settings (">" button): CbGen and CbTxt, saved into def_linking.wbl as CB_GEN and CB_TXT.
/// </summary>
public partial class TransformCubicPopup
{
    internal ParamPropertie Parameters { get; set; }

    internal TransformCubicPopup(ParamPropertie param)
    {
        InitializeComponent();
        Parameters = param;
        DataContext = Parameters;
        ResourceHelpers.SetLanguageText(CubicGrid, Parameters.CultureInfoUsed);
    }

    private void BtnClose_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
