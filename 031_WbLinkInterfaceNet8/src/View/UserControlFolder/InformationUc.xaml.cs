/*
 * Backs a WPF user control that shows and edits the parameter object it shares with the main
 * window. Each time the control becomes visible, it reads saved conflict resolutions from
 * CONFLICTS.RES into the import error codes. It then loads field definitions, rebuilds the window
 * title and restores the period and format selections. Combo box changes write straight back to
 * the shared parameters, and format index 4 reveals extra buttons. The other buttons open modal
 * popups that receive the same parameters, and choosing a working folder warns when it holds
 * anything outside a fixed list of file names.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using WbLinkInterfaceNet8.Helpers;
using Obdalin.Intrastat.Interface;
using WbLinkInterfaceNet8.Model;
using WbLinkInterfaceNet8.View.Popup;

namespace WbLinkInterfaceNet8.View.UserControlFolder;
/// <summary>
/// Logique d'interaction pour Informationuc.xaml
/// </summary>
public partial class InformationUc : UserControl, IWBTranslate
{
    /// <summary>
    /// Same instance as the main window's Parameters, so edits made here or in the popups are seen
    /// by the whole window.
    /// </summary>
    internal ParamPropertie Parameters { get; set; }
    public InformationUc()
    {
        InitializeComponent();
        // The cast requires the application's main window to exist and be a MainWindow when this
        // control is constructed.
        Parameters = ((MainWindow)Application.Current.MainWindow).Parameters;
        this.cmb_period.Items.Clear();

        Loaded += InformationUc_Loaded;
        IsVisibleChanged += InformationUc_IsVisibleChanged;
    }

    private void InformationUc_Loaded(object sender, RoutedEventArgs e)
    {
        // Assigned on Loaded so XAML bindings resolve against the shared parameters.
        DataContext = Parameters;
    }
    private void InformationUc_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (this.IsVisible)
        {
            // Runs on every show, so resolutions and field definitions are re-read each time the
            // control becomes visible.
            LoadTestResolution();
            LoadFields();

            // The title is rebuilt from the window's base title, so showing the control again does
            // not append TxtInfo2 a second time.
            Parameters.Title = "Exact ObdaLin - WbLinkInterface" + Parameters.TxtInfo2;

            this.cmb_period.ItemsSource = Parameters.ListPeriod;
            cmb_period.SelectedIndex = Parameters.DefaultPeriod;
            cmb_Format.SelectedIndex = Parameters.FileFormat;

            if(cmb_Format.SelectedIndex == 4)
            {
                bHight.Visibility = Visibility.Visible;
            }
            else
            {
                bHight.Visibility = Visibility.Collapsed;
            }

            // Tag holds the last index stored by cmbFormat_change; when present, it is parsed back
            // into FileFormat, so the combo's own choice wins over the stored value.
            if(cmb_Format.Tag != null && cmb_Format.Tag.ToString() != "")
            {
                Parameters.FileFormat = int.Parse(cmb_Format.Tag.ToString());
            }
        }
    }
    private void LoadTestResolution()
    {
        // OpenOrCreate creates an empty file when none exists, in which case the loop below reads
        // nothing; the BinaryReader also closes the stream when disposed.
        FileStream fsTest = new FileStream(AppDomain.CurrentDomain.BaseDirectory + "\\CONFLICTS.RES", FileMode.OpenOrCreate);
        using (BinaryReader brTest = new BinaryReader(fsTest))
        {
            TraitementError te;
            // Each record is a length-prefixed string followed by a 4-byte integer, read until the
            // end of the file; a record cut short makes the reader throw.
            while (fsTest.Position < fsTest.Length)
            {
                te = new TraitementError();
                te.ErrorCode = brTest.ReadString();
                te.ErrorSoluce = brTest.ReadInt32();
                // The string selects the error code and the integer is cast to
                // FensaRia.TypeSolution as its resolution.
                Parameters.Wb.Import.ErrorCodes.Item(te.ErrorCode).SetResolution = (FensaRia.TypeSolution)te.ErrorSoluce;
            }
        }
    }
    private void LoadFields()
    {
        Parameters.Wb.LoadFieldDefs();
    }

    private void cmbFormat_change(object sender, SelectionChangedEventArgs e)
    {
        // The index is kept in Tag so the visibility handler can re-apply it when the control is
        // shown again.
        cmb_Format.Tag = cmb_Format.SelectedIndex;
        // Parameters is assigned only after InitializeComponent, so a selection event raised while
        // the XAML is built finds it null.
        if (Parameters != null) Parameters.FileFormat = cmb_Format.SelectedIndex;
        // The buttons may not exist yet when the event fires during XAML construction.
        if (this.bHight != null)
        {
            if (cmb_Format.SelectedIndex == 4)
            {
                bHight.Visibility = Visibility.Visible;
                bEquals.Visibility = Visibility.Visible;
                // The third button appears only when the marker file FIXCUBIC.BUG sits in the
                // application directory.
                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\FIXCUBIC.BUG"))
                {
                    bCommandeC.Visibility = Visibility.Visible;
                }
            }
            else
            {
                bHight.Visibility = Visibility.Collapsed;
                bEquals.Visibility = Visibility.Collapsed;
                bCommandeC.Visibility = Visibility.Collapsed;
            }
           
        }
        // For indices above 4, FileFormat is reset to 0 while the combo keeps showing the chosen
        // entry.
        if (cmb_Format.SelectedIndex > 4)
        {
            CenterMessageBox.ShowMessage("Under construction!");
            Parameters.FileFormat = 0;
        }
    }
    private void cmbPeriod_change(object sender, SelectionChangedEventArgs e)
    {
        Parameters.DefaultPeriod = cmb_period.SelectedIndex;
    }
    private void OpenDialogworkingDir(object sender, RoutedEventArgs e)
    {
        var dialog = new OpenFolderDialog();
        dialog.AddToRecent = false;
        dialog.Multiselect = false;
        dialog.InitialDirectory = Parameters.WorkingDirectory;

        // ShowDialog returns a nullable bool, and only an explicit true counts as a confirmed
        // choice.
        var result = dialog.ShowDialog(Application.Current.MainWindow);
        if (result == true)
        {
            Parameters.LogMessage("Working Directory: " + dialog.FolderName);
            //Check if the Directory contains Folder or non-Obdalin file
            if (!IsDirContainsOnlyObdalinFileTemp(dialog.FolderName))
            {
                CenterMessageBox.ShowMessage((MainWindow)Application.Current.MainWindow, ResourceHelpers.GetLanguageText("msg_DirImport_Err1", Parameters.CultureInfoUsed), "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                Parameters.LogMessage("Warning: " + ResourceHelpers.GetLanguageText("msg_DirImport_Err1", Parameters.CultureInfoUsed));
            }
            // The folder is stored even when the check fails; the warning does not block the
            // choice.
            Parameters.WorkingDirectory = dialog.FolderName;
        }
    }
    private void CommandHigher_Click(object sender, RoutedEventArgs e)
    {
        // The popup gets the shared Parameters, and Owner must be set here because the position
        // below is computed from it.
        var newWindow = new TransformCubicPopup(Parameters)
        {
            Owner = Window.GetWindow(this),
            WindowStartupLocation = WindowStartupLocation.Manual,
        };
        // Define the new window position relative to the parent window
        newWindow.Left = newWindow.Owner.Left + 100;
        newWindow.Top = newWindow.Owner.Top + 100;
        // ShowDialog blocks until the popup closes.
        newWindow.ShowDialog();
    }
    private void CommandEquals_Click(object sender, RoutedEventArgs e)
    {
        var newWindow = new EqualsPopup(Parameters)
        {
            Owner = Window.GetWindow(this),
            WindowStartupLocation = WindowStartupLocation.Manual,
        };
        // Define the new window position relative to the parent window
        newWindow.Left = newWindow.Owner.Left + 100;
        newWindow.Top = newWindow.Owner.Top + 100;
        newWindow.ShowDialog();
    }
    private void CommandC_Click(object sender, RoutedEventArgs e)
    {

    }
    private void CommandExclude_Click(object sender, RoutedEventArgs e)
    {
        var newWindow = new ExcludeWindow(Parameters)
        {
            Owner = Window.GetWindow(this),
            WindowStartupLocation = WindowStartupLocation.Manual,
        };
        // Define the new window position relative to the parent window
        newWindow.Left = newWindow.Owner.Left + 100;
        newWindow.Top = newWindow.Owner.Top + 100;
        newWindow.ShowDialog();
    }
    private void BtnResolution_Click(object sender, RoutedEventArgs e)
    {
        var newWindow = new ResolutionWindow(Parameters)
        {
            Owner = Window.GetWindow(this),
            WindowStartupLocation = WindowStartupLocation.Manual,
        };
        // Define the new window position relative to the parent window
        newWindow.Left = newWindow.Owner.Left + 100;
        newWindow.Top = newWindow.Owner.Top + 100;
        newWindow.ShowDialog();
    }
    private void BtnDivers_Click(object sender, RoutedEventArgs e)
    {
        var newWindow = new ParamWindow(Parameters)
        {
            Owner = Window.GetWindow(this),
            WindowStartupLocation = WindowStartupLocation.Manual,
        };
        // Define the new window position relative to the parent window
        newWindow.Left = newWindow.Owner.Left + 100;
        newWindow.Top = newWindow.Owner.Top + 100;
        newWindow.ShowDialog();
    }
    private void BtnGuide_Click(object sender, RoutedEventArgs e)
    {
        var newWindow = new GuideWindow(Parameters)
        {
            Owner = Window.GetWindow(this),
            WindowStartupLocation = WindowStartupLocation.Manual,
        };
        // Define the new window position relative to the parent window
        newWindow.Left = newWindow.Owner.Left + 100;
        newWindow.Top = newWindow.Owner.Top + 100;
        newWindow.ShowDialog();
    }
    /// <summary>
    /// Looks up the key's text for the culture currently held in the parameters.
    /// </summary>
    public string GetText(string key)
    {
        return ResourceHelpers.GetLanguageText(key, Parameters.CultureInfoUsed);
    }
    public void UpdateLanguage()
    {
        // Reapplies translated texts to the elements inside InformationGrid for the current
        // culture.
        ResourceHelpers.SetLanguageText(InformationGrid, Parameters.CultureInfoUsed);
    }
    /// <summary>
    /// Returns true when the folder has no subfolders and every file other than .CDX files matches
    /// a listed name, compared in upper case; an empty folder returns true.
    /// </summary>
    private bool IsDirContainsOnlyObdalinFileTemp(string checkDir)
    {
        bool test = false;

        string tCheck, tListName = "ACT.DBF,ACT.TXT,ACT.SDF,ACT.CSV,CSF.DBF,CSF.TXT,CSF.SDF,CSF.CSV,ANT.DBF,ANT.TXT,ANT.SDF,ANT.CSV,EXPMATCH.DBF,VATALT.DBF";
        // '?' stands for any one character, so "CPTJV??.TMP" matches the numbered "CPTJV01.TMP".
        tListName += ",CPTJV??.TMP,CPTSC??.TMP,CPTJO??.TMP,CPTJA??.TMP,CPTANA??.TMP,CPTJF??.TMP,CPTSF??.TMP,CPTJV??.TXT,CPTSC??.TXT,CPTJO??.TXT,CPTJA??.TXT,CPTANA??.TXT,CPTJF??.TXT,CPTSF??.TXT,CPTJA.GEN,CPTJV.GEN,CPTJO.GEN,CPTJF.GEN,SCLI.GEN,SFOU.GEN";
        tListName += ",CONFLICTS.DBF";
        string[] fileListName = tListName.Split(',');
        bool isfileValid;
        int i;
        //GetDirectories
        DirectoryInfo dir = new DirectoryInfo(checkDir);
        // Any subfolder fails the check at once, without looking at files.
        if (dir.GetDirectories().Length > 0)
        {
            test = true;
        }
        else
        {
            //GetFiles
            foreach (FileInfo fi in dir.GetFiles())
            {
                //Ignore CDX files
                if (fi.Extension.ToUpper() != ".CDX")
                {
                    isfileValid = false;
                    tCheck = fi.Name.ToUpper();
                    for (i = 0; i < fileListName.Length; i++)
                    {
                        // Escape turns "CPTJV??.TMP" into "CPTJV\?\?\.TMP", and replacing each
                        // "\?" with "." gives "CPTJV..\.TMP", so each '?' matches one character
                        // while the dot stays literal.
                        if (Regex.IsMatch(tCheck, Regex.Escape(fileListName[i].ToUpper()).Replace(@"\?", ".")))
                        {
                            isfileValid = true;
                            break;
                        }
                    }
                    if (!isfileValid)
                    {
                        test = true;
                        // One unlisted file is enough to fail, so the scan stops there.
                        break;
                    }
                }
            }
        }
        // The flag marks an offending entry, so the result is its inverse.
        return !test;
    }
}
