/*
 * Drives a login form whose fields and combo boxes bind to the parameter object shared with the
 * main window. Opening a combo's dropdown logs in again with the current credentials and rebuilds
 * the folder or book-year list. Changing a selection writes the chosen entry back into that shared
 * object. Login() runs the full sequence of login, open folder, open book year, build the period
 * list and set the default period, stopping at the first failing step with a localized message and
 * a log entry. Credentials reach the shared object only on lost focus or when the folder dropdown
 * opens, so that must happen before Login() or a list refill reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WbLinkInterfaceNet8.Model;
using WbLinkInterfaceNet8.View.Popup;
using System.IO;
using Obdalin.Intrastat.Interface;
using WbLinkInterfaceNet8.Helpers;

namespace WbLinkInterfaceNet8.View.UserControlFolder
{
    /// <summary>
    ///     Interaction logic for ConnectionUc.xaml
    /// </summary>
    public partial class ConnectionUc: IWBTranslate
    {
        /// <summary>
        ///     Get the object of parameters
        /// </summary>
        internal ParamPropertie Parameters { get; set; }

        public bool IsFromUsernameLostFocus { get; set; }

        /// <summary>
        ///     Constructor
        /// </summary>
        public ConnectionUc()
        {
            InitializeComponent();
            // Takes the main window's own parameter object, so every value set here is visible to
            // the rest of the application; the cast requires the main window to be a MainWindow
            // when this control is constructed.
            Parameters = ((MainWindow)Application.Current.MainWindow).Parameters;
            Loaded += ConnectionUc_Loaded;
        }
        
        private void ConnectionUc_Loaded(object sender, RoutedEventArgs e)
        {
            // Set at load time so bindings in the markup resolve against the shared parameter
            // object.
            DataContext = Parameters;
            IsFromUsernameLostFocus = false;
            UserName.Focus();

            // A society already known at load time becomes the only list entry, so the combo can
            // show it without a login; in a one-element list IndexOf(First()) is always 0.
            if (!string.IsNullOrEmpty(Parameters.Society))
            {
                Parameters.ListSoc = new List<string>();
                Parameters.ListSoc.Add(Parameters.Society);
                CmbSoc.SelectedIndex = Parameters.ListSoc.IndexOf(Parameters.ListSoc.First());
            }

            if (!string.IsNullOrEmpty(Parameters.Bookyear))
            {
                Parameters.ListBookyear = new List<string>();
                Parameters.ListBookyear.Add(Parameters.Bookyear);
                CmbBookyear.SelectedIndex = Parameters.ListBookyear.IndexOf(Parameters.ListBookyear.First());
            }
        }
    

        #region Event

        /// <summary>
        ///     Login to Obdalin folder
        /// </summary>
        /// <returns>
        ///     Return true if login succeed
        /// </returns>
        internal bool Login()
        {
            Parameters.LogMessage("Debut du login");
            // The wait cursor is shown for the whole sequence, and each return path below resets
            // it to Arrow.
            Cursor = System.Windows.Input.Cursors.Wait;
            // Only the empty string counts as missing here.
            if (Parameters.Username == "" || Parameters.Society == "")
            {
                CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("errUsernameSoc", Parameters.CultureInfoUsed));
                Parameters.LogMessage("Erreur username ou societe vide");
                Cursor = System.Windows.Input.Cursors.Arrow;
                return false;
            }
            else
            {
                Parameters.LogMessage(ResourceHelpers.GetLanguageText("opLogin", Parameters.CultureInfoUsed) + " (" + Parameters.Username + ")");

                // The code treats 0 as success; any other value is logged with its code and ends
                // the sequence.
                int result = Parameters.Wb.Login(Parameters.Username, Parameters.Password);

                if (result != 0)
                {
                    CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("errLogin", Parameters.CultureInfoUsed));
                    Parameters.LogMessage("Erreur lors du login. Code retour:" + result.ToString());
                    Cursor = System.Windows.Input.Cursors.Arrow;
                    return false;
                }

                Parameters.LogMessage("Open dossier avec la societer " + Parameters.Society);
                result = Parameters.Wb.OpenDossier(Parameters.Society);

                if (result != 0)
                {
                    CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("errFolder", Parameters.CultureInfoUsed));
                    Parameters.LogMessage("Erreur lors de l'open folder. Code retour:" + result.ToString());
                    Cursor = System.Windows.Input.Cursors.Arrow;
                    return false;
                }

                // The book year opened is the one chosen in the combo, so FillCmbBookyear or the
                // load-time shortcut must have set Parameters.Bookyear.
                Parameters.LogMessage(ResourceHelpers.GetLanguageText("opBky", Parameters.CultureInfoUsed) + " (" + Parameters.Bookyear + ")");
                result = Parameters.Wb.OpenBookYear(Parameters.Bookyear);
                if (result != 0)
                {
                    CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("errBookyear", Parameters.CultureInfoUsed));
                    Parameters.LogMessage("Erreur lors de l'open bookyear. Code retour:" + result.ToString());
                    Cursor = System.Windows.Input.Cursors.Arrow;
                    return false;
                }

                Parameters.LogMessage(ResourceHelpers.GetLanguageText("opPer", Parameters.CultureInfoUsed));
                // The loop runs from index 0 to Count - 2 inclusive, so Count - 1 period names are
                // listed: with 14 periods, lastPeriod is 12 and names 0 through 12 are added; with
                // 1 period, lastPeriod is -1 and the list is empty.
                short lastPeriod = (short) (Parameters.Wb.Param.BookYears.Item(Parameters.Wb.Param.CurrentBookYearNumber).Periods.Count - 2);
                List<string> list = new List<string>();

                for (var i = 0; i <= lastPeriod; ++i)
                {
                    list.Add(Parameters.Wb.Param.BookYears.Item(Parameters.Wb.Param.CurrentBookYearNumber).Periods.Item((short)i).Name);
                }
                Parameters.ListPeriod = list;
                // A stored default above the number of listed periods falls back to the first
                // period.
                if (Parameters.DefaultPeriod > Parameters.ListPeriod.Count)
                {
                    Parameters.DefaultPeriod = 0;
                }

                Parameters.FileName = Parameters.Wb.Param["Socname"];
                Parameters.PathName = Parameters.Wb.Param.PathName;
                Parameters.TxtInfo1 = Parameters.Wb.Analytical.IsInstalled ? ResourceHelpers.GetLanguageText("tbSocAna", Parameters.CultureInfoUsed) : "";
                Parameters.TxtInfo2 = Parameters.Wb.Param.IsNetwork();
                if (!Parameters.Wb.FolderSQL)
                {
                    if ((File.GetAttributes(Parameters.Wb.Param.PathName + "\\" + Parameters.Wb.Param.ShortName + "_ACT.DBF") & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {

                    }
                }

                // Negative defaults are clamped to 0.
                if (Parameters.DefaultPeriod < 0)
                {
                    Parameters.DefaultPeriod = 0;
                }
                Parameters.LogMessage("Set periode par defaut. Periode par defaut:" + Parameters.DefaultPeriod.ToString());
                // The zero-based default is passed as a one-based string: DefaultPeriod 0 sends
                // "1", 2 sends "3"; a false return aborts the login.
                if (!Parameters.Wb.Import.SetDefaultPeriod((Parameters.DefaultPeriod + 1).ToString()))
                {
                    CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("msgSetdef", Parameters.CultureInfoUsed), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    Parameters.LogMessage("Erreur default period");
                    Cursor = System.Windows.Input.Cursors.Arrow;
                    return false;
                }

                // Marked loaded only after every step has succeeded.
                Parameters.Isloaded = true;
                Cursor = System.Windows.Input.Cursors.Arrow;
                return true;
            }
        }
      
        /// <summary>
        ///     Fill the combobox with the folder liste
        /// </summary>
        private void FillCmbSoc()
        {
            List<string> listfolder = new List<string>();
            Parameters.LogMessage("Loging lors du remplissage des dossiers");
            // Each dropdown opening logs in again and rebuilds the list from scratch; this call
            // sits outside the try, so only exceptions after it reach the catch below.
            int result = Parameters.Wb.Login(Parameters.Username, Parameters.Password);

            try
            {
                if (result == 0)
                {
                    listfolder = new List<string>();
                    // Companies are read by one-based index, 1 through Count inclusive.
                    for (short i = 1; i <= Parameters.Wb.Companies.Count; ++i)
                    {
                        var folderName = Parameters.Wb.Companies.Item(i).Name;
                        var folderPath = Parameters.Wb.Companies.Item(i).Path;
                        listfolder.Add(folderName);

                        // A company whose local folder exists adds a second entry with "localy"
                        // appended, so one company can yield two entries.
                        if (Parameters.Wb.Companies.IsLocalDossierExist(folderPath, folderName.Trim()))
                        {
                            listfolder.Add(folderName + "localy");
                        }
                    }

                    // Sorted with the default string comparer; the combo index must match
                    // positions in this list, because CmbSoc_SelectionChanged reads ListSoc by
                    // index.
                    listfolder = listfolder.OrderBy(x => x).ToList();
                    Parameters.ListSoc = listfolder;


                    // Without the settings file in the application directory, the first folder is
                    // chosen; FirstOrDefault on an empty list gives null and IndexOf(null) gives
                    // -1, leaving nothing selected.
                    if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + @"/" + "def_linking.wbl"))
                    {
                        Parameters.Society = listfolder.FirstOrDefault();
                        CmbSoc.SelectedIndex = listfolder.IndexOf(listfolder.FirstOrDefault());
                    }
                    else
                    {
                        // With the file present, the society already stored is reselected; if it
                        // is not in the new list, IndexOf returns -1 and no item is selected.
                        CmbSoc.SelectedIndex = listfolder.IndexOf(Parameters.Society);
                    }
                }
                else
                {
                    CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("errListFolder", Parameters.CultureInfoUsed));
                    // Logs the return code together with the last error message text for
                    // diagnosis.
                    Parameters.LogMessage("Erreur lors de la generation des folder. Code retour:" + result.ToString() + ", " + Parameters.Wb.LastErrorMessage);
                }
            }
            catch (Exception ex)
            {
                Parameters.LogMessage("Exception fillCmb" + ex.Message);
            }

        }

        /// <summary>
        ///     Fill the combobox with the bookyear liste
        /// </summary>
        private void FillCmbBookyear()
        {
            var listBookyear = new List<string>();
            Parameters.LogMessage("Loging lors du remplissage des bookyear");
            // Logs in again and reopens the currently stored society before reading its book
            // years, so Society must be set first.
            var result = Parameters.Wb.Login(Parameters.Username, Parameters.Password);

            try
            {
                if (result == 0)
                {
                    listBookyear = new List<string>();
                    Parameters.LogMessage("Ouverture dossier lors du remplissage des bookyear avec la societer: " + Parameters.Society); 
                    result = Parameters.Wb.OpenDossier(Parameters.Society);
                    if (result == 0)
                    {
                        // Book years are read by one-based index and listed by short name.
                        for (short i = 1; i <= Parameters.Wb.Param.BookYears.Count; ++i)
                        {
                            listBookyear.Add(Parameters.Wb.Param.BookYears.Item(i).ShortName);
                        }

                        Parameters.ListBookyear = listBookyear;
                        // The newest entry, the last one read, is selected: with 3 book years the
                        // index is 2; on an empty list Last() throws InvalidOperationException,
                        // which the catch below logs.
                        CmbBookyear.SelectedIndex = listBookyear.Count() - 1;
                        Parameters.Bookyear = listBookyear.Last();
                    }
                    else
                    {
                        // A failed folder open shows the raw last error message rather than
                        // localized text.
                        CenterMessageBox.ShowMessage(Parameters.Wb.LastErrorMessage);
                        Parameters.LogMessage("Erreur lors de la generation des folder dans cmbBookyear. Code retour:" + result.ToString() + ", " + Parameters.Wb.LastErrorMessage);
                    }
                }
                else
                {
                    CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("errListBookyear", Parameters.CultureInfoUsed));
                    Parameters.LogMessage("Erreur lors de la generation de la list bookyear. Code retour:" + result.ToString() + ", " + Parameters.Wb.LastErrorMessage);
                }

            }
            catch (Exception ex)
            {
                Parameters.LogMessage("Exception fillCmbBookyear" + ex.Message);
            }
        }

        /// <summary>
        ///     SelectionChanged from cmb Folder
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmbSoc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected index is looked up in ListSoc, so that list must hold the combo's items
            // in the same order.
            if (CmbSoc.SelectedIndex != -1)
            {
                Parameters.Society = Parameters.ListSoc[CmbSoc.SelectedIndex];
            }
            else
            {
                // With no selection, society and book year are cleared, the book-year list is
                // emptied, and both combos are pointed back at index 0.
                Parameters.Society = "";
                Parameters.Bookyear = "";
                Parameters.ListBookyear = new List<string>();
                CmbBookyear.SelectedIndex = 0;
                CmbSoc.SelectedIndex = 0;
            }
        }

        /// <summary>
        ///     Get the translation from Key into cultureName language
        /// </summary>
        /// <param name="key">Key get from the resourcename</param>
        /// <returns>
        ///     Return the translation
        /// </returns>
        public string GetText(string key)
        {
            // Implements the translation interface by looking up the key in the culture currently
            // stored in Parameters.
            return ResourceHelpers.GetLanguageText(key, Parameters.CultureInfoUsed);
        }

        /// <summary>
        ///     Call the translation for the ConnectionGrid UserConrol
        /// </summary>
        public void UpdateLanguage()
        {
            // Applies translations for the current culture to the elements under ConnectionGrid.
            ResourceHelpers.SetLanguageText(ConnectionGrid, Parameters.CultureInfoUsed);
        }

        private void UserName_LostFocus(object sender, RoutedEventArgs e)
        {
            Parameters.LogMessage("Username lost focus");
            // Credentials are copied into the shared object only here, in Password_LostFocus and
            // when the folder dropdown opens; Login and the list refills read these copies, not
            // the fields.
            Parameters.Username = UserName.Text;
        }

        private void Password_LostFocus(object sender, RoutedEventArgs e)
        {
            Parameters.LogMessage("password lost focus");
            // The password is read from the password box as a plain string.
            Parameters.Password = Password.Password;
        }

        private void CmbSoc_DropDownOpened(object sender, EventArgs e)
        {
            // The refresh runs only if a username was already stored; the current field texts are
            // then copied so the login uses what is typed now.
            if (!string.IsNullOrEmpty(Parameters.Username))
            {
                Parameters.Username = UserName.Text;
                Parameters.Password = Password.Password;
                FillCmbSoc();
            }
        }

        private void CmbBookyear_DropDownOpened(object sender, EventArgs e)
        {
            // Needs both a stored username and society; unlike the folder dropdown, it does not
            // recopy the credentials first.
            if (!string.IsNullOrEmpty(Parameters.Username) && !string.IsNullOrEmpty(Parameters.Society))
            {
                FillCmbBookyear();
            }
        }

        private void CmbBookyear_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An index of -1 leaves the previously stored book year unchanged.
            if (CmbBookyear.SelectedIndex != -1)
            {
                Parameters.Bookyear = Parameters.ListBookyear[CmbBookyear.SelectedIndex];
            }
        }

        #endregion

    }
}
