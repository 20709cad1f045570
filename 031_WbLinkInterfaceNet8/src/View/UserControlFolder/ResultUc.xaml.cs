/*
 * Results page that shares the main window's Parameters. Each time the page is shown, it reveals
 * the tHisto element only when ChkParam1 is set. Import copies two option flags onto Wb and runs
 * the import. It then reports the outcome through a message box, the log and TxtResult, and
 * returns whether it succeeded. OpenLog opens logFile.txt from the application folder in the
 * shell's default program.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using WbLinkInterfaceNet8.Helpers;
using Obdalin.Intrastat.Interface;
using WbLinkInterfaceNet8.Model;
using WbLinkInterfaceNet8.View.Popup;

namespace WbLinkInterfaceNet8.View.UserControlFolder
{
    /// <summary>
    /// Logique d'interaction pour ResultUc.xaml
    /// </summary>
    public partial class ResultUc : UserControl, IWBTranslate
    {

        /// <summary>
        /// Same instance the main window and InformationUc hold, so settings made on other pages
        /// apply here.
        /// </summary>
        internal ParamPropertie Parameters { get; set; }


        public ResultUc()
        {
            InitializeComponent();
            Parameters = ((MainWindow)Application.Current.MainWindow).Parameters;
            Loaded += ResultUc_Loaded;
            IsVisibleChanged += ResultUc_IsVisibleChanged;
        }

        private void ResultUc_Loaded(object sender, RoutedEventArgs e)
        {
            // Assigned on Loaded so that the XAML bindings resolve against Parameters.
            DataContext = Parameters;
        }
        private void ResultUc_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible == true)
            {

                if (Parameters.ChkParam1)
                {
                    this.tHisto.Visibility = Visibility.Visible;
                }
                else
                {
                    this.tHisto.Visibility = Visibility.Collapsed;
                }

            }
        }

        /// <summary>
        /// Succeeds only when Execute returns 0; any other value is treated as a failure.
        /// </summary>
        internal bool Import()
        {
            Parameters.LogMessage(ResourceHelpers.GetLanguageText("op_import", Parameters.CultureInfoUsed));
            
            // Copied just before Execute, so the checkbox values current at call time are the ones
            // Wb gets.
            Parameters.Wb.SkipRecordLocked = Parameters.ChkParam6;
            Parameters.Wb.DirectImport = Parameters.ChkParam7;
            if (Parameters.Wb.Import.Execute() != 0)
            {
                CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("errImport", Parameters.CultureInfoUsed), "Critical", MessageBoxButton.OK, MessageBoxImage.Error);
                // The failure text is written as "errImport text [LastErrorMessage]". The same
                // string goes into TxtResult for display.
                Parameters.LogMessage(ResourceHelpers.GetLanguageText("errImport", Parameters.CultureInfoUsed) + " [" + Parameters.Wb.LastErrorMessage + "]");
                Parameters.TxtResult = ResourceHelpers.GetLanguageText("errImport", Parameters.CultureInfoUsed) + " [" + Parameters.Wb.LastErrorMessage + "]";
                return false;
            }
            else
            {
                CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("tImportOk", Parameters.CultureInfoUsed), "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                Parameters.TxtResult = ResourceHelpers.GetLanguageText("tImportOk", Parameters.CultureInfoUsed);
                return true;
            }
        }
        private void OpenLog(object sender, RoutedEventArgs e)
        {
            string t = AppDomain.CurrentDomain.BaseDirectory + "\\logFile.txt";
            // When the log file is missing, an error box is shown instead of starting a process.
            if (File.Exists(t) == false)
            {
                CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("errLogNotFound", Parameters.CultureInfoUsed), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                // UseShellExecute defaults to false in .NET, and a .txt path can only be launched
                // through the shell, which picks the associated application.
                var proc = new System.Diagnostics.ProcessStartInfo
                {
                    UseShellExecute = true,
                    FileName = t
                };
                System.Diagnostics.Process.Start(proc);
            }

        }
        public string GetText(string key)
        {
            return ResourceHelpers.GetLanguageText(key, Parameters.CultureInfoUsed);
        }
        public void UpdateLanguage()
        {
            ResourceHelpers.SetLanguageText(ResultGrid, Parameters.CultureInfoUsed);
        }
    }
}
