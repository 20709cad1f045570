using System.Collections.Generic;
using System.Windows;

namespace WbLinkInterfaceNet8.View.Popup;

/// <summary>Picks a book year of the list (older window); DialogResult is true when one is chosen.</summary>
public partial class PopupBookyear
{
    public string SelectedBookyear { get; private set; }

    public PopupBookyear(List<string> bookyears)
    {
        InitializeComponent();
        ItemsListBox.ItemsSource = bookyears;
    }

    private void BtnOk_Click(object sender, RoutedEventArgs e)
    {
        if (ItemsListBox.SelectedItem is not string bookyear)
            return;
        SelectedBookyear = bookyear;
        DialogResult = true;
    }
}
