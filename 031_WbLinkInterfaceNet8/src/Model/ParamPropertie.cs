/*
 * Holds every value the wizard's windows bind to and owns the COM object they all call. Properties
 * written through Set raise PropertyChanged so bound controls refresh. Plain auto-properties
 * (FileName, the Cb* settings, the ChkParam flags, TxtBackup) raise nothing and are read or
 * written directly by the code that uses them. The COM object is created once per instance in the
 * constructor, so every window given the same instance shares one session. LogMessage appends a
 * timestamped line to a text file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;

namespace WbLinkInterfaceNet8.Model
{
    /// <summary>
    /// State shared by the wizard's window, its steps and popups (their DataContext), and the
    /// ObdalinObject API object they all drive.
    /// </summary>
    internal class ParamPropertie : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores the value and raises PropertyChanged on every call, even when the value is
        /// unchanged. CallerMemberName fills in the calling property's name, so Society's setter
        /// reports "Society" without passing it.
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Activator.CreateInstance throws if the COM class cannot be created, so construction
        /// fails instead of leaving Wb null.
        /// </summary>
        public ParamPropertie()
        {
            // The ObdalinObject COM server, created by its class id as the older window does.
            Wb = (FensaRia.ObdalinObject)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("B67F206D-2887-4898-89D8-8AD5691B6DF0")));
        }

        public FensaRia.ObdalinObject Wb { get; set; }

        /// <summary>
        /// title starts null, while the other five strings start as empty strings.
        /// </summary>
        private string title, username = "", password = "", society = "", bookyear = "", workingDirectory = "";
        private string languageInUse = "fr-FR";
        private int selectedIndexLanguage, defaultPeriod, fileFormat, selectedIndexCliFou;
        /// <summary>
        /// Each list starts empty. Assigning a new list through its property notifies bindings, but
        /// adding to or removing from the existing list does not, because List&lt;T&gt; raises no
        /// change events.
        /// </summary>
        private List<string> listSoc = new List<string>(), listBookyear = new List<string>(), listPeriod = new List<string>();
        private List<string> listCustomerOrigin = new List<string>(), listCustomerDest = new List<string>();
        private List<string> listSupplierOrigin = new List<string>(), listSupplierDest = new List<string>();
        private List<string> listAccountOrigin = new List<string>(), listAccountDest = new List<string>();
        private List<Error_Warning> listErrorAndWarning = new List<Error_Warning>();
        /// <summary>
        /// Both the error and warning filters start checked and enabled, and the
        /// show-without-resolution option starts false.
        /// </summary>
        private bool errorIsChecked = true, warningIsChecked = true, isErrorAndWarningEnabled = true, isShowWithoutResoChecked;
        /// <summary>
        /// The initializer "" applies only to txtInfo2; the other five fields of this declaration
        /// start null.
        /// </summary>
        private string tvaCode, resultTvaGuide, resultDateGuide, txtResult, txtInfo1, txtInfo2 = "";
        private DateTime? date;

        public string Title { get => title; set => Set(ref title, value); }
        public string Username { get => username; set => Set(ref username, value); }
        public string Password { get => password; set => Set(ref password, value); }
        public string Society { get => society; set => Set(ref society, value); }
        public string Bookyear { get => bookyear; set => Set(ref bookyear, value); }
        public string WorkingDirectory { get => workingDirectory; set => Set(ref workingDirectory, value); }
        public int DefaultPeriod { get => defaultPeriod; set => Set(ref defaultPeriod, value); }
        /// <summary>0 DBF, 1 TXT, 2 CSV, 3 SDF, 4 Cubic (CPTLNK).</summary>
        public int FileFormat { get => fileFormat; set => Set(ref fileFormat, value); }
        /// <summary>
        /// FileName, PathName and Isloaded are plain auto-properties, so assigning them raises no
        /// PropertyChanged.
        /// </summary>
        public string FileName { get; set; }
        public string PathName { get; set; }
        public bool Isloaded { get; set; }

        /// <summary>"fr-FR", "en-US" or "nl-BE".</summary>
        public string LanguageInUse { get => languageInUse; set => Set(ref languageInUse, value); }
        public int SelectedIndexLanguage { get => selectedIndexLanguage; set => Set(ref selectedIndexLanguage, value); }
        /// <summary>
        /// Builds a new CultureInfo on every read. A null or empty LanguageInUse falls back to
        /// fr-FR; any other value goes straight to the CultureInfo constructor.
        /// </summary>
        public CultureInfo CultureInfoUsed => new CultureInfo(string.IsNullOrEmpty(LanguageInUse) ? "fr-FR" : LanguageInUse);

        public List<string> ListSoc { get => listSoc; set => Set(ref listSoc, value); }
        public List<string> ListBookyear { get => listBookyear; set => Set(ref listBookyear, value); }
        public List<string> ListPeriod { get => listPeriod; set => Set(ref listPeriod, value); }

        // Cubic settings (CB_GEN, CB_TXT, CB_CORR) and the excluded fields (CB_FIELD).
        public string CbGen { get; set; } = "";
        public string CbTxt { get; set; } = "";
        public string CbCorr { get; set; } = "";
        public string CbField { get; set; } = "";

        // Options: 0 SAVERES, 1 HISTO, 2 DEL_QT, 5 CP_VATALT, 6 BP_RECLOCK, 7 DIR_IMP, 8 backup before import.
        public bool ChkParam0 { get; set; }
        public bool ChkParam1 { get; set; }
        public bool ChkParam2 { get; set; }
        public bool ChkParam5 { get; set; }
        public bool ChkParam6 { get; set; }
        public bool ChkParam7 { get; set; }
        public bool ChkParam8 { get; set; }
        /// <summary>
        /// TxtBackup starts empty and, like the Cb* and ChkParam* values above, raises no change
        /// notification.
        /// </summary>
        public string TxtBackup { get; set; } = "";

        public string TxtInfo1 { get => txtInfo1; set => Set(ref txtInfo1, value); }
        public string TxtInfo2 { get => txtInfo2; set => Set(ref txtInfo2, value); }
        public string TxtResult { get => txtResult; set => Set(ref txtResult, value); }

        public List<Error_Warning> ListErrorAndWarning { get => listErrorAndWarning; set => Set(ref listErrorAndWarning, value); }
        public bool ErrorIsChecked { get => errorIsChecked; set => Set(ref errorIsChecked, value); }
        public bool WarningIsChecked { get => warningIsChecked; set => Set(ref warningIsChecked, value); }
        public bool IsErrorAndWarningEnabled { get => isErrorAndWarningEnabled; set => Set(ref isErrorAndWarningEnabled, value); }
        public bool IsShowWithoutResoChecked { get => isShowWithoutResoChecked; set => Set(ref isShowWithoutResoChecked, value); }

        public List<string> ListCustomerOrigin { get => listCustomerOrigin; set => Set(ref listCustomerOrigin, value); }
        public List<string> ListCustomerDest { get => listCustomerDest; set => Set(ref listCustomerDest, value); }
        public List<string> ListSupplierOrigin { get => listSupplierOrigin; set => Set(ref listSupplierOrigin, value); }
        public List<string> ListSupplierDest { get => listSupplierDest; set => Set(ref listSupplierDest, value); }
        public List<string> ListAccountOrigin { get => listAccountOrigin; set => Set(ref listAccountOrigin, value); }
        public List<string> ListAccountDest { get => listAccountDest; set => Set(ref listAccountDest, value); }

        // Guide popup.
        public string TvaCode { get => tvaCode; set => Set(ref tvaCode, value); }
        public int SelectedIndexCliFou { get => selectedIndexCliFou; set => Set(ref selectedIndexCliFou, value); }
        /// <summary>
        /// Nullable, so the guide's date can stay unset.
        /// </summary>
        public DateTime? Date { get => date; set => Set(ref date, value); }
        public string ResultTvaGuide { get => resultTvaGuide; set => Set(ref resultTvaGuide, value); }
        public string ResultDateGuide { get => resultDateGuide; set => Set(ref resultDateGuide, value); }

        /// <summary>Appends a dated line to logFile.txt beside the executable (the file App starts).</summary>
        public void LogMessage(string message)
        {
            // Opens the file in append mode, creating it if missing, and disposes the writer after
            // one line, so each message is flushed before the method returns.
            using (StreamWriter sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "\\logFile.txt", true))
            {
                // DateTime.Now is formatted with the current thread culture, not CultureInfoUsed.
                sw.WriteLine($"{DateTime.Now}: {message}");
            }
        }
    }
}
