/*
 * Drives a COM accounting-link object (Wb) from a WPF window through a fixed order: the
 * constructor initialises it, Login opens a user session, a dossier and a book year, Assign
 * configures and test-runs an import, Import executes it, and Logout closes the dossier. Each step
 * appends an Operation to Lst_Operation and marks it "green" only on success; SaveHisto later
 * prints that colour as OK or FAILED. Test results fill lst_Warnings and lst_Fatals, which the tab
 * handler rebinds to their ListBoxes. RefreshTool switches which buttons are usable for each
 * state. Settings persist in def_linking.wbl, per-code resolutions in the binary CONFLICTS.RES,
 * and run logs in History files.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WbLinkInterfaceNet8.Helpers;
using WbLinkInterfaceNet8.Model;
using WbLinkInterfaceNet8.View.Popup;

namespace WbLinkInterfaceNet8
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Backing field for Wb, the COM object that every step talks to; it is created once in the
        /// constructor and reused for the whole session.
        /// </summary>
        private FensaRia.ObdalinObject _wb;
        /// <summary>
        /// Culture name passed to CollSentence and SetLanguage; it starts as "en-US" and can be
        /// replaced by the LANGUAGE line in LoadDefault or by the language combo, which also maps
        /// it to a one-letter Wb.Options.Lang.
        /// </summary>
        private string LanguageInUse;
        /// <summary>
        /// Zero-based period index read from the DEFAULTPERIOD line; Login applies it only after it
        /// has filled cmb_period, because the periods are unknown until a book year is open.
        /// </summary>
        public int DefaultPeriodIdx { get; set; }
        public FensaRia.ObdalinObject Wb
        {
            get { return _wb; }
            set { _wb = value; }
        }
        public string? Cb_gen { get; set; }
        public string? Cb_text { get; set; }
        /// <summary>
        /// Field-link parameter handed to SigParamFieldLink when the format index is 4; it is saved
        /// with each '=' turned into '~' so the key=value settings file still splits on the first
        /// '='.
        /// </summary>
        public string? Cb_corr { get; set; }
        /// <summary>
        /// Passed to SigFieldToExclude in Assign before the file format is set; a non-empty value
        /// also colours CommandExclude magenta in the constructor.
        /// </summary>
        public string? Cb_fieldToExclude { get; set; }
        /// <summary>
        /// Step log for the session: each step appends an entry first and sets it to "green" once
        /// the step succeeds, so an entry left uncoloured records where a sequence stopped.
        /// </summary>
        public List<Operation> Lst_Operation { get; set; }
        /// <summary>
        /// Filled by ShowFatalError and by Assign when ChkParam_3 is checked; a failed
        /// Wb.Import.test() also adds Wb.LastErrorMessage here.
        /// </summary>
        public List<FatalError> lst_Fatals { get; set; }
        public List<Warning> lst_Warnings { get; set; }
        /// <summary>
        /// Becomes true only when Login runs through every step; Logout sets it back to false.
        /// </summary>
        public bool Isloaded { get; set; }
        // Set while the tree fills ComboboxSoluce, so its own selections are not taken as the user's choice.
        private bool loadingSoluce;
        #region Constructor
        public MainWindow()
        {
            // Type.GetTypeFromCLSID resolves the registered COM class; if the class is not
            // registered, the failure surfaces as a COMException from Activator.CreateInstance and
            // construction stops.
            Wb = (FensaRia.ObdalinObject)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("B67F206D-2887-4898-89D8-8AD5691B6DF0")));
            Lst_Operation = new List<Operation>();
            lst_Fatals = new List<FatalError>();
            lst_Warnings = new List<Warning>();
            OperationsListBox = new ListBox();
            // A plain List<T> raises no collection-change notifications, so every ListBox fed from
            // these lists is refreshed by setting ItemsSource to null and back, as ShowFatalError
            // and TabControl_SelectionChanged do.
            OperationsListBox.ItemsSource = Lst_Operation;
            FatalErrorListBox = new ListBox();
            FatalErrorListBox.ItemsSource = lst_Fatals;
            WarningListBox = new ListBox();
            WarningListBox.ItemsSource = lst_Warnings;
            LanguageInUse = "en-US";
            // Every named control used below, such as UserName, cmb_Format and CommandHigher,
            // becomes usable only after InitializeComponent, so nothing reads or writes controls
            // before this call.
            InitializeComponent();
            UserName.Text = "SYSTEM";

            // Runs only while no saved resolution file exists; LoadSaveResolution's counterpart
            // LoadTestResolution later creates an empty CONFLICTS.RES through
            // FileMode.OpenOrCreate, so after a first login this branch is skipped. LoadResData
            // throws FileNotFoundException if the embedded resource is absent, which aborts
            // construction.
            if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\CONFLICTS.RES"))
            {
                Dictionary<string,string> dico=LoadResData("bin104_ansi.txt");
            }

            // LoadDefault must run before the format check below, since it may set
            // cmb_Format.SelectedIndex from the FILEFORMAT line and also sets LanguageInUse used
            // by the rest of the constructor.
            LoadDefault();
            // Index 4 is the format Assign maps to "CPTLNK" with the wbCubic link, and
            // CommandHigher is only offered for that format.
            if (cmb_Format.SelectedIndex == 4)
            {
                CommandHigher.Visibility = Visibility.Visible;
            }
            else
            {
                CommandHigher.Visibility = Visibility.Collapsed;
            }
            // cmb_format_change stores the selected index in Tag, so this re-applies the last
            // stored index; the Tag only ever holds an int, so int.Parse receives digits.
            if (cmb_Format.Tag != null && cmb_Format.Tag.ToString() != "")
            {
                cmb_Format.SelectedIndex = int.Parse(cmb_Format.Tag.ToString());
            }
            // State 0 is the logged-out layout: login, credential fields and Save enabled, Test,
            // Import and Logoff disabled, and the period list emptied.
            RefreshTool(0);
            // The init step is logged before Wb.Init so that an early return below leaves this
            // entry uncoloured, which SaveHisto reports as FAILED.
            Lst_Operation.Add(new Operation(CollSentence("op_init", LanguageInUse)));
            int resultat = Wb.Init();
            // Init results: 0 continues normally, 1 and 2 show the last COM error and return at
            // once, 3 warns about demo mode and continues, 4 offers a local initialisation; any
            // other value falls through with no message.
            switch (resultat)
            {
                case 0:
                    Txt_info_2.Text = "USERS";
                    break;
                case 1:
                case 2:
                   CenterMessageBox.ShowMessage(CollSentence("msg_init", LanguageInUse) + "\n" + Wb.LastErrorMessage, "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                    // Returning here skips SetLanguage, the CommandEquals and CommandExclude
                    // colouring and the green mark on the init entry, so the window stays in its
                    // logged-out state with default button colours.
                    return;
                case 3:
                    CenterMessageBox.ShowMessage(CollSentence("Init_DEMO", LanguageInUse), "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                    break;
                case 4:
                    // Answering No skips InitLocal entirely and continues with Txt_info_2
                    // unchanged; answering Yes and getting a non-zero result returns like the 1
                    // and 2 cases.
                    MessageBoxResult r = CenterMessageBox.ShowMessage(CollSentence("Init_Local", LanguageInUse), "Question", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                    if (r == MessageBoxResult.Yes)
                    {
                        int resultat2= Wb.InitLocal();
                        if (resultat2 != 0)
                        {
                           CenterMessageBox.ShowMessage(CollSentence("msg_init", LanguageInUse)+"\n"+Wb.LastErrorMessage, "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                        Txt_info_2.Text = "LOCAL USERS";
                    }
                    break;
            }
            SetLanguage(LanguageInUse);
            // Magenta marks that a field-link setting is stored and will be used; gray means the
            // value is null or empty.
            if (!string.IsNullOrEmpty(Cb_corr))
            {
                CommandEquals.Background = new SolidColorBrush(Colors.Magenta);
            }
            else
            {
                CommandEquals.Background = new SolidColorBrush(Colors.Gray);
            }
            if(!string.IsNullOrEmpty(Cb_fieldToExclude))
            {
                CommandExclude.Background = new SolidColorBrush(Colors.Magenta);
            }
            else
            {
                CommandExclude.Background = new SolidColorBrush(Colors.Gray);
            }
            // The init entry added before Wb.Init is still the last one here, because no other
            // entry is appended on the paths that reach this line.
            Lst_Operation.Last().OperationColor = "green";
        }

        #endregion

        #region Events

        /// <summary>
        /// Picks the working directory that Assign passes to Wb.Import.Directory and that Logout
        /// may empty; cancelling leaves DirFileName unchanged.
        /// </summary>
        private void OpenDialogworkingDir(object sender, RoutedEventArgs e)
        {
            OpenFolderDialog dialog = new OpenFolderDialog();
            bool? result = dialog.ShowDialog();
            if (result ?? false)
            {
                DirFileName.Text = dialog.FolderName;
            }
        }
        private void OpenDialogFolder(object sender, RoutedEventArgs e)
        {
            List<string> lst = new List<string>();
            // Logs in with whatever is typed so the company list can be read; a zero result means
            // success. The Companies collection is indexed from 1 to Count, hence the one-based
            // loop.
            if (((FensaRia._ObdalinObject)Wb).Login(UserName.Text, Password.Password.ToString(), null) == 0)
            {
                lst = new List<string>();
                for (short i = 1; i <= Wb.Companies.Count; i++)
                {
                    string socName = Wb.Companies.Item(i).Name;
                    string socPath = Wb.Companies.Item(i).Path;
                    lst.Add(socName);
                    // A company that also exists locally appears twice: for a company named X the
                    // list gets "X" and then "Xlocaly", and whichever string is chosen is written
                    // to Society unchanged.
                    if (Wb.Companies.IsLocalDossierExist(socPath, socName.Trim()))
                    {
                        lst.Add(socName + "localy");
                    }
                }
                PopupFolder dialog = new PopupFolder(lst);
                // ShowDialog returns a nullable bool; a null or false result leaves Society
                // untouched.
                if (dialog.ShowDialog() ?? false)
                {
                    string result = dialog.SelectedFolder;
                    Society.Text = result;
                }
            }
            else
            {
                // The literal key text is shown as the message, since no lookup is done here.
                CenterMessageBox.ShowMessage("dossier_liste_err", null, MessageBoxButton.OK, MessageBoxImage.None);
            }
        }
        private void OpenDialogBookyear(object sender, RoutedEventArgs e)
        {
            List<string> Lst = new List<string>();
            // Listing book years needs an open dossier, so this logs in and opens the dossier
            // named in Society before reading Wb.Param.BookYears.
            if (((FensaRia._ObdalinObject)Wb).Login(UserName.Text, Password.Password.ToString(), null) == 0)
            {
                Lst = new List<string>();
                // When the dossier fails to open, a message is shown and the popup still opens,
                // with an empty list.
                if (Wb.OpenDossier(Society.Text) == 0)
                {
                    // BookYears is indexed from 1 to Count; only each year's ShortName is offered,
                    // and the chosen one goes into Bookyear for OpenBookYear in Login.
                    for (short i = 1; i <= Wb.Param.BookYears.Count; ++i)
                    {
                        Lst.Add(Wb.Param.BookYears.Item(i).ShortName);
                    }
                }
                else
                {
                    CenterMessageBox.ShowMessage("folder error", null, MessageBoxButton.OK, MessageBoxImage.None);
                }
                PopupBookyear dialog = new PopupBookyear(Lst);
                if (dialog.ShowDialog() ?? false)
                {
                    string result = dialog.SelectedBookyear;
                    Bookyear.Text = result;
                }
            }
            else
            {
                CenterMessageBox.ShowMessage("bookyear_liste_err", null, MessageBoxButton.OK, MessageBoxImage.None);
            }
        }

        private void ShowWarningError(object sender, RoutedEventArgs e)
        {
            // Rebuilds the warning list from the last test run; items are read one-based, each
            // wrapped in its own try so an item whose lookup throws is left out and the loop goes
            // on, while the status bar shows the running item number.
            lst_Warnings.Clear();
            var count = DLLVersionGreaterThan("6.00.460") ?Wb.Import.Warnings.Count() : Wb.Import.Warnings.Count();
            for (long i =1; i <= count;i++)
            {
                try
                {
                    string err;
                    string s;
                    if (DLLVersionGreaterThan("6.00.460"))
                    {
                        
                        err = Wb.Import.Warnings.Item((short)i).code;
                        // Each line joins the code, its description from ErrorCodes and the item's
                        // parameter, for example "ACC_MISS <description> (<param>)".
                        s = $"{err} {Wb.Import.ErrorCodes.Item(err).Description} ({Wb.Import.Warnings.Item((short)i).Param})";
                    }
                    else
                    {
                        err = Wb.Import.Warnings.Item((short)i).code;
                        s = $"{err} {Wb.Import.ErrorCodes.Item(err).Description} ({Wb.Import.Warnings.Item((short)i).Param})";
                    }
                    lst_Warnings.Add(new Warning() { WarningName = s });

                    if (DLLVersionGreaterThan("6.00.460"))
                    {
                        lst_Warnings.Last().WarningColor = !string.IsNullOrEmpty(Wb.Import.Warnings.Item((short)i).GetResolution.ToString()) ? "green" : "red";
                    }
                    else
                    {
                        lst_Warnings.Last().WarningColor = !string.IsNullOrEmpty(Wb.Import.Warnings.Item((short)i).GetResolution.ToString()) ? "green" : "red";
                    }
                  
                    StatusBar1.Text = i.ToString();
                }
                catch
                {
                }
            }
        }
        private void ShowFatalError(object sender, RoutedEventArgs e)
        {
            // Rebuilds the fatal-error list the same way as the warning list, one-based, skipping
            // any item whose lookup throws.
            lst_Fatals.Clear();
            var count = DLLVersionGreaterThan("6.00.460") ? Wb.Import.FatalErrors.Count() : Wb.Import.FatalErrors.Count();
            for (long i = 1; i <= count; i++)
            {
                try
                {
                    string err;
                    string s;
                    if (DLLVersionGreaterThan("6.00.460"))
                    {
                        err = Wb.Import.FatalErrors.Item((short)i).code;
                        s = $"{err} {Wb.Import.ErrorCodes.Item(err).Description} ({Wb.Import.FatalErrors.Item((short)i).Param})";
                    }
                    else
                    {
                        err = Wb.Import.FatalErrors.Item((short)i).code;
                        s = $"{err} {Wb.Import.ErrorCodes.Item(err).Description} ({Wb.Import.FatalErrors.Item((short)i).Param})";
                    }
                    lst_Fatals.Add(new FatalError() { FatalErrorMessage = s });
                    StatusBar1.Text = i.ToString();
                }
                catch
                {
                }
            }
            // Rebinding is needed because lst_Fatals is a plain List<T>; without it the ListBox
            // keeps showing the items it had before the refill.
            FatalErrorListBox.ItemsSource = null;
            FatalErrorListBox.ItemsSource = lst_Fatals;
        }

        /// <summary>
        /// Opens a full session in order: user login, dossier, book year, period list, default
        /// resolutions, saved resolutions, tree and fields, then the default period. Each failure
        /// shows a message, restores the cursor and returns, leaving the current step's entry
        /// uncoloured.
        /// </summary>
        private void Login(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;
            StatusBar1.Text = CollSentence("LoginStatus", LanguageInUse);
            // Password may be empty and Bookyear is not checked here; an empty book year is left
            // for OpenBookYear to reject.
            if (UserName.Text == "" || Society.Text == "")
            {
                CenterMessageBox.ShowMessage("Please enter username and society", null, MessageBoxButton.OK, MessageBoxImage.None);
                 Cursor = Cursors.Arrow;
                return;
            }
            // One log entry covers both the login and the dossier opening; it is set to green
            // after each succeeds, so a dossier failure still shows the entry as green from the
            // login.
            Lst_Operation.Add(new Operation(CollSentence("op_login", LanguageInUse) + " (" + UserName.Text + ")"));

            int r = ((FensaRia._ObdalinObject)Wb).Login(UserName.Text, Password.Password.ToString(), null);
            if (r != 0)
            {
                CenterMessageBox.ShowMessage("Login failed", null, MessageBoxButton.OK, MessageBoxImage.None);
                Cursor = Cursors.Arrow;
                return;
            }
            Lst_Operation.Last().OperationColor = "green";
            int o = Wb.OpenDossier(Society.Text);
            if (o != 0)
            {
                CenterMessageBox.ShowMessage("Open dossier failed", null, MessageBoxButton.OK, MessageBoxImage.None);
                Cursor = Cursors.Arrow;
                return;
            }
            Lst_Operation.Last().OperationColor = "green";
            Lst_Operation.Add(new Operation(CollSentence("op_bky", LanguageInUse) + " (" + Bookyear.Text + ")"));
            // The book-year name typed or picked in OpenDialogBookyear is opened; a non-zero
            // result stops the sequence.
            int s = Wb.OpenBookYear(Bookyear.Text);
            if (s != 0)
            {
                CenterMessageBox.ShowMessage("Open bookyear failed", null, MessageBoxButton.OK, MessageBoxImage.None);
                Cursor = Cursors.Arrow;
                return;
            }
            Lst_Operation.Last().OperationColor = "green";
            Lst_Operation.Add(new Operation(CollSentence("op_per", LanguageInUse)));
            // Periods.Count-2 is the last index read, so Count-1 entries are listed from index 0;
            // with 14 periods idx is 12 and indices 0 to 12 give 13 entries.
            int idx = Wb.Param.BookYears.Item(Wb.Param.CurrentBookYearNumber).Periods.Count-2;
            for (int j = 0; j <= idx; j++)
            {
                // Items are appended, not replaced; cmb_period is emptied only by RefreshTool(0),
                // which the constructor and Logout call.
                cmb_period.Items.Add(Wb.Param.BookYears.Item(Wb.Param.CurrentBookYearNumber).Periods.Item((short)j).Name);
            }
            // A stored index above the number of listed periods falls back to the first period,
            // for example DefaultPeriodIdx 20 with 13 entries selects index 0.
            if (DefaultPeriodIdx> cmb_period.Items.Count)
            {
                cmb_period.SelectedIndex = 0;
            }
            else
            {
                if(DefaultPeriodIdx> cmb_period.Items.Count)
                {
                    cmb_period.SelectedIndex = 0;
                }
                else
                {
                    cmb_period.SelectedIndex = DefaultPeriodIdx;
                }
                
            }
            Lst_Operation.Last().OperationColor = "green";
            // Shows the dossier's name through the Param indexer and its path, both later written
            // into the History file by SaveHisto.
            Filename.Text = Wb.Param["Socname"];
            Pathname.Text = Wb.Param.PathName;
            Txt_info_1.Text = Wb.Analytical.IsInstalled ? CollSentence("soc_ana", LanguageInUse) : "";
            Txt_info_2.Text = Wb.Param.IsNetwork();
            // These defaults are applied before LoadTestResolution, so any code stored in
            // CONFLICTS.RES overrides them; codes not stored there, such as DBK_TYP, NOT_FILL,
            // ZON_GLA, ANA_BAL and DOC_SIM, keep these values at every login.
            Wb.Import.ErrorCodes.Item("ACC_MISS").SetResolution = FensaRia.TypeSolution.wbBlankRecord;
            Wb.Import.ErrorCodes.Item("DBK_TYP").SetResolution = FensaRia.TypeSolution.wbBlankRecord;
            Wb.Import.ErrorCodes.Item("NOT_FILL").SetResolution = FensaRia.TypeSolution.wbBlankRecord;
            Wb.Import.ErrorCodes.Item("ACN_MIS").SetResolution = FensaRia.TypeSolution.wbBlankRecord;
            Wb.Import.ErrorCodes.Item("MEM_DIFF").SetResolution = FensaRia.TypeSolution.wbReplace;
            Wb.Import.ErrorCodes.Item("ACC_MOD").SetResolution = FensaRia.TypeSolution.wbReplace;
            Wb.Import.ErrorCodes.Item("ANF_MOD").SetResolution = FensaRia.TypeSolution.wbReplace;
            Wb.Import.ErrorCodes.Item("DOC_NUM").SetResolution = FensaRia.TypeSolution.wbEraseAll;
            Wb.Import.ErrorCodes.Item("DOC_ANA").SetResolution = FensaRia.TypeSolution.wbEraseAll;
            Wb.Import.ErrorCodes.Item("SEQ_RUPT").SetResolution = FensaRia.TypeSolution.wbAccept;
            Wb.Import.ErrorCodes.Item("OUT_DAT").SetResolution = FensaRia.TypeSolution.wbAccept;
            Wb.Import.ErrorCodes.Item("PER_CLO").SetResolution = FensaRia.TypeSolution.wbAccept;
            Wb.Import.ErrorCodes.Item("ZON_GLA").SetResolution = FensaRia.TypeSolution.wbAccept;
            Wb.Import.ErrorCodes.Item("ANA_BAL").SetResolution = FensaRia.TypeSolution.wbAccept;
            Wb.Import.ErrorCodes.Item("TAB_MOD").SetResolution = FensaRia.TypeSolution.wbReplace;
            Wb.Import.ErrorCodes.Item("CUR_ERR").SetResolution = FensaRia.TypeSolution.wbReplace;
            Wb.Import.ErrorCodes.Item("DOC_SIM").SetResolution = FensaRia.TypeSolution.wbReplace;
            Wb.Import.ErrorCodes.Item("SAM_FIL").SetResolution = FensaRia.TypeSolution.wbInformation;
            Wb.Import.ErrorCodes.Item("FILE_REV").SetResolution = FensaRia.TypeSolution.wbInformation;
            Wb.Import.ErrorCodes.Item("OUT_BKY").SetResolution = FensaRia.TypeSolution.wbAccept;
            Wb.Import.ErrorCodes.Item("VAT_LOCK").SetResolution = FensaRia.TypeSolution.wbAccept;
            // Order matters: saved resolutions are read after the defaults, and the tree is built
            // before the user can select a code, since the tree leaves' headers are the error
            // codes looked up in ErrorCodes.
            LoadTestResolution();
            LoadTreeView();
            LoadFields();

            if (!Wb.FolderSQL)
            {
                if ((File.GetAttributes(Wb.Param.PathName + "\\" + Wb.Param.ShortName + "_ACT.DBF") & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                }
                
            }
            // SetDefaultPeriod takes a one-based period number as text, so the first listed period
            // (index 0) is sent as "1" and index 4 as "5".
            if (!Wb.Import.SetDefaultPeriod((cmb_period.SelectedIndex + 1).ToString()))
            {
                CenterMessageBox.ShowMessage(CollSentence("msg_setdef", LanguageInUse), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Cursor = Cursors.Arrow;
                return;
            }
            // Only a complete run reaches here; Isloaded and RefreshTool(1) then enable Test,
            // Import and Logoff and disable the login inputs, while any early return leaves the
            // login controls enabled for another try.
            Isloaded = true;
            Cursor = Cursors.Arrow;
            StatusBar1.Text = "";
            RefreshTool(1);
        }
        private void Logout(object sender, RoutedEventArgs e)
        {
            StatusBar1.Text = "Logout";
            Lst_Operation.Add(new Operation(CollSentence("op_clo", LanguageInUse)));
            // Closes the dossier opened by Login; the entry is marked green right after the call.
            Wb.CloseDossier();
            Lst_Operation.Last().OperationColor = "green";
            // SaveHisto runs before RefreshTool(0) because it writes cmb_period.Text, and
            // RefreshTool(0) clears the period items.
            if (ChkParam_1.IsChecked ?? false)
            {
                SaveHisto();
            }
            RefreshTool(0);
            StatusBar1.Text = "";
            Isloaded = false;
            // With ChkParam_2 (saved as DEL_QT) checked and a directory set, every file directly
            // inside the working directory is deleted; subfolders and their files are left in
            // place.
            if (!string.IsNullOrWhiteSpace(DirFileName.Text)&&(ChkParam_2.IsChecked??false))
            {
                string[] filePaths = Directory.GetFiles(DirFileName.Text);
                foreach (string filePath in filePaths)
                {
                    System.IO.File.Delete(filePath);
                }
            }
        }

        /// <summary>
        /// Writes both the settings file and the current per-code resolutions; BtnSave is enabled
        /// both before and after login.
        /// </summary>
        private void SaveParam(object sender, RoutedEventArgs e)
        {
            SaveDefault();
            SaveTestResolution();
        }

        /// <summary>
        /// State 2 disables every button while Assign runs; state 1 is restored afterwards whether
        /// Assign returned true or false.
        /// </summary>
        private void TestClick(object sender, RoutedEventArgs e)
        {
            RefreshTool(2);
            Assign();
            RefreshTool(1);
        }

        /// <summary>
        /// When ChkParam_8 is checked, a backup is asked for in TxtBackup's folder before
        /// importing; both arguments are passed by reference as the Backup signature requires, with
        /// Ignore set to true.
        /// </summary>
        private void ImportData(object sender, RoutedEventArgs e)
        {
            RefreshTool(2);
            if (ChkParam_8.IsChecked ?? false)
            {
                string bkupdir= TxtBackup.Text;
                bool Ignore=true;
                ((FensaRia._Import)Wb.Import).Backup(ref bkupdir, ref Ignore);
            }
               
            Import();
            RefreshTool(1);
        }

        #endregion

        #region Main methods
        /// <summary>
        /// Runs the configured import once; Assign is expected to have set the period, format,
        /// directory and resolutions on Wb.Import beforehand.
        /// </summary>
        private void Import()
        {
            Lst_Operation.Add(new Operation(CollSentence("op_import", LanguageInUse)));
            // The import entry's position is kept so it can be marked green by index later.
            int myopI = Lst_Operation.Count - 1;
            StatusBar1.Text = CollSentence("op_import", LanguageInUse);
            // The casts read the checkbox values directly, so both checkboxes must hold true or
            // false; a null IsChecked would throw InvalidOperationException.
            Wb.SkipRecordLocked = (bool)ChkParam_6.IsChecked;
            Wb.DirectImport = (bool)ChkParam_7.IsChecked;
            // Execute returns 0 on success; any other value shows a message and logs an extra
            // entry carrying Wb.LastErrorMessage.
            int resultat = Wb.Import.Execute();
            if (resultat != 0)
            {
                CenterMessageBox.ShowMessage(CollSentence("msg_importerr", LanguageInUse), "Critical", MessageBoxButton.OK, MessageBoxImage.Error);
                Lst_Operation.Add(new Operation(CollSentence("msg_importerr", LanguageInUse) + " [" + Wb.LastErrorMessage + "]"));
                Lst_Operation.Last().OperationColor = "green";
            }
            else
            {
                StatusBar1.Text = "";

                Lst_Operation[myopI].OperationColor = "green";
            }
        }
        /// <summary>
        /// Configures Wb.Import from the window and runs its test: optional VatAlt copy, default
        /// period, field exclusion, file format and link format, directory clean-up for format 4,
        /// directory, field link, then test() and the warning and fatal counts. Returns false at
        /// the first failing step, with a message shown and the cursor restored.
        /// </summary>
        private Boolean Assign()
        {
            float longest_txt = 0;
            long ee = 0;
            string s = "";
            string format = "";
            // Registry keys are tried in this order, so the newest listed version that has a path
            // wins.
            string[] VatAltVersions = new string[]
            {
                "6.00",
                "5.50",
                "5.01",
                "5.00",
                "4.21",
                "4.20",
                "4.02",
                "4.01",
                "4.00",
                "3.51",
                "3.50",
                "3.00",
                "2.50",
                "2.20",
                "2.00",
                "1.60",
                "1.50",
                "1.40",
                "1.30",
                "1.21"
            };
            Cursor = Cursors.Wait;
            int i;
            // myop keeps the period entry's position because the VatAlt entry may be appended in
            // between, and the period entry is marked green only after SetDefaultPeriod succeeds.
            Lst_Operation.Add(new Operation(CollSentence("op_def", LanguageInUse) + " (" + cmb_period.Text + ")"));
            int myop = Lst_Operation.Count - 1;
            StatusBar1.Text = CollSentence("op_def", LanguageInUse) + " (" + cmb_period.Text + ")";
            if (ChkParam_5.IsChecked ?? false)
            {
                Lst_Operation.Add(new Operation(CollSentence("copying_vatalt", LanguageInUse)));
                StatusBar1.Text = CollSentence("copying_vatalt", LanguageInUse);
                // Versions are tried newest first, and the first one with a ObdaLinPath value
                // wins. If none has a value, s stays empty.
                for (i = 0; i < VatAltVersions.Length; i++)
                {
                    s = GetRegValue(HKEY_LOCAL_MACHINE, @"SOFTWARE\OBDALIN\Obdalin\" + VatAltVersions[i], "ObdaLinPath");
                    if (!string.IsNullOrEmpty(s))
                    {
                        break;
                    }
                }
                // The file is looked for first in the registered folder itself and then in its
                // import subfolder; for a folder F the result is F\VatAlt.dbf or
                // F\import\VatAlt.dbf, and otherwise s keeps the bare folder path.
                if (System.IO.File.Exists(s + @"\VatAlt.dbf"))
                {
                    s = s + @"\VatAlt.dbf";
                }
                else if (System.IO.File.Exists(s + @"\import\VatAlt.dbf"))
                {
                    s = s + @"\import\VatAlt.dbf";
                }
                if (!string.IsNullOrEmpty(s))
                {
                    // Copies only when a VatAlt.dbf path was actually found, replacing the copy
                    // an earlier test left in the working directory.
                    if (s.ToUpper().Contains("VATALT.DBF"))
                    {
                        System.IO.File.Copy(s, DirFileName.Text + @"\vatalt.dbf", true);
                    }

                }
                Lst_Operation.Last().OperationColor = "green";
            }

            // With no period selected the first one is used, so SetDefaultPeriod receives "1".
            if (cmb_period.SelectedIndex < 0)
            {
                cmb_period.SelectedIndex = 0;
            }

            if (!Wb.Import.SetDefaultPeriod((cmb_period.SelectedIndex + 1).ToString()))
            {
                CenterMessageBox.ShowMessage(CollSentence("msg_setdef", LanguageInUse), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Cursor = Cursors.Arrow;
                return false;
            }
            Lst_Operation[myop].OperationColor = "green";
            // Format index to Wb format code: 0 DBF, 1 TXT, 2 CSV, 3 SDF, 4 CPTLNK; indexes above
            // 4 never reach here because cmb_format_change resets them to 0.
            switch (cmb_Format.SelectedIndex)
            {
                case 0:
                    Lst_Operation.Add(new Operation(CollSentence("op_for0", LanguageInUse) + " (" + cmb_Format.Text + ")"));
                    format = "DBF";
                    break;
                case 1:
                    Lst_Operation.Add(new Operation(CollSentence("op_for0", LanguageInUse) + " (" + cmb_Format.Text + ")"));
                    format = "TXT";
                    break;
                case 2:
                    Lst_Operation.Add(new Operation(CollSentence("op_for0", LanguageInUse) + " (" + cmb_Format.Text + ")"));
                    format = "CSV";
                    break;
                case 3:
                    Lst_Operation.Add(new Operation(CollSentence("op_for0", LanguageInUse) + " (" + cmb_Format.Text + ")"));
                    format = "SDF";
                    break;
                case 4:
                    Lst_Operation.Add(new Operation(CollSentence("op_for1", LanguageInUse) + " (" + cmb_Format.Text + ")"));
                    format = "CPTLNK";
                    break;
            }
            StatusBar1.Text = CollSentence("op_for0", LanguageInUse) + " (" + cmb_Format.Text + ")";
            // The field exclusion is sent before the file format and only when a value is stored;
            // a rejection ends the test with false.
            if (!string.IsNullOrEmpty(Cb_fieldToExclude))
            {
                if (!Wb.Import.SigFieldToExclude(Cb_fieldToExclude))
                {
                    CenterMessageBox.ShowMessage(CollSentence("Field_Exclude_err", LanguageInUse), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    Cursor = Cursors.Arrow;
                    return false;
                }
            }
            // Indexes 0 to 3 go through FileFormat with the wbObdalin link, while index 4 skips
            // FileFormat and only sets the wbCubic link.
            if (cmb_Format.SelectedIndex < 4)
            {
                if (!Wb.Import.FileFormat(format))
                {
                    CenterMessageBox.ShowMessage(CollSentence("msg_formerror", LanguageInUse), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    Cursor = Cursors.Arrow;
                    return false;
                }
                FensaRia.FormatLink link2 = FensaRia.FormatLink.wbObdalin;
                link2 = FensaRia.FormatLink.wbObdalin;
                Wb.Import.LinkFormat = link2;
            }
            else if (cmb_Format.SelectedIndex == 4)
            {
                FensaRia.FormatLink LinkFormat = FensaRia.FormatLink.wbObdalin;
                LinkFormat = FensaRia.FormatLink.wbCubic;
                Wb.Import.LinkFormat = LinkFormat;
            }
            Lst_Operation.Last().OperationColor = "green";
            Lst_Operation.Add(new Operation(CollSentence("op_dir", LanguageInUse) + " (" + DirFileName.Text + ")"));
            StatusBar1.Text = CollSentence("op_dir", LanguageInUse) + " (" + DirFileName.Text + ")";
            // For format 4 the working directory is emptied of .DBF and .CDX files, with
            // EXPMATCH.DBF renamed to .TMP beforehand and back afterwards so it survives the
            // clean-up.
            if (cmb_Format.SelectedIndex == 4)
            {
                if (File.Exists(DirFileName.Text + @"\" + "EXPMATCH.DBF"))
                {
                    File.Move(DirFileName.Text.ToUpper() + @"\" + "expmatch.dbf", DirFileName.Text.ToUpper() + @"\" + "EXPMATCH.TMP");
                }
                // Any file error ends the clean-up loop early without a message; the rename back
                // below still runs.
                try
                {
                    foreach (var filePath in Directory.GetFiles(DirFileName.Text, "*.DBF"))
                    {
                        File.Delete(filePath);
                    }
                    foreach (var filePath in Directory.GetFiles(DirFileName.Text, "*.CDX"))
                    {
                        File.Delete(filePath);
                    }
                }
                catch (Exception ex) { }
                if (File.Exists(DirFileName.Text.ToUpper() + @"\" + "EXPMATCH.TMP"))
                {
                    File.Move(DirFileName.Text.ToUpper() + @"\" + "EXPMATCH.TMP", DirFileName.Text.ToUpper() + @"\" + "EXPMATCH.DBF");
                }
            }
            // The directory is handed to Wb only after the clean-up, and a rejection ends the test
            // with the directory entry left uncoloured.
            if (!Wb.Import.Directory(DirFileName.Text))
            {
                CenterMessageBox.ShowMessage(CollSentence("msg_direrror", LanguageInUse), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Cursor = Cursors.Arrow;
                return false;
            }
            Lst_Operation.Last().OperationColor = "green";
            // Only format 4 sends the stored field-link parameter; a rejection ends the test with
            // false.
            if (cmb_Format.SelectedIndex == 4)
            {
                Lst_Operation.Add(new Operation(CollSentence("field_lnk", LanguageInUse)));
                StatusBar1.Text = CollSentence("field_lnk", LanguageInUse);
                if (!Wb.Import.SigParamFieldLink(Cb_corr))
                {
                    CenterMessageBox.ShowMessage(CollSentence("field_err", LanguageInUse), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    Cursor = Cursors.Arrow;
                    return false;
                }
                Lst_Operation.Last().OperationColor = "green";
            }
            // The resolution step does no call of its own: resolutions were already set on
            // ErrorCodes by Login, LoadTestResolution and the resolution combo, so the entry is
            // logged and marked green at once.
            Lst_Operation.Add(new Operation(CollSentence("op_resolve", LanguageInUse)));
            StatusBar1.Text = CollSentence("op_resolve", LanguageInUse);
            Lst_Operation.Last().OperationColor = "green";
            Lst_Operation.Add(new Operation(CollSentence("op_test", LanguageInUse)));
            StatusBar1.Text = CollSentence("op_test", LanguageInUse);
            // A failed test adds Wb.LastErrorMessage to the fatal list and leaves the test entry
            // uncoloured.
            if (!Wb.Import.test())
            {
                CenterMessageBox.ShowMessage(CollSentence("msg_testerr", LanguageInUse), "Critical", MessageBoxButton.OK, MessageBoxImage.Error);
                lst_Fatals.Add(new FatalError() { FatalErrorMessage = Wb.LastErrorMessage });
                Cursor = Cursors.Arrow;
                return false;
            }
            Lst_Operation.Last().OperationColor = "green";
            if (DLLVersionGreaterThan("6.00.460"))
            {
                Lst_Operation.Add(new Operation(CollSentence("op_warnings", LanguageInUse) + ": " + Wb.Import.Warnings.Count().ToString()));
                // ee holds the warning count used as the upper bound of the one-based loop below.
                ee = Wb.Import.Warnings.Count();
            }
            else
            {
                Lst_Operation.Add(new Operation(CollSentence("op_warnings", LanguageInUse) + ": " + Wb.Import.Warnings.Count().ToString()));
                ee = Wb.Import.Warnings.Count();
            }
            Lst_Operation.Last().OperationColor = "green";
            // With ChkParam_3 (saved as AFF_ERR) unchecked, only the counts are logged and both
            // lists keep whatever an earlier run put in them.
            if (ChkParam_3.IsChecked ?? false)
            {
                lst_Warnings.Clear();
                StatusBar1.Text = CollSentence("sb_warnings", LanguageInUse);
                // Items are read from 1 to ee; each is in its own try so an item whose lookup
                // throws is skipped and the rest are still listed.
                for (i = 1; i <= ee; i++)
                {
                    try
                    {
                        string err;
                        string s2;
                        if (DLLVersionGreaterThan("6.00.460"))
                        {
                            err = Wb.Import.Warnings.Item((short)i).code;
                            s2 = $"{err} {Wb.Import.ErrorCodes.Item(err).Description} ({Wb.Import.Warnings.Item((short)i).Param})";
                        }
                        else
                        {
                            err = Wb.Import.Warnings.Item((short)i).code;
                            s2 = $"{err} {Wb.Import.ErrorCodes.Item(err).Description} ({Wb.Import.Warnings.Item((short)i).Param})";
                        }
                        if (s2.Length > longest_txt)
                        {
                            longest_txt = s2.Length;
                        }
                        lst_Warnings.Add(new Warning() { WarningName = s2 });
                        if (DLLVersionGreaterThan("6.00.460"))
                        {
                            lst_Warnings.Last().WarningColor = !string.IsNullOrEmpty(Wb.Import.Warnings.Item((short)i).GetResolution.ToString()) ? "green" : "red";
                        }
                        else
                        {
                            lst_Warnings.Last().WarningColor = !string.IsNullOrEmpty(Wb.Import.Warnings.Item((short)i).GetResolution.ToString()) ? "green" : "red";
                        }

                        StatusBar1.Text = i.ToString();
                    }
                    catch
                    {
                    }
                }
            }
            Lst_Operation.Last().OperationColor = "green";
            if (DLLVersionGreaterThan("6.00.460"))
            {
                // ee is reused for the fatal-error count, which is logged before the optional
                // listing.
                ee = Wb.Import.FatalErrors.Count();

            }
            else
            {
                ee = Wb.Import.FatalErrors.Count();
            }
            Lst_Operation.Add(new Operation(CollSentence("op_fatals", LanguageInUse) + ": " + ee.ToString()));
            longest_txt = 0;
            // Same switch as for warnings: the fatal list is rebuilt only when ChkParam_3 is
            // checked.
            if (ChkParam_3.IsChecked ?? false)
            {
                lst_Fatals.Clear();
                StatusBar1.Text = CollSentence("sb_error", LanguageInUse);
                for (i = 1; i <= ee; i++)
                {
                    try
                    {
                        string err;
                        string s2;
                        if (DLLVersionGreaterThan("6.00.460"))
                        {
                            err = Wb.Import.FatalErrors.Item((short)i).code;
                            s2 = $"{err} {Wb.Import.ErrorCodes.Item(err).Description} ({Wb.Import.FatalErrors.Item((short)i).Param})";
                        }
                        else
                        {
                            err = Wb.Import.FatalErrors.Item((short)i).code;
                            s2 = $"{err} {Wb.Import.ErrorCodes.Item(err).Description} ({Wb.Import.FatalErrors.Item((short)i).Param})";
                        }
                        if (s2.Length > longest_txt)
                        {
                            longest_txt = s2.Length;
                        }
                        lst_Fatals.Add(new FatalError() { FatalErrorMessage = s2 });
                        StatusBar1.Text = i.ToString();
                    }
                    catch
                    {
                    }
                }
            }
            StatusBar1.Text = "";
            // Marks the fatal-count entry, the last one appended, and reports success.
            Lst_Operation.Last().OperationColor = "green";
            Cursor = Cursors.Arrow;
            return true;
        }
        #endregion

        #region Save/Load method

        /// <summary>
        /// Writes one KEY=value line per setting, overwriting def_linking.wbl in the application
        /// folder; LoadDefault reads the same keys back, for example FILEFORMAT=4 restores the
        /// format combo to index 4.
        /// </summary>
        private void SaveDefault()
        {
            Cursor = Cursors.Wait;
            this.StatusBar1.Text = CollSentence("op_saveparam", LanguageInUse);
            using (StreamWriter writer = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"/def_linking.wbl"))
            {
                writer.WriteLine("USER=" + UserName.Text);
                // The password is stored as hex of a DPAPI blob bound to the current Windows user;
                // an empty password is stored as an empty value.
                writer.WriteLine("PASSWORD=" + ProtectPassword(Password.Password.ToString()));
                writer.WriteLine("DOSSIER=" + Society.Text);
                writer.WriteLine("BOOKYEAR=" + Bookyear.Text);
                writer.WriteLine("DEFAULTPERIOD=" + cmb_period.SelectedIndex.ToString());
                writer.WriteLine("FILEFORMAT=" + cmb_Format.SelectedIndex.ToString());
                writer.WriteLine("DIRECTORY=" + DirFileName.Text);
                writer.WriteLine("LANGUAGE=" + LanguageInUse);
                // IsChecked.ToString() writes "True" or "False" for a set checkbox, which
                // Boolean.Parse in LoadDefault accepts.
                writer.WriteLine("SAVERES=" + ChkParam_0.IsChecked.ToString());
                writer.WriteLine("HISTO=" + ChkParam_1.IsChecked.ToString());
                writer.WriteLine("CB_GEN=" + Cb_gen);
                writer.WriteLine("CB_TXT=" + Cb_text);
                // '=' is turned into '~' so LoadDefault, which splits on '=', gets the whole
                // value; "a=b" is stored as "CB_CORR=a~b".
                writer.WriteLine("CB_CORR=" + Cb_corr?.Replace('=', '~'));
                writer.WriteLine("DEL_QT=" + ChkParam_2.IsChecked.ToString());
                writer.WriteLine("AFF_ERR=" + ChkParam_3.IsChecked.ToString());
                writer.WriteLine("DEL_LAN=" + ChkParam_4.IsChecked.ToString());
                writer.WriteLine("CB_FIELD=" + Cb_fieldToExclude);
                writer.WriteLine("CP_VATALT=" + ChkParam_5.IsChecked.ToString());
                writer.WriteLine("BP_RECLOCK=" + ChkParam_6.IsChecked.ToString());
                writer.WriteLine("DIR_IMP=" + ChkParam_7.IsChecked.ToString());
            };
            StatusBar1.Text = "";
            Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// Stores the current resolution of 18 fixed codes as consecutive records: the code as a
        /// length-prefixed string, then its resolution value. LoadTestResolution reads the records
        /// back as a string followed by a 32-bit integer, so both sides must keep that shape.
        /// </summary>
        private void SaveTestResolution()
        {
            Cursor = Cursors.Wait;
            StatusBar1.Text = CollSentence("cg_param_res", LanguageInUse);
            TraitementError objError;
            string[] tblcode = new string[] { "ACC_MISS", "ACC_MOD", "TAB_MOD", "MEM_DIFF", "SEQ_RUPT", "DOC_NUM", "SAM_FIL", "OUT_DAT", "ANF_MOD", "ACN_MIS", "DOC_ANA", "CUR_ERR", "PER_CLO", "LANG_ERR", "FILE_REV", "OUT_BKY", "GLAN_INC", "VAT_LOCK" };
            // OpenOrCreate writes from the start of the file, creating it if needed.
            using (FileStream Creation = new FileStream(AppDomain.CurrentDomain.BaseDirectory + "\\CONFLICTS.RES", FileMode.OpenOrCreate))
            {
                using (BinaryWriter writer = new BinaryWriter(Creation))
                {
                    for (int i = 0; i < tblcode.Length; ++i)
                    {
                        objError = new TraitementError
                        {
                            ErrorCode = tblcode[i],
                            ErrorSoluce = Wb.Import.ErrorCodes.Item(tblcode[i]).GetResolution
                        };
                        writer.Write(objError.ErrorCode);
                        writer.Write(objError.ErrorSoluce);
                    }
                }
            };
            StatusBar1.Text = "";
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Applies every stored code/resolution pair to Wb.Import.ErrorCodes until the stream ends;
        /// a new or empty file applies nothing.
        /// </summary>
        private void LoadTestResolution()
        {
            TraitementError objError;
            // OpenOrCreate creates an empty CONFLICTS.RES when none exists, so after this call the
            // constructor's existence check finds the file.
            using (FileStream Lecture = new FileStream(AppDomain.CurrentDomain.BaseDirectory + "\\CONFLICTS.RES", FileMode.OpenOrCreate))
            {
                using (BinaryReader reader = new BinaryReader(Lecture))
                {
                    while (Lecture.Position < Lecture.Length)
                    {
                        objError = new TraitementError();
                        objError.ErrorCode = reader.ReadString();
                        objError.ErrorSoluce = reader.ReadInt32();
                        // The stored integer is cast straight to TypeSolution, the same numbering
                        // ReturnErrorIdx uses.
                        Wb.Import.ErrorCodes.Item(objError.ErrorCode).SetResolution = (FensaRia.TypeSolution)objError.ErrorSoluce;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the resolution tree, cleared first so each call starts fresh. Category nodes have
        /// plain keys; leaf keys are the parent key, '/', and the error code, while the leaf header
        /// is the bare code. ResolutionTree_SelectedItemChanged relies on the '/' to spot leaves,
        /// on "WARNING" or "FATAL" in the key to colour them, and on the header to look the code up
        /// in ErrorCodes.
        /// </summary>
        private void LoadTreeView()
        {
            ResolutionTree.Items.Clear();
            var rootItem = new ResolutionTreeViewCustom
            {
                Header = CollSentence("err_def_root", LanguageInUse),
                Key = "ROOT"
            };
            var Sig = new ResolutionTreeViewCustom
            {
                Header = CollSentence("err_def_sig", LanguageInUse),
                Key = "SIG"
            };
            rootItem.Items.Add(Sig);
            var SigAcf = new ResolutionTreeViewCustom
            {
                Header = CollSentence("err_def_acf", LanguageInUse),
                Key = "SIGACF"
            };
            Sig.Items.Add(SigAcf);
            var SigAcfWar = new ResolutionTreeViewCustom
            {
                Header = CollSentence("err_def_war", LanguageInUse),
                Key = "SIGACFWARNING"
            };
            SigAcf.Items.Add(SigAcfWar);
            // Warning leaves sit under keys containing "WARNING", which makes their resolution
            // editable in the selection handler.
            SigAcfWar.Items.Add(new ResolutionTreeViewCustom { Header = "ACC_MISS", Key = "SIGACFWARNING/ACC_MISS" }); ;
            SigAcfWar.Items.Add(new ResolutionTreeViewCustom { Header = "ACC_MOD", Key = "SIGACFWARNING/ACC_MOD" }); ;
            SigAcfWar.Items.Add(new ResolutionTreeViewCustom { Header = "TAB_MOD", Key = "SIGACFWARNING/TAB_MOD" }); ;
            var SigAcfFatal = new ResolutionTreeViewCustom
            {
                Header = CollSentence("err_def_err", LanguageInUse),
                Key = "SIGACFFATAL"
            };
            SigAcf.Items.Add(SigAcfFatal);
            // Fatal leaves sit under keys containing "FATAL", for which the selection handler
            // disables the resolution combo.
            SigAcfFatal.Items.Add(new ResolutionTreeViewCustom { Header = "ACC_FLD", Key = "SIGACFFATAL/ACC_FLD" });
            SigAcfFatal.Items.Add(new ResolutionTreeViewCustom { Header = "CID_ERR", Key = "SIGACFFATAL/CID_ERR" });
            SigAcfFatal.Items.Add(new ResolutionTreeViewCustom { Header = "LEN_ACCO", Key = "SIGACFFATAL/LEN_ACCO" });
            SigAcfFatal.Items.Add(new ResolutionTreeViewCustom { Header = "NAM_ERR", Key = "SIGACFFATAL/NAM_ERR" });
            var sigCsf = new ResolutionTreeViewCustom
            {
                Header = CollSentence("err_def_csf", LanguageInUse),
                Key = "SIGCSF"
            };
            Sig.Items.Add(sigCsf);
            var sigCsfWar = new ResolutionTreeViewCustom
            {
                Header = CollSentence("err_def_war", LanguageInUse),
                Key = "SIGCSFWARNING"
            };
            sigCsf.Items.Add(sigCsfWar);
            sigCsfWar.Items.Add(new ResolutionTreeViewCustom { Header = "ACC_MOD", Key = "SIGCSFWARNING/ACC_MOD" }); ;
            sigCsfWar.Items.Add(new ResolutionTreeViewCustom { Header = "MEM_DIFF", Key = "SIGCSFWARNING/MEM_DIFF" }); ;
            sigCsfWar.Items.Add(new ResolutionTreeViewCustom { Header = "TAB_MOD", Key = "SIGCSFWARNING/TAB_MOD" }); ;
            var sigCsfFatal = new ResolutionTreeViewCustom
            {
                Header = CollSentence("err_def_err", LanguageInUse),
                Key = "SIGCSFFATAL"
            };
            sigCsf.Items.Add(sigCsfFatal);
            sigCsfFatal.Items.Add(new ResolutionTreeViewCustom { Header = "ACC_FLD", Key = "SIGCSFFATAL/ACC_FLD" });
            sigCsfFatal.Items.Add(new ResolutionTreeViewCustom { Header = "BKC_ERR", Key = "SIGCSFFATAL/BKC_ERR" });
            sigCsfFatal.Items.Add(new ResolutionTreeViewCustom { Header = "NAM_ERR", Key = "SIGCSFFATAL/NAM_ERR" });
            sigCsfFatal.Items.Add(new ResolutionTreeViewCustom { Header = "TYP_ERR", Key = "SIGCSFFATAL/TYP_ERR" });
            sigCsfFatal.Items.Add(new ResolutionTreeViewCustom { Header = "VAT_ERR", Key = "SIGCSFFATAL/VAT_ERR" });

            var Transaction = new ResolutionTreeViewCustom {
                Header = CollSentence("err_def_act", LanguageInUse),
                Key = "TRANS"
            };
            rootItem.Items.Add(Transaction);
            var TransactionWar = new ResolutionTreeViewCustom { 
                Header = CollSentence("err_def_war", LanguageInUse),
                Key = "TRANSWARNING" 
            };
            Transaction.Items.Add(TransactionWar);

            TransactionWar.Items.Add(new ResolutionTreeViewCustom { Header = "ACC_MISS", Key = "TRANSWARNING/ACC_MISS" });
            TransactionWar.Items.Add(new ResolutionTreeViewCustom { Header = "DOC_NUM", Key = "TRANSWARNING/DOC_NUM" });
            TransactionWar.Items.Add(new ResolutionTreeViewCustom { Header = "OUT_DAT", Key = "TRANSWARNING/OUT_DAT" });
            TransactionWar.Items.Add(new ResolutionTreeViewCustom { Header = "OUT_BKY", Key = "TRANSWARNING/OUT_BKY" });
            TransactionWar.Items.Add(new ResolutionTreeViewCustom { Header = "SAM_FIL", Key = "TRANSWARNING/SAM_FIL" });
            TransactionWar.Items.Add(new ResolutionTreeViewCustom { Header = "SEQ_RUPT", Key = "TRANSWARNING/SEQ_RUPT" });
            TransactionWar.Items.Add(new ResolutionTreeViewCustom { Header = "VAT_LOCK", Key = "TRANSWARNING/VAT_LOCK" });
            var TransactionFatal = new ResolutionTreeViewCustom 
            {
                Header = CollSentence("err_def_err", LanguageInUse),
                Key = "TRANSFATAL"
            };
            Transaction.Items.Add(TransactionFatal);

            TransactionFatal.Items.Add(new ResolutionTreeViewCustom { Header = "CAR_INT", Key = "TRANSFATAL/CAR_INT" });
            TransactionFatal.Items.Add(new ResolutionTreeViewCustom { Header = "CAR_SPA", Key = "TRANSFATAL/CAR_SPA" });
            TransactionFatal.Items.Add(new ResolutionTreeViewCustom { Header = "CID_ERR", Key = "TRANSFATAL/CID_ERR" });
            TransactionFatal.Items.Add(new ResolutionTreeViewCustom { Header = "DBK_ERR", Key = "TRANSFATAL/DBK_ERR" });
            TransactionFatal.Items.Add(new ResolutionTreeViewCustom { Header = "DBK_MISS", Key = "TRANSFATAL/DBK_MISS" });
            TransactionFatal.Items.Add(new ResolutionTreeViewCustom { Header = "DBK_TYP2", Key = "TRANSFATAL/DBK_TYP2" });
            TransactionFatal.Items.Add(new ResolutionTreeViewCustom { Header = "DOC_BAL", Key = "TRANSFATAL/DOC_BAL" });
            TransactionFatal.Items.Add(new ResolutionTreeViewCustom { Header = "DOC_EXI", Key = "TRANSFATAL/DOC_EXI" });
            TransactionFatal.Items.Add(new ResolutionTreeViewCustom { Header = "DOC_LCK", Key = "TRANSFATAL/DOC_LCK" });
            TransactionFatal.Items.Add(new ResolutionTreeViewCustom { Header = "LOCKPER", Key = "TRANSFATAL/LOCKPER" });
            TransactionFatal.Items.Add(new ResolutionTreeViewCustom { Header = "MAT_ERR", Key = "TRANSFATAL/MAT_ERR" });
            TransactionFatal.Items.Add(new ResolutionTreeViewCustom { Header = "NOT_FILL", Key = "TRANSFATAL/NOT_FILL" });
            TransactionFatal.Items.Add(new ResolutionTreeViewCustom { Header = "VAT_BAL", Key = "TRANSFATAL/VAT_BAL" });
            TransactionFatal.Items.Add(new ResolutionTreeViewCustom { Header = "VAT_NUM", Key = "TRANSFATAL/VAT_NUM" });
            TransactionFatal.Items.Add(new ResolutionTreeViewCustom { Header = "YEAR_ERR", Key = "TRANSFATAL/YEAR_ERR" });
            TransactionFatal.Items.Add(new ResolutionTreeViewCustom { Header = "VAT_LIN", Key = "TRANSFATAL/VAT_LIN" });
            var Analytic = new ResolutionTreeViewCustom {
                Header = CollSentence("err_def_ana", LanguageInUse),
                Key = "ANA"
            };
            rootItem.Items.Add(Analytic);
            var AnalyticAnf = new ResolutionTreeViewCustom 
            {
                Header = CollSentence("err_def_anf", LanguageInUse),
                Key = "ANAANF"
            };
            Analytic.Items.Add(AnalyticAnf);
            var AnalyticAnfWar = new ResolutionTreeViewCustom 
            {
                Header = CollSentence("err_def_war", LanguageInUse),
                Key = "ANAANFWARNING"
            };
            AnalyticAnf.Items.Add(AnalyticAnfWar);
            AnalyticAnfWar.Items.Add(new ResolutionTreeViewCustom { Header = "ANF_MOD", Key = "ANAANFWARNING/ANF_MOD" });
            var AnalyticAnt = new ResolutionTreeViewCustom 
            {
                Header = CollSentence("err_def_ant", LanguageInUse),
                Key = "ANAANT"
            };
            Analytic.Items.Add(AnalyticAnt);
            var AnalyticAntWar = new ResolutionTreeViewCustom 
            {
                Header = CollSentence("err_def_war", LanguageInUse),
                Key = "ANAANTWARNING"
            };
            AnalyticAnt.Items.Add(AnalyticAntWar);
            AnalyticAntWar.Items.Add(new ResolutionTreeViewCustom { Header = "ACN_MIS", Key = "ANAANTWARNING/ACN_MIS" });
            AnalyticAntWar.Items.Add(new ResolutionTreeViewCustom { Header = "ZON_GLA", Key = "ANAANTWARNING/ZON_GLA" });
            AnalyticAntWar.Items.Add(new ResolutionTreeViewCustom { Header = "DOC_ANA", Key = "ANAANTWARNING/DOC_ANA" });
            AnalyticAntWar.Items.Add(new ResolutionTreeViewCustom { Header = "ANA_BAL", Key = "ANAANTWARNING/ANA_BAL" });
            var AnalyticAntFatal = new ResolutionTreeViewCustom 
            {
                Header = CollSentence("err_def_err", LanguageInUse),
                Key = "ANAANTFATAL"
            };
            AnalyticAnt.Items.Add(AnalyticAntFatal);
            AnalyticAntFatal.Items.Add(new ResolutionTreeViewCustom { Header = "ANT_ST1", Key = "ANAANTFATAL/ANT_ST1" });
            AnalyticAntFatal.Items.Add(new ResolutionTreeViewCustom { Header = "ANT_ST2", Key = "ANAANTFATAL/ANT_ST2" });
            AnalyticAntFatal.Items.Add(new ResolutionTreeViewCustom { Header = "ANT_ZON", Key = "ANAANTFATAL/ANT_ZON" });
            AnalyticAntFatal.Items.Add(new ResolutionTreeViewCustom { Header = "DBK_ANT", Key = "ANAANTFATAL/DBK_ANT" });
            AnalyticAntFatal.Items.Add(new ResolutionTreeViewCustom { Header = "DBK_EMP", Key = "ANAANTFATAL/DBK_EMP" });
            AnalyticAntFatal.Items.Add(new ResolutionTreeViewCustom { Header = "DBT_ANT", Key = "ANAANTFATAL/DBT_ANT" });
            AnalyticAntFatal.Items.Add(new ResolutionTreeViewCustom { Header = "OPE_MIS", Key = "ANAANTFATAL/OPE_MIS" });
            AnalyticAntFatal.Items.Add(new ResolutionTreeViewCustom { Header = "ZON_MIS", Key = "ANAANTFATAL/ZON_MIS" });
            var Other = new ResolutionTreeViewCustom { 
                Header = CollSentence("err_def_other", LanguageInUse),
                Key = "OTHER"
            };
            rootItem.Items.Add(Other);
            var OtherDbk = new ResolutionTreeViewCustom 
            {
                Header = CollSentence("err_def_dbk", LanguageInUse),
                Key = "OTHERDBK"
            };
            Other.Items.Add(OtherDbk);
            var OtherDbkFatal = new ResolutionTreeViewCustom 
            {
                Header = CollSentence("err_def_err", LanguageInUse),
                Key = "OTHERDBKFATAL"
            };
            OtherDbk.Items.Add(OtherDbkFatal);
            OtherDbkFatal.Items.Add(new ResolutionTreeViewCustom { Header = "DBK_TYP", Key = "OTHERDBKFATAL/DBK_TYP" });
            var OtherTable = new ResolutionTreeViewCustom 
            {
                Header = CollSentence("err_def_tab", LanguageInUse),
                Key = "OTHERTABLE"
            };
            Other.Items.Add(OtherTable);
            var OtherTableWar = new ResolutionTreeViewCustom {
                Header = CollSentence("err_def_war", LanguageInUse),
                Key = "OTHERTABLEWARNING" 
            };
            OtherTable.Items.Add(OtherTableWar);
            OtherTableWar.Items.Add(new ResolutionTreeViewCustom { Header = "TAB_MOD", Key = "OTHERTABLEWARNING/TAB_MOD" });
            var OtherCurr = new ResolutionTreeViewCustom 
            {
                Header = CollSentence("err_def_curr", LanguageInUse),
                Key = "OTHERCURR"
            };
            Other.Items.Add(OtherCurr);
            var OtherCurrWar = new ResolutionTreeViewCustom 
            {
                Header = CollSentence("err_def_war", LanguageInUse),
                Key = "OTHERCURRWARNING"
            };
            OtherCurr.Items.Add(OtherCurrWar);
            OtherCurrWar.Items.Add(new ResolutionTreeViewCustom { Header = "CUR_ERR", Key = "OTHERTABLEWARNING/CUR_ERR" });
            var OtherParam = new ResolutionTreeViewCustom {
                Header = CollSentence("err_def_param", LanguageInUse),
                Key = "OTHERPARAM"
            };
            Other.Items.Add(OtherParam);
            var OtherParamWar = new ResolutionTreeViewCustom { 
                Header = CollSentence("err_def_war", LanguageInUse),
                Key = "OTHERPARAMWARNING" 
            };
            OtherParam.Items.Add(OtherParamWar);
            OtherParamWar.Items.Add(new ResolutionTreeViewCustom { Header = "FILE_REV", Key = "OTHERPARAMWARNING/FILE_REV" });
            OtherParamWar.Items.Add(new ResolutionTreeViewCustom { Header = "LANG_ERR", Key = "OTHERPARAMWARNING/LANG_ERR" });
            OtherParamWar.Items.Add(new ResolutionTreeViewCustom { Header = "PER_CLO", Key = "OTHERPARAMWARNING/PER_CLO" });
            // Only the root node is added to the tree; every other node hangs below it.
            ResolutionTree.Items.Add(rootItem);

        }

        private void LoadFields()
        {
            // Field definitions are loaded into Wb before the four field-group labels are listed
            // in cmbFields.
            Wb.LoadFieldDefs();
            cmbFields.Items.Add(CollSentence("fld_cli", LanguageInUse));
            cmbFields.Items.Add(CollSentence("fld_fou", LanguageInUse));
            cmbFields.Items.Add(CollSentence("fld_gen", LanguageInUse));
            cmbFields.Items.Add(CollSentence("fld_trans", LanguageInUse));
        }
        /// <summary>
        /// Writes a plain-text run report into the History folder under the application directory,
        /// creating the folder when absent: session details, test settings, then every operation
        /// with its outcome, the fatal errors and the warnings.
        /// </summary>
        private void SaveHisto()
        {
            int i;
            this.StatusBar1.Text = CollSentence("cg_param_his", LanguageInUse);
            if (!System.IO.Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\History"))
            {
                System.IO.Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "\\History");
            }
            // The file name is built from the current time as two-digit year, month and day, an
            // underscore, then hour and minute, so two reports in the same minute share a name and
            // the later one overwrites the earlier.
            using (StreamWriter writer = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "\\History\\" + DateTime.Now.ToString("yyMMdd_HHmm") + ".HIS"))
            {
                writer.WriteLine(CollSentence("hisLayoutS001", LanguageInUse));
                // Each heading is underlined with as many dashes as the heading has characters.
                writer.WriteLine(new string('-', CollSentence("hisLayoutS001", LanguageInUse).Length));
                writer.WriteLine(CollSentence("hisLayoutS002", LanguageInUse) + "\t" + DateTime.Now.ToString("dd/MM/yyyy"));
                writer.WriteLine(CollSentence("hisLayoutS003", LanguageInUse) + "\t" + DateTime.Now.ToString("HH:mm"));
                writer.WriteLine(CollSentence("hisLayoutS004", LanguageInUse) + "\t" + UserName.Text);
                writer.WriteLine(CollSentence("hisLayoutS005", LanguageInUse) + "\t" + Society.Text + "    (" + Filename.Text + " - " + Pathname.Text + ")");
                writer.WriteLine(CollSentence("hisLayoutS006", LanguageInUse) + "\t" + Bookyear.Text);
                writer.WriteLine("");
                writer.WriteLine("");
                writer.WriteLine(CollSentence("hisLayoutS007", LanguageInUse));
                writer.WriteLine(new string('-', CollSentence("hisLayoutS007", LanguageInUse).Length));
                writer.WriteLine(CollSentence("hisLayoutS008", LanguageInUse) + "\t" + cmb_period.Text);
                writer.WriteLine(CollSentence("hisLayoutS010", LanguageInUse) + "\t" + cmb_Format.Text);
                writer.WriteLine(CollSentence("hisLayoutS011", LanguageInUse) + "\t" + DirFileName.Text);
                writer.WriteLine("");
                writer.WriteLine("");
                writer.WriteLine(CollSentence("hisLayoutS012", LanguageInUse));
                writer.WriteLine(new string('-', CollSentence("hisLayoutS012", LanguageInUse).Length));
                for (i = 0; i < Lst_Operation.Count; i++)
                {
                    // An operation counts as OK only when its colour is exactly "green"; any entry
                    // a failing step left uncoloured is printed as FAILED.
                    writer.WriteLine(Lst_Operation[i]?.ToString() + "\t" + (Lst_Operation[i].OperationColor == "green" ? "[   OK   ]" : "[*FAILED*]"));
                }
                writer.WriteLine("");
                writer.WriteLine("");
                writer.WriteLine(CollSentence("hisLayoutS013", LanguageInUse));
                writer.WriteLine(new string('-', CollSentence("hisLayoutS013", LanguageInUse).Length));
                for (i = 0; i < lst_Fatals.Count; i++)
                {
                    // Fatal errors and warnings are written through their ToString.
                    writer.WriteLine(lst_Fatals[i]);
                }
                writer.WriteLine("");
                writer.WriteLine("");
                writer.WriteLine(CollSentence("hisLayoutS014", LanguageInUse));
                writer.WriteLine(new string('-', CollSentence("hisLayoutS014", LanguageInUse).Length));
                for (i = 0; i < lst_Warnings.Count; i++)
                {
                    writer.WriteLine(lst_Warnings[i]);
                }
            };
            StatusBar1.Text = "";
        }
        /// <summary>
        /// Restores the window from def_linking.wbl when it exists; without the file, only the
        /// default below applies.
        /// </summary>
        private void LoadDefault()
        {
            // ChkParam_4 defaults to checked, and stays so when the file lacks a DEL_LAN line.
            ChkParam_4.IsChecked = true;
            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + @"/def_linking.wbl"))
            {
                string line;
                string[] parts;
                using (var reader = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + @"/def_linking.wbl"))
                {
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Only the text between the first and second '=' is used as the value, and
                        // a known key on a line without '=' would throw IndexOutOfRangeException.
                        parts = line.Split('=');
                        // Keys are matched case-insensitively through ToUpper; unknown keys are
                        // ignored.
                        switch (parts[0].ToUpper())
                        {
                            case "USER":
                                UserName.Text = parts[1];
                                break;
                            case "PASSWORD":
                                // UnprotectPassword returns the stored text as-is when it is not
                                // valid hex or cannot be unprotected, so a plain password in the
                                // file still loads.
                                Password.Password = UnprotectPassword(parts[1]);
                                break;
                            case "DOSSIER":
                                Society.Text = parts[1];
                                break;
                            case "BOOKYEAR":
                                Bookyear.Text = parts[1];
                                break;
                            case "DEFAULTPERIOD":
                                // int.Parse throws on a non-numeric value, which stops the
                                // constructor.
                                DefaultPeriodIdx =int.Parse( parts[1]);
                                break;
                            case "FILEFORMAT":
                                cmb_Format.SelectedIndex = int.Parse(parts[1]);
                                break;
                            case "DIRECTORY":
                                DirFileName.Text = parts[1];
                                break;
                            case "LANGUAGE":
                                LanguageInUse = parts[1];
                                break;
                            case "SAVERES":
                                // Boolean.Parse accepts "True" or "False" in any case, the text
                                // SaveDefault writes for a set checkbox.
                                ChkParam_0.IsChecked = Boolean.Parse(parts[1]);
                                break;
                            case "HISTO":
                                ChkParam_1.IsChecked = Boolean.Parse(parts[1]);
                                break;
                            case "DEL_QT":
                                ChkParam_2.IsChecked = Boolean.Parse(parts[1]);
                                break;
                            case "AFF_ERR":
                                ChkParam_3.IsChecked = Boolean.Parse(parts[1]);
                                break;
                            case "DEL_LAN":
                                ChkParam_4.IsChecked = Boolean.Parse(parts[1]);
                                break;
                            case "CB_GEN":
                                Cb_gen = parts[1];
                                break;
                            case "CB_TXT":
                                Cb_text = parts[1];
                                break;
                            case "CB_CORR":
                                // Reverses the '=' to '~' substitution made by SaveDefault.
                                Cb_corr = parts[1].Replace("~", "=");
                                break;
                            case "CB_FIELD":
                                Cb_fieldToExclude = parts[1];
                                break;
                            case "CP_VATALT":
                                ChkParam_5.IsChecked = Boolean.Parse(parts[1]);
                                break;
                            case "BP_RECLOCK":
                                ChkParam_6.IsChecked = Boolean.Parse(parts[1]);
                                break;
                            case "DIR_IMP":
                                ChkParam_7.IsChecked = Boolean.Parse(parts[1]);
                                break;
                        }
                    }
                }
                // Direct import forces the record-lock skip on and locks that checkbox, so Import
                // always sends SkipRecordLocked true together with DirectImport true.
                if (ChkParam_7.IsChecked ?? false)
                {
                    ChkParam_6.IsChecked = true;
                    ChkParam_6.IsEnabled = false;
                }
                else
                {
                    ChkParam_6.IsEnabled = true;
                }
            }
        }
        /// <summary>
        /// Applies one of the button states: 0 logged out, 1 logged in and idle, 2 busy, 3 logged
        /// in with Test and Import off; other values disable everything like state 2.
        /// </summary>
        private void RefreshTool(int index)
        {
            bool[] btnActivity;
            switch (index)
            {
                case 0:
                    // Slots 0 to 4 drive Login, Logoff, Save, Test and Import in that order.
                    btnActivity = new bool[] { true, false, true, false, false, true };
                    // Only state 0 empties the period list, so Login refills it after each Logout.
                    cmb_period.Items.Clear();
                    break;

                case 1:
                    btnActivity = new bool[] { false, true, true, true, true, true };
                    break;

                case 2:
                    btnActivity = new bool[] { false, false, false, false, false, false };
                    break;
                case 3:
                    btnActivity = new bool[] { false, true, true, false, false, true };
                    break;
                default:
                    btnActivity = new bool[] { false, false, false, false, false, false };
                    break;
            }
            BtnLogin.IsEnabled = btnActivity[0];
            BtnLogoff.IsEnabled = btnActivity[1];
            BtnSave.IsEnabled = btnActivity[2];
            BtnTest.IsEnabled = btnActivity[3];
            BtnImport.IsEnabled = btnActivity[4];
            // The credential inputs and both pickers follow the Login slot, so they are editable
            // only while logged out.
            UserName.IsEnabled = btnActivity[0];
            Password.IsEnabled = btnActivity[0];
            Society.IsEnabled = btnActivity[0];
            Bookyear.IsEnabled = btnActivity[0];
            BtnSoc.IsEnabled = btnActivity[0];
            BtnBookyear.IsEnabled = btnActivity[0];
            // The four command buttons follow the Test slot and are usable only when testing is.
            CommandHigher.IsEnabled = btnActivity[3];
            CommandEquals.IsEnabled = btnActivity[3];
            CommandC.IsEnabled = btnActivity[3];
            CommandExclude.IsEnabled = btnActivity[3];
        }
        private string CollSentence(string key, string language)
        {
            return "";
        }
        #endregion

        #region event Routed
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from child selectors such as combo boxes and list boxes,
            // so only events raised by the TabControl itself are handled.
            if (e.Source is TabControl)
            {
                TabItem? selectedTab = (sender as TabControl)!.SelectedItem as TabItem;
                if (selectedTab != null && selectedTab.Name.ToString() == "OperationTabText")
                {
                    // Rebinding shows entries added to the plain List<T> since the tab was last
                    // filled.
                    OperationsListBox.ItemsSource = null;
                    OperationsListBox.ItemsSource = Lst_Operation;
                }
                if (selectedTab != null && selectedTab.Name.ToString() == "WarningTabText")
                {
                    WarningListBox.ItemsSource = null;
                    WarningListBox.ItemsSource = lst_Warnings;
                }
                if (selectedTab != null && selectedTab.Name.ToString() == "FatalErrorTabText")
                {
                    FatalErrorListBox.ItemsSource = null;
                    FatalErrorListBox.ItemsSource = lst_Fatals;
                }
            }
        }
        private void cmb_language_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem item = this.cmb_language.SelectedItem as ComboBoxItem;
            if (item != null)
            {
                // The selected item's Tag holds the culture name; with no selection the previous
                // LanguageInUse is kept and applied again.
                LanguageInUse = item.Tag.ToString();
            }
            // Culture to Wb language letter: "fr-FR" gives "F", "en-US" gives "E", and any other
            // culture gives "N".
            switch (LanguageInUse)
            {
                case "fr-FR":
                    Wb.Options.Lang = "F";
                    break;
                case "en-US":
                    Wb.Options.Lang = "E";
                    break;
                default:
                    Wb.Options.Lang = "N";
                    break;
            }
            SetLanguage(LanguageInUse);
        }
        private void SetLanguage(string culture)
        {
            // Removes every merged resource dictionary from the window's resources.
            this.Resources.MergedDictionaries.Clear();
        }
        private void cmb_format_change(object sender, SelectionChangedEventArgs e)
        {
            // The index is kept in Tag so the constructor can re-apply it after LoadDefault.
            cmb_Format.Tag = cmb_Format.SelectedIndex;
            // The handler can run while the window is still loading, before CommandHigher is
            // connected, so visibility is only changed once it exists.
            if (CommandHigher != null)
            {
                if (cmb_Format.SelectedIndex == 4)
                {
                    CommandHigher.Visibility = Visibility.Visible;
                    CommandEquals.Visibility = Visibility.Visible;
                    // CommandC appears only when a FIXCUBIC.BUG file exists in the application
                    // folder; it is collapsed whenever another format is chosen.
                    if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\FIXCUBIC.BUG"))
                    {
                        CommandC.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    CommandHigher.Visibility = Visibility.Collapsed;
                    CommandEquals.Visibility = Visibility.Collapsed;
                    CommandC.Visibility = Visibility.Collapsed;
                }
            }
            // Formats above index 4 are refused with a message and the selection goes back to 0,
            // which keeps Assign's format switch within 0 to 4.
            if (cmb_Format.SelectedIndex > 4)
            {
                CenterMessageBox.ShowMessage("Under construction!", null, MessageBoxButton.OK, MessageBoxImage.None);
                cmb_Format.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Shows the selected code and its description, colours it by kind, and refills
        /// ComboboxSoluce with the code's allowed actions, preselecting its current resolution.
        /// </summary>
        private void ResolutionTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (ResolutionTree.Items.Count > 0)
            {
                ResolutionTreeViewCustom selectedItem = ResolutionTree.SelectedItem as ResolutionTreeViewCustom;
                // A '/' in the key marks a leaf, whose header is an error code; category nodes
                // clear both text boxes.
                if (selectedItem != null && selectedItem.Key.ToString().Contains("/"))
                {
                    TxtErrorCode.Text = selectedItem.Header.ToString();
                    TxtDescription.Text = Wb.Import.ErrorCodes.Item(TxtErrorCode.Text).Description;
                    // "WARNING" is checked before "FATAL": warnings get green and an editable
                    // resolution, fatals get red and a disabled combo, anything else white.
                    if (selectedItem.Key.ToString().Contains("WARNING"))
                    {
                        TxtErrorCode.Background = new SolidColorBrush(Colors.Green);
                        ComboboxSoluce.Background = new SolidColorBrush(Colors.Green);
                        ComboboxSoluce.IsEnabled = true;
                    }
                    else if (selectedItem.Key.ToString().Contains("FATAL"))
                    {
                        TxtErrorCode.Background = new SolidColorBrush(Colors.Red);
                        ComboboxSoluce.Background = new SolidColorBrush(Colors.Red);
                        ComboboxSoluce.IsEnabled = false;
                    }
                    else
                    {
                        TxtErrorCode.Background = new SolidColorBrush(Colors.White);
                        ComboboxSoluce.IsEnabled = false;
                    }
                }
                else
                {
                    TxtErrorCode.Text = "";
                    TxtDescription.Text = "";
                }
                // The flag stays set while the combo is cleared and refilled so
                // ComboboxSoluce_SelectionChanged does not write these automatic selections back
                // to Wb.
                loadingSoluce = true;
                ComboboxSoluce.Items.Clear();
                ResolutionTreeViewCustom selectedItem2 = ResolutionTree.SelectedItem as ResolutionTreeViewCustom;
                if (selectedItem2 != null && selectedItem2.Key.ToString().Contains("WARNING"))
                {
                    // AllowableActions is a comma-separated list; "wbAccept,wbReplace" gives two
                    // entries, and each add selects the newest one.
                    string[] tblTest = Wb.Import.ErrorCodes.Item(TxtErrorCode.Text).AllowableActions.Split(',');
                    foreach (var s in tblTest)
                    {
                        ComboboxSoluce.Items.Add(s);
                        ComboboxSoluce.SelectedIndex = ComboboxSoluce.Items.Count - 1;
                    }
                }
                ResolutionTreeViewCustom selectedItem3 = ResolutionTree.SelectedItem as ResolutionTreeViewCustom;
                if (selectedItem3 != null && selectedItem3.Key.ToString().Contains("WARNING") && selectedItem3.Key.ToString().Contains("/"))
                {
                    try
                    {
                        // The current resolution replaces that provisional selection; if the
                        // lookup throws, the last added action stays selected.
                        ComboboxSoluce.SelectedIndex = ReturnIndexError(Wb.Import.ErrorCodes.Item(TxtErrorCode.Text).GetResolution);
                    }
                    catch
                    {

                    }

                }
                loadingSoluce = false;
            }
        }
        /// <summary>
        /// Maps an action name from AllowableActions, or the "To Resolve" entry, to its
        /// TypeSolution value 0 to 7. An unknown name gives -1.
        /// </summary>
        private int ReturnErrorIdx(string txtSoluce)
        {
            // ToUpper makes the match case-insensitive, so "wbReplace" and "WBREPLACE" both give
            // 2.
            switch (txtSoluce.ToUpper())
            {
                case "WBTORESOLVE":
                case "TO RESOLVE":
                    return (0);
                case "WBACCEPT":
                    return (1);
                case "WBREPLACE":
                    return (2);
                case "WBBLANKRECORD":
                    return (3);
                case "WBIGNORE":
                    return (4);
                case "WBDONTCOPY":
                    return (5);
                case "WBERASEALL":
                    return (6);
                case "WBINFORMATION":
                    return (7);
                default:
                    return (-1);
            }
        }
        /// <summary>
        /// Returns the combo position whose action maps to the given resolution value; for value 2
        /// with entries "wbAccept" and "wbReplace" it returns 1.
        /// </summary>
        private int ReturnIndexError(int errorCode)
        {
            for (int j = 0; j < ComboboxSoluce.Items.Count; j++)
            {
                if (errorCode == ReturnErrorIdx(ComboboxSoluce.Items[j].ToString()))
                {
                    return j;
                }
            }
            // When no entry matches, "To Resolve" is appended, the combo turns red and the first
            // entry is selected.
            ComboboxSoluce.Items.Add("To Resolve");
            ComboboxSoluce.Background = new SolidColorBrush(Colors.Red);
            return 0;
        }
        private void ComboboxSoluce_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only WARNING leaves leave the combo enabled, so writes reach ErrorCodes for the code
            // shown in TxtErrorCode.
            if (!loadingSoluce && TxtErrorCode.Text != null && ComboboxSoluce.SelectedItem != null)
            {
                // The entries are the allowed action names, so the chosen name is mapped to its
                // TypeSolution value through ReturnErrorIdx rather than taken by position.
                Wb.Import.ErrorCodes.Item(TxtErrorCode.Text).SetResolution = (FensaRia.TypeSolution)ReturnErrorIdx(ComboboxSoluce.SelectedItem.ToString());
            }
        }
        private void CommandHigher_Click(object sender, RoutedEventArgs e)
        {
        }

        private void CommandEquals_Click(object sender, RoutedEventArgs e)
        {
        }

        private void CommandC_Click(object sender, RoutedEventArgs e)
        {
        }

        private void CommandExclude_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #region external declaration
        /// <summary>
        /// The predefined HKEY_LOCAL_MACHINE handle as an int; it is converted to IntPtr when
        /// passed to GetRegValue.
        /// </summary>
        private const int HKEY_LOCAL_MACHINE = -2147483646;
        private const int ERROR_SUCCESS = 0;
        private const int REG_SZ = 1;
        /// <summary>
        /// CharSet.Auto binds to the Unicode entry points, so lpcbData counts bytes of UTF-16 text.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int RegOpenKeyEx(IntPtr hKey, string subKey, uint options,
        int samDesired, out IntPtr phkResult);
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int RegQueryValueEx(IntPtr hKey,
        string lpValueName, int lpReserved, out Int32 lpType,
        System.Text.StringBuilder lpData, ref Int32 lpcbData);
        #endregion
        #region Helper
        /// <summary>
        /// Encrypts the UTF-8 bytes with DPAPI in the current-user scope and returns them as
        /// uppercase hex, so only the same Windows user on that machine can read the value back.
        /// </summary>
        internal static string ProtectPassword(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return string.Empty;
            }
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser);
            return Convert.ToHexString(data);
        }
        /// <summary>
        /// Reverses ProtectPassword; text that is not hex or cannot be decrypted, for example a
        /// password typed into the file by hand, comes back unchanged.
        /// </summary>
        internal static string UnprotectPassword(string stored)
        {
            if (string.IsNullOrEmpty(stored))
            {
                return string.Empty;
            }
            try
            {
                byte[] data = ProtectedData.Unprotect(Convert.FromHexString(stored), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(data);
            }
            catch (FormatException)
            {
                return stored;
            }
            catch (CryptographicException)
            {
                return stored;
            }
        }
        /// <summary>
        /// Reads a key/value table from a resource embedded in this assembly, skipping blank lines
        /// and lines starting with '#'.
        /// </summary>
        private Dictionary<string, string> LoadResData(string filePath)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            Assembly assembly = Assembly.GetExecutingAssembly();
            // Resource names are the default namespace, the folder and the file name joined by
            // dots, so "bin104_ansi.txt" is looked up as
            // "WbLinkInterfaceNet8.Resources.bin104_ansi.txt".
            using (Stream stream = assembly.GetManifestResourceStream("WbLinkInterfaceNet8.Resources."+filePath))
            {
                if (stream == null)
                {
                    throw new FileNotFoundException("Resource not found.");
                }

                using (StreamReader reader = new StreamReader(stream))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (string.IsNullOrWhiteSpace(line) || line.StartsWith("#"))
                            continue;

                        var parts = Regex.Split(line, @" {5,}");
                        foreach (var part in parts)
                        {
                            // The key is the text before the first run of spaces and the value is
                            // the rest trimmed, so "CODE    some text" gives key "CODE" and value
                            // "some text".
                            var keyValue = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                            if (keyValue.Length == 2)
                            {
                                 string key = keyValue[0].Trim();
                                 string value = keyValue[1].Trim();
                                // A repeated key keeps the value from the later line.
                                result[key] = value;
                            }
                        }
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Reads a string value from the registry; an unopenable key, a failed query or a
        /// non-REG_SZ value each give an empty string.
        /// </summary>
        private string GetRegValue(IntPtr Hkey, string strPath, string strValue)
        {
            System.IntPtr resultHKEY;
            int res = RegOpenKeyEx(Hkey, strPath, 0, 0x20019, out resultHKEY);
            if (res != ERROR_SUCCESS)
            {
                return string.Empty;
            }

            Int32 resultType;
            // resultLength goes in as the buffer size and comes back as the number of bytes
            // written.
            int resultLength = 1024;
            System.Text.StringBuilder resultValue = new System.Text.StringBuilder(resultLength);

            res = RegQueryValueEx(resultHKEY, strValue, 0,
            out resultType, resultValue, ref resultLength);
            if ((resultType == REG_SZ) && (res == ERROR_SUCCESS))
            {
                // The value is cut at its first NUL, so stored text "abc" followed by a terminator
                // returns "abc".
                if (resultValue.ToString().IndexOf('\0') > 0)
                {
                    return resultValue.ToString().Substring(0, resultValue.ToString().IndexOf('\0'));
                }
                else
                {
                    return resultValue.ToString();
                }
            }
            else return string.Empty;
        }
        /// <summary>
        /// True only when the DLL's version is strictly newer than the argument.
        /// </summary>
        private bool DLLVersionGreaterThan(string version)
        {

            // Version needs two to four numeric parts, leading zeros read as numbers: "6.00.460"
            // is 6.0.460, so DLL 6.0.461 gives true and 6.0.460 gives false.
            Version version1 = new Version(Wb.GetDllVersion());
            Version version2 = new Version(version);
            return (version1.CompareTo(version2) <= 0) ? false : true;

        }
        #endregion
    }
}
