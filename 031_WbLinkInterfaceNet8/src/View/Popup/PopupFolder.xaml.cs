using System.Collections.Generic;
using System.Windows;

namespace WbLinkInterfaceNet8.View.Popup;

/// <summary>Picks a company of the list (older window); DialogResult is true when one is chosen.</summary>
public partial class PopupFolder
{
    public string SelectedFolder { get; private set; }

    public PopupFolder(List<string> folders)
    {
        InitializeComponent();
        ItemsListBox.ItemsSource = folders;
    }

    private void BtnOk_Click(object sender, RoutedEventArgs e)
    {
        if (ItemsListBox.SelectedItem is not string folder)
            return;
        SelectedFolder = folder;
        DialogResult = true;
    }
}
