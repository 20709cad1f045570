/*
 * Drives a four-step wizard window: connection, information, test import and final import, each
 * shown by a user control. The constructor builds the shared Parameters model, binds it as
 * DataContext, loads saved settings from def_linking.wbl and applies the language. It seeds
 * default conflict resolutions on first run, then calls Init and reacts to its return code.
 * BtnNext_Click runs each step's action and calls Navigate, which tracks navigationIndex and
 * updates the visible panel, the buttons and the progress bar. Logout runs when the window closes
 * and after the last step, optionally writing a history file and clearing the working directory.
 */
namespace WbLinkInterfaceNet8.View {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    using WbLinkInterfaceNet8.Helpers;
    using WbLinkInterfaceNet8.View.Popup;
    
    
    public partial class MainWindow : System.Windows.Window, Obdalin.Intrastat.Interface.IWBTranslate {
        
        /// <summary>
        /// Wizard panels in display order; the number of names (four) sets the upper bound that
        /// Navigate checks, and each position matches a navigationIndex value.
        /// </summary>
        private enum panelUc {
            
            CONNECTION,
            
            INFORMATION,
            
            IMPORTATION,
            
            RESULT,
        }
        
        private string LanguageInUse;
        
        /// <summary>
        /// Index of the visible panel, from 0 to 3 in panelUc order; only Navigate changes it.
        /// </summary>
        private int navigationIndex = 0;
        
        /// <summary>
        /// ARGB hex string parsed by ColorConverter each time a brush is needed for the active step
        /// of the progress bar.
        /// </summary>
        private string blueColor = "#FF0650D0";
        
        private System.Resources.ResourceManager resourceManager;
        
        /// <summary>
        /// Guard set while a Next click is running, so a second Next or Previous click is ignored
        /// until the first finishes.
        /// </summary>
        private bool nextInProgress = false;
        
        /// <summary>
        /// Guard set while a Previous click is running; works with nextInProgress so only one
        /// navigation runs at a time.
        /// </summary>
        private bool previousInProgress = false;
        
        /// <summary>
        /// Shared state for the window: it is the DataContext for bindings and holds the settings,
        /// error lists and the Wb object used by every step.
        /// </summary>
        internal WbLinkInterfaceNet8.Model.ParamPropertie Parameters { get; set; }

        public MainWindow() {
            // Created before InitializeComponent so that LogMessage can be called before the
            // controls exist.
            Parameters = new WbLinkInterfaceNet8.Model.ParamPropertie();

            Parameters.LogMessage("Initialisation de l'application");
            
            this.InitializeComponent();

            // Set after InitializeComponent so the controls built from markup bind to this
            // Parameters instance.
            this.DataContext = Parameters;

            this.Closed += this.MainWindow_Closed;

            // Starts on the connection panel (index 0), matching the initial navigationIndex.
            this.connectionUc.Visibility = Visibility.Visible;
            this.informationUc.Visibility = Visibility.Hidden;
            this.importationUc.Visibility = Visibility.Hidden;
            this.resultUc.Visibility = Visibility.Hidden;

            // Previous stays disabled on the first panel; Navigate re-enables it on later panels.
            this.bPrevious.IsEnabled = false;

            // French is the default; LoadDefault below can replace LanguageInUse with the saved
            // LANGUAGE value before SetLanguage applies it.
            this.Parameters.SelectedIndexLanguage = 0;
            this.Parameters.LanguageInUse = "fr-FR";

            Parameters.Title = "Exact ObdaLin - WbLinkInterface";

            Parameters.Username = "SYSTEM";

            //Loading Progress Bar
            Border1.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(blueColor));
            // Colours the first progress step as active, as ColorProgressBar(0) would, since
            // Navigate has not run yet.
            Border1.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(blueColor));

            loginText.Foreground = new SolidColorBrush(Colors.White);

            Parameters.LogMessage("Restauration des parametres par defaut");
            // Must run before SetLanguage so that a saved language takes effect on startup.
            LoadDefault();

            SetLanguage();

            // CONFLICTS.RES is written by SaveTestResolution, so this default seeding happens only
            // when that file does not exist yet, usually on the first run.
            if (!System.IO.File.Exists(AppDomain.CurrentDomain.BaseDirectory + @"\CONFLICTS.RES"))
            {
                Parameters.LogMessage("Initialisation des type solution");
                // Each entry gives the resolution applied to one error code during import; the
                // codes are used exactly as named.
                Parameters.Wb.Import.ErrorCodes.Item("ACC_MISS").SetResolution = FensaRia.TypeSolution.wbBlankRecord;
                Parameters.Wb.Import.ErrorCodes.Item("DBK_TYP").SetResolution = FensaRia.TypeSolution.wbBlankRecord;
                Parameters.Wb.Import.ErrorCodes.Item("NOT_FILL").SetResolution = FensaRia.TypeSolution.wbBlankRecord;
                Parameters.Wb.Import.ErrorCodes.Item("ACN_MIS").SetResolution = FensaRia.TypeSolution.wbBlankRecord;
                Parameters.Wb.Import.ErrorCodes.Item("MEM_DIFF").SetResolution = FensaRia.TypeSolution.wbReplace;
                Parameters.Wb.Import.ErrorCodes.Item("ACC_MOD").SetResolution = FensaRia.TypeSolution.wbReplace;
                Parameters.Wb.Import.ErrorCodes.Item("ANF_MOD").SetResolution = FensaRia.TypeSolution.wbReplace;
                Parameters.Wb.Import.ErrorCodes.Item("DOC_NUM").SetResolution = FensaRia.TypeSolution.wbEraseAll;
                Parameters.Wb.Import.ErrorCodes.Item("DOC_ANA").SetResolution = FensaRia.TypeSolution.wbEraseAll;
                Parameters.Wb.Import.ErrorCodes.Item("SEQ_RUPT").SetResolution = FensaRia.TypeSolution.wbAccept;
                Parameters.Wb.Import.ErrorCodes.Item("OUT_DAT").SetResolution = FensaRia.TypeSolution.wbAccept;
                Parameters.Wb.Import.ErrorCodes.Item("PER_CLO").SetResolution = FensaRia.TypeSolution.wbAccept;
                Parameters.Wb.Import.ErrorCodes.Item("ZON_GLA").SetResolution = FensaRia.TypeSolution.wbAccept;
                Parameters.Wb.Import.ErrorCodes.Item("ANA_BAL").SetResolution = FensaRia.TypeSolution.wbAccept;
                Parameters.Wb.Import.ErrorCodes.Item("TAB_MOD").SetResolution = FensaRia.TypeSolution.wbReplace;
                Parameters.Wb.Import.ErrorCodes.Item("CUR_ERR").SetResolution = FensaRia.TypeSolution.wbReplace;
                Parameters.Wb.Import.ErrorCodes.Item("DOC_SIM").SetResolution = FensaRia.TypeSolution.wbReplace;
                Parameters.Wb.Import.ErrorCodes.Item("SAM_FIL").SetResolution = FensaRia.TypeSolution.wbInformation;
                Parameters.Wb.Import.ErrorCodes.Item("FILE_REV").SetResolution = FensaRia.TypeSolution.wbInformation;
                Parameters.Wb.Import.ErrorCodes.Item("OUT_BKY").SetResolution = FensaRia.TypeSolution.wbAccept;
                Parameters.Wb.Import.ErrorCodes.Item("VAT_LOCK").SetResolution = FensaRia.TypeSolution.wbAccept;

                Parameters.LogMessage("sauvegarde des resolution");
                // Writes the seeded resolutions, so the file exists and this block is skipped on
                // the next start.
                this.SaveTestResolution();
                Parameters.LogMessage("Resolution sauvegarder");
            }

            Parameters.LogMessage("Initialisation Wb");
            // The return code picks the startup path in the switch below; any value other than 0
            // to 4 matches no case and leaves the window as it is.
            int log = Parameters.Wb.Init();

            switch (log)
            {
                // Code 0 needs no message; only the TxtInfo2 label is set.
                case 0:
                    Parameters.TxtInfo2 = "USERS";
                    break;
                // Codes 1 and 2 share one handler that shows the msgInit text followed by
                // LastErrorMessage.
                case 1:
                case 2:
                    CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("msgInit", Parameters.CultureInfoUsed) + "\n" + Parameters.Wb.LastErrorMessage, "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                    Parameters.LogMessage("Init. Code retour:" + log.ToString());
                    break;
                case 3:
                    CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("initDemo", Parameters.CultureInfoUsed), "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                    Parameters.LogMessage("Init. Code retour:" + log.ToString());
                    break;
                case 4:
                    // Code 4 asks the user and defaults to Yes; only on Yes is InitLocal tried.
                    MessageBoxResult result = CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("initLocal", Parameters.CultureInfoUsed), "Question", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                    if (result == MessageBoxResult.Yes)
                    {
                        int loginResult = Parameters.Wb.InitLocal();
                        // A non-zero InitLocal result shows the same message as codes 1 and 2, and
                        // TxtInfo2 is not changed.
                        if (loginResult != 0)
                        {
                            CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("msgInit", Parameters.CultureInfoUsed) + "\n" + Parameters.Wb.LastErrorMessage, "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                            Parameters.LogMessage("Init. Code retour:" + log.ToString());
                        }
                        else
                            Parameters.TxtInfo2 = "LOCAL USERS";
                    }
                    break;
            }
        }

        /// <summary>
        /// Closing the window runs the same cleanup as finishing the last step, so the dossier is
        /// closed even when the user leaves early.
        /// </summary>
        private void MainWindow_Closed(object sender, EventArgs e)
        {
            Logout();
        }

        #region main button
        /// <summary>
        /// Closes the dossier, writes a history file when ChkParam1 is set, clears Isloaded, and
        /// empties the working directory when ChkParam2 is set; BtnNext_Click calls it on the last
        /// step and MainWindow_Closed calls it on close.
        /// </summary>
        private void Logout()
        {
            Parameters.LogMessage(ResourceHelpers.GetLanguageText("opClo", Parameters.CultureInfoUsed));
            Parameters.Wb.CloseDossier();

            // SaveHisto reads ListErrorAndWarning and the current settings, so it runs here before
            // anything else is reset.
            if (Parameters.ChkParam1)
                SaveHisto();

            Parameters.Isloaded = false;

            // An empty or blank WorkingDirectory skips deletion even when ChkParam2 is true.
            if (!String.IsNullOrWhiteSpace(Parameters.WorkingDirectory) && Parameters.ChkParam2)
            {
                // Directory.GetFiles lists only top-level files, so subdirectories and their
                // contents remain.
                foreach (string file in Directory.GetFiles(Parameters.WorkingDirectory))   // Clean Working directory files
                    File.Delete(file);
            }
        }

        /// <summary>
        /// Reads def_linking.wbl line by line as KEY=value pairs into Parameters; a missing file
        /// leaves the current values unchanged, and SaveDefault writes the same keys.
        /// </summary>
        private void LoadDefault()
        {
            if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + @"/def_linking.wbl"))
                return;

            using (StreamReader sr = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + @"/def_linking.wbl"))
            {
                String line;
                String[] kvParam;

                while ((line = sr.ReadLine()) != null)
                {
                    // Only the text between the first and second '=' is used as the value, so
                    // values that contain '=' are stored with '~' instead (see CB_CORR).
                    kvParam = line.Split('=');

                    // Keys are compared in upper case, so "user=..." also matches; unknown keys
                    // are skipped, while a known key with no '=' throws IndexOutOfRangeException
                    // on kvParam[1].
                    switch (kvParam[0].ToUpper())
                    {
                        case "USER":
                            Parameters.Username = kvParam[1];
                            break;
                        case "PASSWORD":
                            // The stored value went through ProtectPassword in SaveDefault, so the
                            // two calls must stay paired for the password to round-trip.
                            Parameters.Password = WbLinkInterfaceNet8.MainWindow.UnprotectPassword(kvParam[1]);
                            break;
                        case "DOSSIER":
                            Parameters.Society = kvParam[1];
                            break;
                        case "BOOKYEAR":
                            Parameters.Bookyear = kvParam[1];
                            break;
                        case "DEFAULTPERIOD":
                            // int.Parse and Boolean.Parse below throw FormatException on a
                            // malformed value, and that exception leaves the constructor.
                            Parameters.DefaultPeriod = int.Parse(kvParam[1]);
                            break;
                        case "FILEFORMAT":
                            Parameters.FileFormat = int.Parse(kvParam[1]);
                            break;
                        case "DIRECTORY":
                            Parameters.WorkingDirectory = kvParam[1];
                            break;
                        case "LANGUAGE":
                            Parameters.LanguageInUse = kvParam[1];
                            break;
                        case "SAVERES":
                            Parameters.ChkParam0 = Boolean.Parse(kvParam[1]);
                            break;
                        case "HISTO":
                            Parameters.ChkParam1 = Boolean.Parse(kvParam[1]);
                            break;
                        case "DEL_QT":
                            Parameters.ChkParam2 = Boolean.Parse(kvParam[1]);
                            break;
                        case "CB_GEN":
                            Parameters.CbGen = (kvParam[1]);
                            break;
                        case "CB_TXT":
                            Parameters.CbTxt = (kvParam[1]);
                            break;
                        case "CB_CORR":
                            // Undoes the '=' to '~' swap from SaveDefault: a saved "CB_CORR=A~B"
                            // gives back CbCorr "A=B".
                            Parameters.CbCorr = kvParam[1].Replace('~','=');
                            break;
                        case "CB_FIELD":
                            Parameters.CbField = (kvParam[1]);
                            break;
                        case "CP_VATALT":
                            Parameters.ChkParam5 = Boolean.Parse(kvParam[1]);
                            break;
                        case "BP_RECLOCK":
                            Parameters.ChkParam6 = Boolean.Parse(kvParam[1]);
                            break;
                        case "DIR_IMP":
                            Parameters.ChkParam7 = Boolean.Parse(kvParam[1]);
                            break;
                    }
                }
            }
            // The saved BP_RECLOCK value is always replaced here: ChkParam6 ends false when
            // ChkParam7 is true and true otherwise.
            if (Parameters.ChkParam7)
            {
                Parameters.ChkParam6 = true;
                Parameters.ChkParam6 = false;
            }
            else
            {
                Parameters.ChkParam6 = true;
            }
        }

        /// <summary>
        /// Writes a tab-separated report to History\yyMMdd_HHmm.HIS, creating the folder if needed;
        /// closing at 14:05 gives a name ending _1405.HIS, and a second save in the same minute
        /// overwrites it.
        /// </summary>
        private void SaveHisto()
        {
            if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + @"\History"))
            {
                Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + @"\History");
            }

            using (StreamWriter sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"\History\" + DateTime.Now.ToString("yyMMdd_HHmm") + ".HIS"))
            {
                sw.WriteLine(ResourceHelpers.GetLanguageText("hisLayoutS001", Parameters.CultureInfoUsed));
                // Underlines each heading with as many dashes as the translated heading has
                // characters, so the rule fits every language.
                sw.WriteLine(new string('-', ResourceHelpers.GetLanguageText("hisLayoutS001", Parameters.CultureInfoUsed).Length));
                sw.WriteLine(ResourceHelpers.GetLanguageText("hisLayoutS002", Parameters.CultureInfoUsed) + "\t" + DateTime.Now.ToString("dd/MM/yyyy"));
                sw.WriteLine(ResourceHelpers.GetLanguageText("hisLayoutS003", Parameters.CultureInfoUsed) + "\t" + DateTime.Now.ToString("HH:mm"));
                sw.WriteLine(ResourceHelpers.GetLanguageText("hisLayoutS004", Parameters.CultureInfoUsed) + "\t" + Parameters.Username);
                sw.WriteLine(ResourceHelpers.GetLanguageText("hisLayoutS005", Parameters.CultureInfoUsed) + "\t" + Parameters.Society + "    (" + Parameters.FileName + " - " + Parameters.PathName + ")");
                sw.WriteLine(ResourceHelpers.GetLanguageText("hisLayoutS006", Parameters.CultureInfoUsed) + "\t" + Parameters.Bookyear);
                sw.WriteLine("");
                sw.WriteLine("");
                sw.WriteLine(ResourceHelpers.GetLanguageText("hisLayoutS007", Parameters.CultureInfoUsed));
                sw.WriteLine(new string('-', ResourceHelpers.GetLanguageText("hisLayoutS007", Parameters.CultureInfoUsed).Length));
                sw.WriteLine(ResourceHelpers.GetLanguageText("hisLayoutS008", Parameters.CultureInfoUsed) + "\t" + Parameters.DefaultPeriod.ToString());
                sw.WriteLine(ResourceHelpers.GetLanguageText("hisLayoutS010", Parameters.CultureInfoUsed) + "\t" + Parameters.FileFormat.ToString());
                sw.WriteLine(ResourceHelpers.GetLanguageText("hisLayoutS011", Parameters.CultureInfoUsed) + "\t" + Parameters.WorkingDirectory);
                sw.WriteLine("");
                sw.WriteLine("");
                sw.WriteLine(ResourceHelpers.GetLanguageText("hisLayoutS012", Parameters.CultureInfoUsed));
                sw.WriteLine(new string('-', ResourceHelpers.GetLanguageText("hisLayoutS012", Parameters.CultureInfoUsed).Length));
                sw.WriteLine("");
                sw.WriteLine("");
                sw.WriteLine(ResourceHelpers.GetLanguageText("hisLayoutS013", Parameters.CultureInfoUsed));
                sw.WriteLine(new string('-', ResourceHelpers.GetLanguageText("hisLayoutS013", Parameters.CultureInfoUsed).Length));

                // Entries with TypeError 0 are listed as errors and TypeError 1 as warnings below;
                // other values are not written.
                List<String> listErr = Parameters.ListErrorAndWarning.Where(x => x.TypeError == 0).Select(x => x.Message).ToList();
                for (int i = 0; i < listErr.Count(); i++)
                {
                    sw.WriteLine(listErr[i]);
                }
                sw.WriteLine("");
                sw.WriteLine("");
                sw.WriteLine(ResourceHelpers.GetLanguageText("hisLayoutS014", Parameters.CultureInfoUsed));
                sw.WriteLine(new string('-', ResourceHelpers.GetLanguageText("hisLayoutS014", Parameters.CultureInfoUsed).Length));

                List<String> listWarn = Parameters.ListErrorAndWarning.Where(x => x.TypeError == 1).Select(x => x.Message).ToList();
                for (int i = 0; i < listWarn.Count(); i++)
                {
                    sw.WriteLine(listWarn[i]);
                }
            }
        }

        /// <summary>
        /// Moves back one panel. Both buttons are disabled first, and the reentrancy flags block
        /// double clicks.
        /// </summary>
        private async void BtnPrevious_Click(object sender, RoutedEventArgs e)
        {
            if (nextInProgress || previousInProgress) return;
            previousInProgress = true;
            bNext.IsEnabled = false;
            bPrevious.IsEnabled = false;

            // Yielding at Render priority lets WPF repaint the disabled buttons before the
            // synchronous Navigate call runs.
            await Dispatcher.InvokeAsync(() => { }, System.Windows.Threading.DispatcherPriority.Render);

            // Navigate re-enables Previous through InitStandardScreen, except on panel 0, where
            // InitConnectionScreen disables it again.
            Navigate(-1);

            bNext.IsEnabled = true;
            previousInProgress = false;
        }

        /// <summary>
        /// Runs the action of the current panel, then moves forward only if it succeeded; the
        /// cursor and both buttons are locked while it runs.
        /// </summary>
        private async void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            if (nextInProgress || previousInProgress) return;
            nextInProgress = true;
            Cursor = Cursors.Wait;
            bNext.IsEnabled = false;
            bPrevious.IsEnabled = false;

            // Lets the wait cursor and the disabled buttons render before the possibly long step
            // runs on the UI thread.
            await Dispatcher.InvokeAsync(() => { }, System.Windows.Threading.DispatcherPriority.Render);

            // enableNext decides whether Next is usable after the step; isSuccess decides whether
            // the wizard advances.
            bool enableNext = false;
            bool isSuccess = true;

            // navigationIndex is not changed until Navigate runs at the end, so only one of the
            // following step blocks executes.
            if (navigationIndex == 0)
            {
                isSuccess = connectionUc.Login();
                enableNext = true;
            }
            if (navigationIndex == 1)
            {
                // After a successful test with one or more TypeError 0 entries, the wizard still
                // moves to panel 2 but Next stays disabled, so no import can start until the
                // errors are resolved and the user comes back through Previous.
                isSuccess = importationUc.Test();

                if (Parameters.ListErrorAndWarning.Where(x => x.TypeError == 0).Count() > 0)
                {
                    enableNext = false;
                }
                else
                {
                    enableNext = true;
                }
            }
            if (navigationIndex == 2)
            {
                // A backup to TxtBackup is taken before importing only when ChkParam8 is set.
                if (Parameters.ChkParam8)
                {
                    Parameters.Wb.Import.Backup(Parameters.TxtBackup, true);
                }
                isSuccess = resultUc.Import();
                enableNext = true;
            }
            // On the result panel Next acts as Finish: it logs out and jumps back to panel 0 (3 +
            // -3), ready for a new run.
            if (navigationIndex == 3)
            {
                Logout();
                Navigate(-3);
                enableNext = true;
            }
            else
            {
                // A failed step keeps the same panel, so the user can correct it and press Next
                // again.
                if (isSuccess)
                {
                    Navigate(1);
                }

                bPrevious.IsEnabled = true;
            }
            Cursor = Cursors.Arrow;
            bNext.IsEnabled = enableNext;
            nextInProgress = false;

            // Yields once more so the restored cursor and button states are painted.
            await Dispatcher.InvokeAsync(() => { }, System.Windows.Threading.DispatcherPriority.Render);

        }

        #endregion main button

        #region show

        private void HideSaveParamBtn()
        {
            bSaveParam.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The save-parameters button and the language combo are never shown together: showing one
        /// hides the other.
        /// </summary>
        private void DisplayParamBtn()
        {
            bSaveParam.Visibility = Visibility.Visible;
            HideLangue();
        }

        private void DisplayLangue()
        {
            CmbLangue.Visibility = Visibility.Visible;
            HideSaveParamBtn();
        }

        private void HideLangue()
        {
            CmbLangue.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Resets what every panel shares: the Next label, both optional controls hidden and
        /// Previous enabled; the panel-specific Init methods run after it and may override these.
        /// </summary>
        private void InitStandardScreen()
        {
            bNext.Content = ResourceHelpers.GetLanguageText("bNext", Parameters.CultureInfoUsed);
            HideSaveParamBtn();
            HideLangue();
            bPrevious.IsEnabled = true;
        }

        /// <summary>
        /// Panel 0 shows the language combo and disables Previous, since there is no earlier panel.
        /// </summary>
        private void InitConnectionScreen()
        {
            connectionUc.Visibility = Visibility.Visible;
            DisplayLangue();
            bPrevious.IsEnabled = false;
        }

        /// <summary>
        /// Only the information panel offers the save-parameters button.
        /// </summary>
        private void InitInformationScreen()
        {
            informationUc.Visibility = Visibility.Visible;
            DisplayParamBtn();
        }

        private void InitImportationScreen()
        {
            importationUc.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// On the last panel the Next button shows the bFinish text, matching the
        /// logout-and-restart action in BtnNext_Click.
        /// </summary>
        private void InitResultScreen()
        {
            bNext.Content = ResourceHelpers.GetLanguageText("bFinish", Parameters.CultureInfoUsed);
            resultUc.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Repaints the four-step progress bar: everything is reset to white and black, then the
        /// current step's border is filled blue and each connector before it is stroked blue.
        /// </summary>
        private void ColorProgressBar(int index)
        {
            SolidColorBrush colorBlue = new SolidColorBrush((Color)ColorConverter.ConvertFromString(blueColor));
            SolidColorBrush colorWhite = new SolidColorBrush(Colors.White);
            SolidColorBrush colorBlack = new SolidColorBrush(Colors.Black);

            //Set all to normal
            Border1.Background = colorWhite;
            // Resetting every element first means moving backwards clears highlights left by later
            // steps.
            Border1.BorderBrush = colorWhite;

            loginText.Foreground = colorBlack;
            LoginParam.Stroke = colorBlack;

            Border2.Background = colorWhite;
            Border2.BorderBrush = colorWhite;

            ParamText.Foreground = colorBlack;
            ParamTest.Stroke = colorBlack;

            Border3.Background = colorWhite;
            Border3.BorderBrush = colorWhite;

            TestText.Foreground = colorBlack;
            TestImportation.Stroke = colorBlack;

            Border4.Background = colorWhite;
            Border4.BorderBrush = colorWhite;

            ImporationText.Foreground = colorBlack;
            TestImportation.Stroke = colorBlack;

            ParamTest.Stroke = colorBlack;
            LoginParam.Stroke = colorBlack;


            if (index == 0)
            {
                Border1.Background = colorBlue;
                Border1.BorderBrush = colorBlue;
                loginText.Foreground = colorWhite;
            }
            // Connector strokes light up for steps already passed: at index 2, LoginParam and
            // ParamTest turn blue while TestImportation stays black.
            if (index > 0)
                LoginParam.Stroke = colorBlue;

            if (index == 1)
            {
                Border2.Background = colorBlue;
                Border2.BorderBrush = colorBlue;
                ParamText.Foreground = colorWhite;
            }
            if (index > 1)
                ParamTest.Stroke = colorBlue;

            if (index == 2)
            {
                Border3.Background = colorBlue;
                Border3.BorderBrush = colorBlue;
                TestText.Foreground = colorWhite;
            }
            if (index > 2)
                TestImportation.Stroke = colorBlue;

            if (index == 3)
            {
                Border4.Background = colorBlue;
                Border4.BorderBrush = colorBlue;
                ImporationText.Foreground = colorWhite;
            }
        }

        /// <summary>
        /// Moves navigationIndex by direction if the result stays within 0 to 3, then hides all
        /// panels and shows the target one; an out-of-range move does nothing, so from 0 a step of
        /// -1 changes nothing.
        /// </summary>
        private void Navigate(int direction)
        {
            if ((navigationIndex + direction) >= 0 && (navigationIndex + direction) < Enum.GetNames(typeof(panelUc)).Length)
            {
                navigationIndex += direction;
                connectionUc.Visibility = Visibility.Hidden;
                informationUc.Visibility = Visibility.Hidden;
                importationUc.Visibility = Visibility.Hidden;
                resultUc.Visibility = Visibility.Hidden;

                // Must run before the switch so that the panel-specific setup can override the
                // shared defaults.
                InitStandardScreen();

                ColorProgressBar(navigationIndex);

                switch (navigationIndex)
                {
                    case 0:
                        // Returning to the first panel resets the window title.
                        Parameters.Title = "Exact ObdaLin - WbLinkInterface";
                        InitConnectionScreen();
                        break;
                    case 1:
                        InitInformationScreen();
                        break;
                    case 2:
                        InitImportationScreen();
                        break;
                    case 3:
                        InitResultScreen();
                        break;
                }
            }
        }
        #endregion

        #region save&restore
        /// <summary>
        /// Save-parameters button handler: writes both the settings file and the
        /// conflict-resolution file, then confirms with a message.
        /// </summary>
        private void SaveParam(object sender, RoutedEventArgs e)
        {
            SaveDefault();
            SaveTestResolution();
            CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("msgParamSave", Parameters.CultureInfoUsed), null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
        }

        /// <summary>
        /// Overwrites def_linking.wbl with every key LoadDefault reads, so a saved setup is
        /// restored on the next start.
        /// </summary>
        private void SaveDefault()
        {
            this.Cursor = Cursors.Wait;
            using (StreamWriter outputFile = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"/def_linking.wbl"))
            {
                outputFile.WriteLine("USER=" + Parameters.Username);
                // Paired with UnprotectPassword in LoadDefault.
                outputFile.WriteLine("PASSWORD=" + WbLinkInterfaceNet8.MainWindow.ProtectPassword(Parameters.Password));
                outputFile.WriteLine("DOSSIER=" + Parameters.Society);
                outputFile.WriteLine("BOOKYEAR=" + Parameters.Bookyear);
                outputFile.WriteLine("DEFAULTPERIOD=" + Parameters.DefaultPeriod.ToString());
                outputFile.WriteLine("FILEFORMAT=" + Parameters.FileFormat.ToString());
                outputFile.WriteLine("DIRECTORY=" + Parameters.WorkingDirectory);
                outputFile.WriteLine("LANGUAGE=" + Parameters.LanguageInUse);
                outputFile.WriteLine("SAVERES=" + Parameters.ChkParam0.ToString());
                outputFile.WriteLine("HISTO=" + Parameters.ChkParam1.ToString());
                outputFile.WriteLine("CB_GEN=" + Parameters.CbGen);
                outputFile.WriteLine("CB_TXT=" + Parameters.CbTxt);
                // '=' is the key/value separator in this file, so it is swapped for '~' here and
                // restored on load.
                outputFile.WriteLine("CB_CORR=" + Parameters.CbCorr.Replace('=', '~'));
                outputFile.WriteLine("DEL_QT=" + Parameters.ChkParam2.ToString());
                outputFile.WriteLine("CB_FIELD=" + Parameters.CbField);
                outputFile.WriteLine("CP_VATALT=" + Parameters.ChkParam5.ToString());
                outputFile.WriteLine("BP_RECLOCK=" + Parameters.ChkParam6.ToString());
                outputFile.WriteLine("DIR_IMP=" + Parameters.ChkParam7.ToString());

            }
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Writes the current resolution of each listed error code to CONFLICTS.RES as binary
        /// code/resolution pairs; the constructor checks only whether this file exists.
        /// </summary>
        private void SaveTestResolution()
        {
            this.Cursor = Cursors.Wait;
            WbLinkInterfaceNet8.Model.TraitementError trait;
            // The file holds exactly these 18 codes, written in this order.
            string[] errMsgCode = { "ACC_MISS", "ACC_MOD", "TAB_MOD", "MEM_DIFF", "SEQ_RUPT", "DOC_NUM", "SAM_FIL", "OUT_DAT", "ANF_MOD", "ACN_MIS", "DOC_ANA", "CUR_ERR", "PER_CLO", "LANG_ERR", "FILE_REV", "OUT_BKY", "GLAN_INC", "VAT_LOCK" };

            using (FileStream fs = new FileStream(AppDomain.CurrentDomain.BaseDirectory + @"\CONFLICTS.RES", FileMode.OpenOrCreate))
            using (BinaryWriter binWriter = new BinaryWriter(fs))
            {
                for (int i = 0; i < errMsgCode.Length; i++)
                {
                    trait = new WbLinkInterfaceNet8.Model.TraitementError
                    {
                        ErrorCode = errMsgCode[i],
                        ErrorSoluce = Parameters.Wb.Import.ErrorCodes.Item(errMsgCode[i]).GetResolution
                    };

                    // Each pair is written as the code string followed by its resolution value
                    // from GetResolution.
                    binWriter.Write(trait.ErrorCode);
                    binWriter.Write(trait.ErrorSoluce);
                }
            }

            this.Cursor = Cursors.Arrow;
        }

        #endregion save&restore

        #region Languages

        /// <summary>
        /// Takes the culture name from the selected item's Tag (such as "en-US") and reapplies the
        /// language; with no selected item the current language is reapplied unchanged.
        /// </summary>
        private void CmbLangue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem cmbItem = CmbLangue.SelectedItem as ComboBoxItem;
            if (cmbItem != null)
            {
                Parameters.LanguageInUse = cmbItem.Tag.ToString();
            }

            SetLanguage();
        }

        /// <summary>
        /// Sets the language
        /// </summary>
        private void SetLanguage()
        {
            // Maps the culture name to a one-letter Lang option and a combo index: "fr-FR" gives
            // F/0, "en-US" gives E/1, and any other name falls to N/2.
            switch (Parameters.LanguageInUse)
            {
                case "fr-FR":
                    Parameters.Wb.Options.Lang = "F";
                    Parameters.SelectedIndexLanguage = 0;
                    break;

                case "en-US":
                    Parameters.Wb.Options.Lang = "E";
                    Parameters.SelectedIndexLanguage = 1;
                    break;

                default:
                    Parameters.Wb.Options.Lang = "N";
                    Parameters.SelectedIndexLanguage = 2;
                    break;
            }

            // Setting both cultures changes formatting and resource lookup for the UI thread; a
            // name that .NET does not recognise throws CultureNotFoundException here.
            System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo(Parameters.LanguageInUse);
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo(Parameters.LanguageInUse);

            // Refreshes the translated texts after the culture change.
            this.UpdateLanguage();
        }

        /// <summary>
        /// Looks up a translated text by key in Parameters.CultureInfoUsed, the same lookup the
        /// rest of the window uses.
        /// </summary>
        public string GetText(string key)
        {
            return ResourceHelpers.GetLanguageText(key, Parameters.CultureInfoUsed);
        }

        /// <summary>
        /// Updates the language.
        /// </summary>
        public void UpdateLanguage()
        {
            // Applies the texts for Parameters.CultureInfoUsed to the test element through
            // ResourceHelpers.
            ResourceHelpers.SetLanguageText(test, Parameters.CultureInfoUsed);
        }

        #endregion
    }
}
