/*
 * Runs a pre-import test through the import object held in Parameters.Wb, then shows the resulting
 * warnings and fatal errors in a filterable list where the user picks a resolution for each
 * warning. Test configures the import step by step: an optional copy of VatAlt.dbf, field
 * exclusion, file format, link format, working directory and field mapping. It stops at the first
 * failing step with a message box; otherwise it reads the warnings and fatal errors into
 * Error_Warning items. Each time the control is shown the list is sorted and its counts are
 * written into the check boxes, and the check-box handlers hide or reorder items by TypeError (0
 * fatal error, 1 warning, 2 no-error placeholder). Choosing an entry in a resolution combo box
 * writes it back to the error code in Parameters.Wb, and all state is shared through the
 * Parameters object taken from the main window.
 */
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Collections.Generic;
using Obdalin.Intrastat.Interface;
using WbLinkInterfaceNet8.View.Popup;
using WbLinkInterfaceNet8.Helpers;
using WbLinkInterfaceNet8.Model;

namespace WbLinkInterfaceNet8.View.UserControlFolder
{
    /// <summary>
    /// Logique d'interaction pour ImportationUc.xaml
    /// </summary>
    public partial class ImportationUc : UserControl, IWBTranslate
    {
        /// <summary>
        /// Shared settings and import object taken from the main window; every handler here reads
        /// and writes it, and it becomes the DataContext once the control is loaded.
        /// </summary>
        internal ParamPropertie Parameters { get; set; }
        public ImportationUc()
        {
            InitializeComponent();
            // Requires the application's main window to be a MainWindow that already holds its
            // Parameters; otherwise the cast throws while the control is being built.
            Parameters = ((MainWindow)Application.Current.MainWindow).Parameters;
            Loaded += ImportationUc_Loaded;
            IsVisibleChanged += ImportationUc_IsVisibleChanged;
        }

        private void ImportationUc_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = Parameters;
        }

        /// <summary>
        /// Fires both when the control is shown and when it is hidden; only the shown case does
        /// work, refreshing order and counts each time the view appears.
        /// </summary>
        private void ImportationUc_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                if(Parameters.ListErrorAndWarning.Count > 0)
                {
                    // OrderByDescending on TypeError puts a placeholder (2) first, then warnings
                    // (1), then fatal errors (0), each group sorted by code name.
                    Parameters.ListErrorAndWarning = Parameters.ListErrorAndWarning.OrderByDescending(x => x.TypeError).ThenBy(x => x.Name).ToList();
                    // Resets the filter check boxes to the state where every entry is shown.
                    Parameters.IsShowWithoutResoChecked = false;
                    Parameters.ErrorIsChecked = true;
                    Parameters.WarningIsChecked = true;
                    Parameters.IsErrorAndWarningEnabled = true;
                    // Each label becomes the localized text plus a count, e.g. 3 warnings and 1
                    // error give the warning text followed by (3) and the error text followed by
                    // (1).
                    cbWarning.Content = $"{ResourceHelpers.GetLanguageText("cbWarning", Parameters.CultureInfoUsed)} ({Parameters.ListErrorAndWarning.Count(x => x.TypeError == 1).ToString()})";
                    cbError.Content = $"{ResourceHelpers.GetLanguageText("cbError", Parameters.CultureInfoUsed)} ({Parameters.ListErrorAndWarning.Count(x => x.TypeError == 0).ToString()})";
                }
                else
                {
                    // With no results, a single TypeError 2 item carrying the localized no-error
                    // text is added; the next time the control is shown the list has one item, so
                    // the branch above runs and both counts read (0).
                    Parameters.ListErrorAndWarning.Add(new Model.Error_Warning { Message = ResourceHelpers.GetLanguageText("tNoError", Parameters.CultureInfoUsed), TypeError = 2 });
                }
            }
        }
        /// <summary>
        /// Configures the import and runs its test. Returns false when a configuration step, the
        /// test call itself or any unexpected exception fails, after a message box and a log entry.
        /// Returns true otherwise, even when warnings or fatal errors were collected. Each failure
        /// path puts the cursor back to the arrow.
        /// </summary>
        internal bool Test()
        {
            long warningNbr = 0;
            string operatingMode = "";
            string txtFileFormat = "";
            // Registry subkeys tried in this order; the first one with a non-empty install path
            // wins.
            string[] versionVatalt = { "6.00", "5.50", "5.01", "5.00", "4.21", "4.20", "4.02", "4.01", "4.00", "3.51", "3.50", "3.00", "2.50", "2.20", "2.00", "1.60", "1.50", "1.40", "1.30", "1.21" };
            List<Error_Warning> errorsAndWarnings = new List<Error_Warning>();
            // A fresh list is attached to Parameters at the start of each test and is filled
            // further down.
            Parameters.ListErrorAndWarning = errorsAndWarnings;
            Parameters.LogMessage("Debut du test");
            try
            {
                // Optional step: copies the VatAlt.dbf found under the install path into the
                // working directory, overwriting any existing copy.
                if (Parameters.ChkParam5) // r cond : Facultatif
                {
                    Parameters.LogMessage(ResourceHelpers.GetLanguageText("copyingVatalt", Parameters.CultureInfoUsed));
                    for (int i = 0; i < versionVatalt.Length; i++)
                    {
                        // Registry.GetValue returns null when the subkey is missing and the passed
                        // default when the value is absent; the as-cast keeps either case empty,
                        // so the loop moves to the next subkey.
                        operatingMode = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\OBDALIN\Obdalin\" + versionVatalt[i], "ObdaLinPath", "") as string;
                        if (!string.IsNullOrEmpty(operatingMode))
                        {
                            break;
                        }
                    }
                    // The file is looked for in the install folder first, then in its import
                    // subfolder; if neither exists the path stays the bare folder and the check
                    // below skips the copy.
                    if (File.Exists(operatingMode + "\\VatAlt.dbf"))
                        operatingMode += "\\VatAlt.dbf";
                    else if (File.Exists(operatingMode + "\\import\\VatAlt.dbf"))
                        operatingMode += "\\import\\VatAlt.dbf";
                    if (!string.IsNullOrEmpty(operatingMode))
                    {
                        if (operatingMode.ToUpper().Contains("VATALT.DBF"))
                            File.Copy(operatingMode, Parameters.WorkingDirectory + "\\vatalt.dbf", true);
                    }
                }
                // Maps the numeric format to the text token passed to the import; values outside 0
                // to 4 leave the token empty.
                switch (Parameters.FileFormat) // mode d'exploitation
                {
                    case 0: // DBF
                        Parameters.LogMessage("format choisit :" + Parameters.FileFormat);
                        txtFileFormat = "DBF";
                        break;
                    case 1: // TXT
                        Parameters.LogMessage("format choisit :" + Parameters.FileFormat);
                        txtFileFormat = "TXT";
                        break;
                    case 2: // CSV
                        Parameters.LogMessage("format choisit :" + Parameters.FileFormat);
                        txtFileFormat = "CSV";
                        break;
                    case 3: // SDF
                        Parameters.LogMessage("format choisit :" + Parameters.FileFormat);
                        txtFileFormat = "SDF";
                        break;
                    case 4: // CPTLNK
                        Parameters.LogMessage("format choisit :" + Parameters.FileFormat);
                        txtFileFormat = "CPTLNK";
                        break;
                }
                // **** Import de ObdalinLink
                if (!string.IsNullOrEmpty(Parameters.CbField)) // Les champs exclus sont envoyés au fichier
                {
                    // The excluded-field string is rewritten before being handed to the import; a
                    // false return aborts the test.
                    string txtCBField = Parameters.CbField.Replace("CSFS", "CSF");
                    if (!Parameters.Wb.Import.SigFieldToExclude(txtCBField))
                    {
                        Parameters.LogMessage("Erreur lors de l'exclusion des champs. " + Parameters.Wb.LastErrorMessage);
                        CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("errFieldExclude",Parameters.CultureInfoUsed), "Error", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None);
                        Cursor = Cursors.Arrow;
                        return false;
                    }
                }
                // Text-type formats (0 to 3) need an explicit file format and the Obdalin link
                // format; CPTLNK (4) uses the Cubic link format instead.
                if (Parameters.FileFormat < 4) // On execute pas cette partie du code si le mode d'exploitation est en CPTLNK
                {
                    if (!Parameters.Wb.Import.FileFormat(txtFileFormat)) // L'allocation du format n'est pas validé
                    {
                        Parameters.LogMessage("Erreur lors de l'application du format. " + Parameters.Wb.LastErrorMessage);
                        CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("errFormatFile",Parameters.CultureInfoUsed), "Error", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None);
                        Cursor = Cursors.Arrow;
                        return false;
                    }
                    Parameters.Wb.Import.LinkFormat = FensaRia.FormatLink.wbObdalin;
                }
                else if (Parameters.FileFormat == 4) // Si le mode d'exploitation est CPTLNK
                    Parameters.Wb.Import.LinkFormat = FensaRia.FormatLink.wbCubic;
                // ***** Choix du fichier a importer
                Parameters.LogMessage("Le repertoire de travail est : (" + Parameters.WorkingDirectory + ")");
                // In CPTLNK mode the working directory is cleared of every .DBF and .CDX file
                // except EXPMATCH.DBF, which is renamed to .TMP so the *.DBF sweep misses it, then
                // renamed back.
                if (Parameters.FileFormat == 4)
                {
                    if (File.Exists(Parameters.WorkingDirectory + "\\EXPMATCH.DBF"))
                    {
                        File.Move(Parameters.WorkingDirectory.ToUpper() + "\\expmatch.dbf", Parameters.WorkingDirectory.ToUpper() + "\\EXPMATCH.TMP");
                        Parameters.LogMessage($"Le fichier EXPMATCH a ete transformer en .tmp");
                    }
                    // A failure while deleting is swallowed, so the sweep stops at the first file
                    // that cannot be deleted and the remaining files stay; the restore step below
                    // still runs.
                    try
                    {
                        foreach (string f in Directory.GetFiles(Parameters.WorkingDirectory, "*.DBF"))
                        {
                            File.Delete(f);
                            Parameters.LogMessage($"Les fichiers dbf ont ete supprime du directory");
                        }
                        foreach (string f in Directory.GetFiles(Parameters.WorkingDirectory, "*.CDX"))
                        {
                            File.Delete(f);
                            Parameters.LogMessage($"Les fichiers cdx ont ete supprime du directory");
                        }
                    }
                    catch (Exception) { }
                    if (File.Exists(Parameters.WorkingDirectory.ToUpper() + "\\EXPMATCH.TMP"))
                    {
                        File.Move(Parameters.WorkingDirectory.ToUpper() + "\\EXPMATCH.TMP", Parameters.WorkingDirectory.ToUpper() + "\\EXPMATCH.DBF");
                        Parameters.LogMessage($"Le fichier EXPMATCH a ete transformer en .dbf");
                    }
                }
                // The working directory is handed to the import only after any cleanup above, so
                // the import sees the cleaned directory.
                if (!Parameters.Wb.Import.Directory(Parameters.WorkingDirectory))
                {
                    Parameters.LogMessage("Erreur lors de l'assignation du directory. " + Parameters.Wb.LastErrorMessage);
                    CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("errDir",Parameters.CultureInfoUsed), "Error", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None);
                    Cursor = Cursors.Arrow;
                    return false;
                }
                if (Parameters.FileFormat == 4) // Si le mode d'exploitation est "Cpt Link"
                {
                    Parameters.LogMessage(ResourceHelpers.GetLanguageText("logField",Parameters.CultureInfoUsed));
                    // Only CPTLNK needs the field correspondence from CbCorr; the other formats
                    // skip this step.
                    if (!Parameters.Wb.Import.SigParamFieldLink(Parameters.CbCorr))
                    {
                        Parameters.LogMessage("Erreur lors de l'assignation de la correspondance. " + Parameters.Wb.LastErrorMessage);
                        CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("errField",Parameters.CultureInfoUsed), "Error", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None);
                        Cursor = Cursors.Arrow;
                        return false;
                    }
                }
                Parameters.LogMessage("resolution appliquée");
                //*****On lance le test de l'importation
                Parameters.LogMessage("Debut de la fonction test");
                // Clears anything added earlier in this run, so only the results of the test call
                // below are listed.
                errorsAndWarnings.Clear();

                if (!Parameters.Wb.Import.test()) // si la fonction test renvoi une erreur
                {
                    List<string> reso = new List<string>();
                    reso.Add(ResourceHelpers.GetLanguageText("errResolution",Parameters.CultureInfoUsed));
                    CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("errTest",Parameters.CultureInfoUsed), "Critical", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None);
                    // A failing test produces a single fatal entry carrying the import's last
                    // error message and a disabled resolution list holding one localized text.
                    errorsAndWarnings.Add(new Error_Warning { Message = Parameters.Wb.LastErrorMessage, Resolution = reso, IsEnabled = false, SelectedIndex = 0, Source = "pack://application:,,,/avertissement.png", TypeError = 0 });
                    Cursor = Cursors.Arrow;
                    Parameters.LogMessage("Erreur lors du test. " + Parameters.Wb.LastErrorMessage);
                    return false;
                }
                else
                {
                    // Both branches read the warning count the same way, whichever side of version
                    // 6.00.460 the DLL is on.
                    if (DLLVersionGreaterThan("6.00.460"))
                    {
                        Parameters.LogMessage($"Warnings: {Parameters.Wb.Import.Warnings.Count().ToString()}");
                        warningNbr = Parameters.Wb.Import.Warnings.Count();
                    }
                    else
                    {
                        Parameters.LogMessage($"Warnings: {Parameters.Wb.Import.Warnings.Count().ToString()}");
                        warningNbr = Parameters.Wb.Import.Warnings.Count();
                    }
                    Parameters.LogMessage("Gestion des combobox de resolution des warnings");
                    // Warnings are read through 1-based indices up to the count; an exception on
                    // one warning skips only that warning.
                    for (short i = 1; i <= warningNbr; i++) // Résolution des warnings
                    {
                        try
                        {
                            List<string> reso = new List<string>();
                            int selectedIndex = 0;
                            string warningPath = "pack://application:,,,/Images/avertissement.png";
                            string code;
                            string desc;
                            int resolution;
                            if (DLLVersionGreaterThan("6.00.460"))
                            {
                                code = Parameters.Wb.Import.Warnings.Item(i).code.Trim(); // Récupère le code d'erreur.
                                desc = Parameters.Wb.Import.ErrorCodes.Item(code).Description.Trim(); // Récupère la description de l'erreur.
                                desc += " (" + Parameters.Wb.Import.Warnings.Item(i).Param.Trim() + ")"; // Récupère le paramètre problématique, s'il y en a un
                                resolution = Parameters.Wb.Import.ErrorCodes.Item(code).GetResolution;
                            }
                            else
                            {
                                code = Parameters.Wb.Import.Warnings.Item(i).code.Trim(); // Récupère le code d'erreur.
                                desc = Parameters.Wb.Import.ErrorCodes.Item(code).Description.Trim(); // Récupère la description de l'erreur.
                                desc += " (" + Parameters.Wb.Import.Warnings.Item(i).Param.Trim() + ")"; // Récupère le paramètre problématique, s'il y en a un
                                resolution = Parameters.Wb.Import.ErrorCodes.Item(code).GetResolution;
                            }
                            // AllowableActions is a comma-separated list of action names; each
                            // name is tagged with its numeric id from ReturnErrorIdx, e.g.
                            // WBACCEPT becomes WBACCEPT_1, and an unknown name gets _-1.
                            string[] solution = Parameters.Wb.Import.ErrorCodes.Item(code.Trim()).AllowableActions.Split(','); // Récupère les actions possibles pour résoudre cette erreur
                            foreach (var txtSoluce in solution)
                            {
                                selectedIndex = ReturnErrorIdx(txtSoluce); // Renvoi l'id de la solution
                                reso.Add(txtSoluce + "_" + selectedIndex); // Ajout de la solution a la liste
                            }
                            // The To Resolve entry is appended last with id 0, so every warning
                            // offers it.
                            reso.Add("To Resolve_0");
                            // Picks the first entry whose text contains an underscore followed by
                            // the current resolution id, e.g. resolution 2 selects WBREPLACE_2. An
                            // allowed action with id 0 is found before the appended To Resolve. If
                            // nothing matches, FirstOrDefault gives null and IndexOf returns -1.
                            selectedIndex = reso.IndexOf(reso.Where(x => x.Contains("_" + resolution.ToString())).FirstOrDefault()); // Renvoi l'id de la solution choisie
                            // Iterates over a copy so the list can be rewritten in place;
                            // everything from the first underscore on is cut, so WBREPLACE_2
                            // becomes WBREPLACE.
                            foreach (var items in reso.ToList()) // enleve le "ID"
                            {
                                int row_index = reso.IndexOf(items);
                                reso[row_index] = ReplaceEndOfString(items, '_', "");
                            }
                            // Warnings are enabled so their resolution combo box can be changed;
                            // Name keeps the code used later to write the choice back.
                            errorsAndWarnings.Add(new Error_Warning { Message = desc, Name = code, Resolution = reso, IsEnabled = true, SelectedIndex = selectedIndex, Source = warningPath, TypeError = 1 });
                        }
                        catch { }
                    }
                    if (DLLVersionGreaterThan("6.00.460"))
                    {
                        // The same count variable is reused for the fatal error count.
                        warningNbr = Parameters.Wb.Import.FatalErrors.Count(); // Récupère le nombre d'erreur
                    }
                    else
                    {
                        warningNbr = Parameters.Wb.Import.FatalErrors.Count(); // Récupère le nombre d'erreur
                    }
                    Parameters.LogMessage($"Erreurs fatals: {warningNbr.ToString()}");
                    Parameters.LogMessage("Gestion des combobox de resolution des erreurs fatals");
                    // Fatal errors are read like warnings, but each entry gets a disabled list
                    // with one localized text and offers no resolution choice.
                    for (short i = 1; i <= warningNbr; i++) // Résolution des erreurs fatales
                    {
                        try
                        {
                            string code = Parameters.Wb.Import.FatalErrors.Item(i).code.Trim(); // Récupère le code d'erreur 
                            string desc = Parameters.Wb.Import.ErrorCodes.Item(code).Description.Trim(); // Récupère la description de l'erreur
                            desc += " (" + Parameters.Wb.Import.FatalErrors.Item(i).Param.Trim() + ")"; // Récupère le paramètre problématique, s'il y en a un
                            List<string> reso = new List<string>();
                            string fatalPath = "pack://application:,,,/Images/annuler.png";
                            reso.Add(ResourceHelpers.GetLanguageText("errResolution",Parameters.CultureInfoUsed));
                            errorsAndWarnings.Add(new Error_Warning { Message = desc, Name = code, Resolution = reso, IsEnabled = false, SelectedIndex = 0, Source = fatalPath, TypeError = 0 });
                        }
                        catch { }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception escaping the steps above, including the registry lookup, the file
                // operations and the import calls, ends the test with false.
                Parameters.LogMessage("Erreur lors de l'importation. " + e.Message + " " + Parameters.Wb.LastErrorMessage);
                CenterMessageBox.ShowMessage(ResourceHelpers.GetLanguageText("errImport",Parameters.CultureInfoUsed), "Critical", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None);
                Cursor = Cursors.Arrow;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Compares the import DLL version with the given one using System.Version and is true only
        /// when strictly greater: against 6.00.460, a DLL at 6.0.461 gives true and 6.0.460 gives
        /// false. A version text that Version cannot parse throws.
        /// </summary>
        private bool DLLVersionGreaterThan(string version)
        {
            Version currentVersion = new Version(Parameters.Wb.GetDllVersion());
            Version minimumVersion = new Version(version);
            return currentVersion.CompareTo(minimumVersion) > 0;
        }
        /// <summary>
        /// Maps an action name, ignoring case, to its numeric id; both the DLL token and the
        /// displayed To Resolve text give 0, and any other name gives -1.
        /// </summary>
        private int ReturnErrorIdx(string txtSoluce)
        {
            switch(txtSoluce.ToUpper())
            {
                case "WBTORESOLVE":
                case "TO RESOLVE":
                    return 0;
                case "WBACCEPT":
                    return 1;
                case "WBREPLACE":
                    return 2;
                case "WBBLANKRECORD":
                    return 3;
                case "WBIGNORE":
                    return 4;
                case "WBDONTCOPY":
                    return 5;
                case "WBERASEALL":
                    return 6;
                case "WBINFORMATION":
                    return 7;
                default:
                    return -1;
            }
        }
        /// <summary>
        /// Cuts the string at the first occurrence of the character and appends the replacement,
        /// e.g. ("WBACCEPT_1", '_', "") gives WBACCEPT.
        /// </summary>
        private string ReplaceEndOfString(string input, char character, string replacement)
        {
            int index = input.IndexOf(character);
            if (index >= 0)
            {
                return input.Substring(0, index) + replacement;
            }
            return input; // Retourne la chaîne inchangée si le caractère n'est pas présent.
        }
        #region private void CmbResolution_SelectionChanged(object sender, SelectionChangedEventArgs e)
        /// <summary>
        /// Raised by each row's resolution combo box; the row's Error_Warning is its DataContext,
        /// and the selected item is the stripped action name.
        /// </summary>
        private void CmbResolution_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Parameters.LogMessage("Resolution changee");
            if (sender is ComboBox comboBox)
            {
                object dataContext = comboBox.DataContext;
                // Si le DataContext est votre classe custom, récupérer la chaîne sélectionnée
                if (dataContext is Error_Warning currentErrorWarning)
                {
                    if (comboBox.SelectedItem is string selectedResolution)
                    {
                        if (currentErrorWarning.Name is not null)
                        {
                            // The text shown in the list is mapped back to its id through
                            // ReturnErrorIdx, so the displayed strings must match its case labels
                            // ignoring case; "To Resolve" maps to 0.
                            Parameters.Wb.Import.ErrorCodes.Item(currentErrorWarning.Name).SetResolution = (FensaRia.TypeSolution)ReturnErrorIdx(selectedResolution);
                            Parameters.LogMessage("Resolution apppliquée " + (FensaRia.TypeSolution)ReturnErrorIdx(selectedResolution));
                            // Every listed entry with the same code gets the same selected index,
                            // because the resolution is stored on the error code rather than on a
                            // single warning.
                            foreach (var item in Parameters.ListErrorAndWarning.Where(x => x.Name == currentErrorWarning.Name))
                            {
                                item.SelectedIndex = item.Resolution.IndexOf(selectedResolution);
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region bool
        /// <summary>
        /// When checked, both type filters are switched off and disabled, and only entries whose
        /// current choice is To Resolve stay visible; entries without a To Resolve option are
        /// hidden. When unchecked, the filters are re-enabled and checked and every entry is shown
        /// again.
        /// </summary>
        private void CbShowOnlyWihtoutReso_Checked(object sender, RoutedEventArgs e)
        {
            if (Parameters.IsShowWithoutResoChecked)
            {
                {
                    foreach (var x in Parameters.ListErrorAndWarning)
                    {
                        Parameters.IsErrorAndWarningEnabled = false;
                        Parameters.ErrorIsChecked = false;
                        Parameters.WarningIsChecked = false;

                        if (x.Resolution.Contains("To Resolve") && x.SelectedIndex == x.Resolution.IndexOf("To Resolve"))
                        {
                            x.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            x.Visibility = Visibility.Collapsed;
                        }
                    }
                };
            }
            else
            {
                Parameters.IsErrorAndWarningEnabled = true;
                Parameters.ErrorIsChecked = true;
                Parameters.WarningIsChecked = true;
                foreach (var x in Parameters.ListErrorAndWarning)
                {
                    x.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Shows or hides the fatal errors (TypeError 0) without touching the visibility of other
        /// entries.
        /// </summary>
        private void CbShowOnlyError_Checked(object sender, RoutedEventArgs e)
        {
            if (Parameters.ErrorIsChecked)
            {
                if (!Parameters.WarningIsChecked) // Si le chckbox text est pas check alors Ondevra juste trier les erreurs par le dessus
                    Parameters.ListErrorAndWarning = Parameters.ListErrorAndWarning.OrderByDescending(x => x.TypeError == 0).ToList();
                foreach (var item in Parameters.ListErrorAndWarning.Where(x => x.TypeError == 0)) // Verifie a chaque erreur
                {
                    item.Visibility = Visibility.Visible; // Affiche les erreurs
                }
            }
            else
            {
                foreach (var item in Parameters.ListErrorAndWarning.Where(x => x.TypeError == 0))
                {
                    item.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Shows or hides warnings (TypeError 1). When errors are also shown, the list is reordered
        /// so warnings come first when they are switched on, and errors come first when warnings
        /// are switched off.
        /// </summary>
        private void CbShowOnlyWarning_Checked(object sender, RoutedEventArgs e)
        {
            if (Parameters.WarningIsChecked)
            {
                if (Parameters.ErrorIsChecked)
                    Parameters.ListErrorAndWarning = Parameters.ListErrorAndWarning.OrderByDescending(x => x.TypeError == 1).ToList();
                foreach (var item in Parameters.ListErrorAndWarning.Where(x => x.TypeError == 1))
                {
                    item.Visibility = Visibility.Visible;
                }
            }
            else
            {
                if (Parameters.ErrorIsChecked)
                    Parameters.ListErrorAndWarning = Parameters.ListErrorAndWarning.OrderByDescending(x => x.TypeError == 0).ToList();
                foreach (var item in Parameters.ListErrorAndWarning.Where(x => x.TypeError == 1))
                {
                    item.Visibility = Visibility.Collapsed;
                }
            }
        }
        #endregion
        #region virtual
        /// <summary>
        /// Part of IWBTranslate: looks up the localized text for the key in the culture held by
        /// Parameters.
        /// </summary>
        public string GetText(string key)
        {
            return ResourceHelpers.GetLanguageText(key, Parameters.CultureInfoUsed);
        }
        public void UpdateLanguage()
        {
            // Relabels the controls under ImportationGrid for the culture held by Parameters.
            ResourceHelpers.SetLanguageText(ImportationGrid, Parameters.CultureInfoUsed);
        }
        #endregion
    }
}
