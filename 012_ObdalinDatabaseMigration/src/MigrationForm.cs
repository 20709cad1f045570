/*
 * Runs a five-page wizard window that migrates data into a SQL Server database, showing one
 * user-control panel per page: intro checks, user-data selection, SQL connection, the migration
 * run, and a summary. One shared properties object is built from the registry, the program's ini
 * file and the command line. It is handed to each panel, and later changes to it are pushed back
 * out to every panel created so far. MoveTab drives the pages: it validates before leaving a page,
 * creates each panel the first time it is needed, and swaps which one is visible. Language can be
 * picked from the combo box or from entries added to the window's system menu; both routes set the
 * culture name and call UpdateLanguage.
 */
using System.Data.SqlClient;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using Obdalin.Database.Migration.Classes;
using Obdalin.Database.Migration.UserControls;

namespace Obdalin.Database.Migration
{
    public partial class MigrationForm : System.Windows.Forms.Form
    {
        // ****** APIs ******
        #region "API"

        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section,
        string key, string val, string filePath);

        /// <summary>
        /// Reads one value from an ini file into the caller's buffer; IniReadValue wraps it with a
        /// fixed 255-character buffer and an empty default.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section,
        string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Win32 command id of the system menu's Close entry; EnableCloseButton greys or restores
        /// it while a migration runs.
        /// </summary>
        private const uint SC_CLOSE = 0xF060;
        /// <summary>
        /// Zero means the menu item is found by its command id rather than its position, so a zero
        /// flag set already implies by-command lookup.
        /// </summary>
        private const uint MF_BYCOMMAND = 0x00000000;

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        /// <summary>
        /// Enable-state flags for EnableMenuItem; EnableCloseButton and EnableLanguageOptions
        /// combine grayed and disabled to block an item.
        /// </summary>
        private const uint MF_ENABLED = 0x00000000;
        private const uint MF_GRAYED = 0x00000001;
        private const uint MF_DISABLED = 0x00000002;

        /// <summary>
        /// Sets the enabled or greyed state of one menu item and is used here only on the system
        /// menu.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        /// <summary>
        /// Typed flags for AppendMenu and InsertMenu, so a plain text item and a separator can be
        /// told apart in the call.
        /// </summary>
        [Flags]
        private enum MenuFlags : uint
        {
            MF_STRING = 0x00000000,
            MF_SEPARATOR = 0x00000800 // Constante pour le séparateur
        }


        /// <summary>
        /// Command ids for the three language entries added to the system menu. The same values are
        /// stored as the Value of each combo box item, so WndProc, SetComboLanguageValue and the
        /// combo handler all translate between language and id with one set of numbers.
        /// </summary>
        private const uint IDM_LANG_EN = 1000;
        private const uint IDM_LANG_FR = 1001;
        private const uint IDM_LANG_NL = 1002;

        /// <summary>
        /// Adds an item or a separator at the end of a menu; OnLoad uses it to extend the window's
        /// system menu.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool AppendMenu(IntPtr hMenu, MenuFlags uFlags, uint uIDNewItem, string lpNewItem);


        [DllImport("user32.dll")]
        private static extern bool InsertMenu(IntPtr hMenu, uint uPosition, MenuFlags uFlags, uint uIDNewItem, string lpNewItem);
        #endregion



        /// <summary>
        /// Names the page indices that selectedTab walks through, from 0 to 4.
        /// </summary>
        private enum enumWizardPages
        {
            Introduction = 0,
            DBFSelection = 1,
            SQLConnection = 2,
            Migration = 3,
            Summary = 4
        }

        /// <summary>
        /// Panels are created lazily by MoveTab (the intro panel by MigrationForm_Load), so every
        /// use outside those spots checks them for null first.
        /// </summary>
        UC_MigrationStart introPanel;
        UC_MigrationState migrationPanel;
        UC_SqlConnectionInfo sqlConnectionPanel;
        UC_GetUserData userDataPanel;
        UC_Summary summaryPanel;
        /// <summary>
        /// Index of the visible page, kept in the range 0 to 4 by MoveTab.
        /// </summary>
        private int selectedTab = 0;
        /// <summary>
        /// Set when the command line supplies the users file, serial and org path, so the intro
        /// panel's inputs are locked.
        /// </summary>
        private bool mustLockControls = false;
        private bool needCreateGenericDB = false;

        /// <summary>
        /// One object shared by every panel; the form subscribes to its PropertyChanged to push
        /// changes back out to the panels.
        /// </summary>
        private SharedProperties _defaultProperties = new SharedProperties();
        private string ObdaLinInstallPath = "";
        private stObdaLinIni stObdalinIni = new stObdaLinIni();

        /// <summary>
        /// The culture information for localization.
        /// </summary>
        [Category("Custom)"), Description("The culture info to use for localization.")]
        internal CultureInfo CultureInfo { get; set; } = CultureInfo.CurrentCulture;

        /// <summary>
        /// The resource manager for the control.
        /// It is used to display the localized strings depending on the <see cref="CultureInfo"/> property.
        /// This property cannot be null and is initialized by default with the string table embedded in this assembly.
        /// </summary>
        internal ResourceManager rm = new ResourceManager("Obdalin.Database.Migration.Strings", typeof(UC_MigrationStart).Assembly);

        /// <summary>
        /// The default constructor chained to by the argument constructor, so everything set here
        /// happens before command-line parsing.
        /// </summary>
        public MigrationForm()
        {
            InitializeComponent();
            // The Finish button sits exactly over Next and copies its look; EnableFinishButton
            // then swaps which of the two is shown.
            buttonFinish.Location = buttonNext.Location;
            buttonFinish.BackColor = buttonNext.BackColor;
            buttonFinish.FlatStyle = buttonNext.FlatStyle;
            buttonFinish.ForeColor = buttonNext.ForeColor;
            buttonFinish.Visible = false;
            buttonFinish.Enabled = false;
            buttonPrev.Enabled = false;
            _defaultProperties.PropertyChanged += DefaultProperties_PropertyChanged;
            // Runs before the combo box is filled, so if the registry sets a language,
            // UpdateLanguage finds no items to select and the combo stays unselected until a later
            // UpdateLanguage call.
            ObdaLinInstallPath = ReadObdalinInstallPathFromRegistry();
            // Each item is an anonymous object whose Value is one of the system-menu ids, read
            // back through dynamic in SetComboLanguageValue and
            // comboLanguage_SelectedIndexChanged.
            comboLanguage.Items.Add(new { Text = "English", Value = IDM_LANG_EN });
            comboLanguage.Items.Add(new { Text = "Français", Value = IDM_LANG_FR });
            comboLanguage.Items.Add(new { Text = "Nederlands", Value = IDM_LANG_NL });
            comboLanguage.DisplayMember = "Text";
            comboLanguage.ValueMember = "Value";


        }

        /// <summary>
        /// Runs the default constructor first, then lets command-line values override the registry
        /// defaults it loaded.
        /// </summary>
        public MigrationForm(string[] Args) : this()
        {
            buttonPrev.Enabled = false;
            if (Args != null && Args.Length > 0)
            {

                //Check if some have been transmited
                ParseCommnandLineArguments(Args);
                // Locking applies only when all three values came from the command line; with any
                // one missing the user can still edit the intro fields.
                mustLockControls = !string.IsNullOrWhiteSpace(_defaultProperties.UsersFile) && !string.IsNullOrWhiteSpace(_defaultProperties.Serial) && !string.IsNullOrWhiteSpace(_defaultProperties.OrgPath);

            }
            // Called whether or not arguments were given, so the title, buttons and combo reflect
            // the chosen or defaulted culture.
            UpdateLanguage();

        }

        /// <summary>
        /// Accepts both "-key=value" and "-key value" forms and overwrites every field it owns, so
        /// values not given on the command line are reset to empty or default.
        /// </summary>
        private void ParseCommnandLineArguments(string[] Args)

        {
            // Case-insensitive keys, so "-Serial=1" and "-serial=1" land in the same entry; a
            // repeated key keeps its last value.
            Dictionary<string, string> paramList = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            foreach (string arg in Args)

            {

                int index = arg.IndexOf('=');

                // The '=' must be neither first nor last; for "--orgpath=C:\Org" the key becomes
                // "orgpath" and the value "C:\Org", while "x=" or "=x" fall to the spaced form.
                if (index > 0 && index < arg.Length - 1)

                {

                    string key = arg.Substring(0, index).TrimStart('-').ToLower();

                    string value = arg.Substring(index + 1);

                    paramList[key] = value;

                }

                else {
                    // Au cas où la syntaxe "-key value" est utilisée

                    int currentIndex = Array.IndexOf(Args, arg) + 1;

                    // In the spaced form the next token is taken as the value only if it does not
                    // start with a dash, so "-serial -usersfile f" stores no serial.
                    if (currentIndex < Args.Length && !Args[currentIndex].StartsWith("-"))

                    {

                        string key = arg.TrimStart('-').ToLower();

                        string value = Args[currentIndex];

                        paramList[key] = value;

                    }
                }

            }

            // Each known key is copied over; a missing key clears the field so MigrationForm_Load
            // later fills it from the ini or install path.
            if (paramList.ContainsKey("connectionstring"))
                _defaultProperties.ConnectionString = paramList["connectionstring"];
            else
                _defaultProperties.ConnectionString = "";
            if (paramList.ContainsKey("usersfile"))
                _defaultProperties.UsersFile = paramList["usersfile"];
            else
                _defaultProperties.UsersFile = "";
            if (paramList.ContainsKey("serial"))
                _defaultProperties.Serial = paramList["serial"];
            else
                _defaultProperties.Serial = "";

            if (paramList.ContainsKey("orgpath"))
                _defaultProperties.OrgPath = paramList["orgpath"];
            else
                _defaultProperties.OrgPath = "";

            // Without a language argument the culture falls back to "en", replacing any language
            // read from the registry in the constructor.
            if (paramList.ContainsKey("language"))
                _defaultProperties.CultureName = paramList["language"];
            else
                _defaultProperties.CultureName = "en";
            // The warning shown in OnLoad is skipped only when norcmessage is given as "true" in
            // any letter case; any other value keeps it.
            _defaultProperties.NoRCMessage = false;
            if (paramList.ContainsKey("norcmessage"))
                _defaultProperties.NoRCMessage = paramList["norcmessage"].ToLower() == "true";

            // Always reset here, so keeping the original is never turned on from the command line.
            _defaultProperties.KeepOriginal = false;
        }

        /// <summary>
        /// Fills in any of the users file, serial and org path still empty after parsing, then
        /// builds the intro panel with the result.
        /// </summary>
        private void MigrationForm_Load(object sender, EventArgs e)
        {
            // Ini values are read from the install path found in the registry; with no path, the
            // file looked for is "\Obdalin.ini".
            stObdalinIni = ReadObdalinIniFromInstallPath(ObdaLinInstallPath);
            if (string.IsNullOrWhiteSpace(_defaultProperties.UsersFile))
            {
                // The ini's UserPath is preferred as the folder to search; otherwise the install
                // folder is searched.
                if (string.IsNullOrWhiteSpace(stObdalinIni.UserPath))
                {
                    _defaultProperties.UsersFile = ObdaLinInstallPath;
                }
                else
                {
                    _defaultProperties.UsersFile = stObdalinIni.UserPath;
                }
                string _testPathUsers = Path.Combine(_defaultProperties.UsersFile, "users.dbf");
                string _testPathUsersData = Path.Combine(_defaultProperties.UsersFile, "users.data");
                // users.data wins over users.dbf when both exist; with neither, the users.dbf path
                // under the install folder is used even though it does not exist, leaving the
                // intro panel's checks to report it.
                if (File.Exists(_testPathUsersData))
                {
                    _defaultProperties.UsersFile = _testPathUsersData;
                }
                else if (File.Exists(_testPathUsers))
                {
                    _defaultProperties.UsersFile = _testPathUsers;
                }
                else
                {
                    _defaultProperties.UsersFile = ObdaLinInstallPath + "\\users.dbf";
                }
            }
            if (string.IsNullOrWhiteSpace(_defaultProperties.Serial))
            {
                _defaultProperties.Serial = stObdalinIni.Serial;
            }
            if (string.IsNullOrWhiteSpace(_defaultProperties.OrgPath))
            {
                // The org path default is the install path plus "\resources\org", set only when no
                // org path was passed in.
                string orgPath = ObdaLinInstallPath + "\\resources\\org";
                _defaultProperties.OrgPath = orgPath;

            }


            introPanel = new UC_MigrationStart(_defaultProperties);
            introPanel.UpdateDefaultData += Generic_UpdateDefaultData;
            introPanel.Location = new Point(2, 0);
            // Every panel uses this same position and size, so swapping visibility in DisplayPanel
            // shows them in one place.
            introPanel.Size = new Size(Width - 20, 360);
            introPanel.Visible = true;
            // Applies the lock worked out from the command line in the argument constructor.
            introPanel.LockControls(mustLockControls);
            Controls.Add(introPanel);




        }



        /// <summary>
        /// base.OnLoad raises the Load event first, so any Load handler runs before the system menu
        /// is extended and the warning is shown.
        /// </summary>
        protected override void OnLoad(EventArgs e)

        {
            base.OnLoad(e);

            // Récupérer le menu système

            IntPtr systemMenu = GetSystemMenu(this.Handle, false);

            // Ajouter un séparateur pour plus de clarté

            AppendMenu(systemMenu, MenuFlags.MF_SEPARATOR, 0, string.Empty);

            // Ajouter les entrées de langue

            AppendMenu(systemMenu, MenuFlags.MF_STRING, IDM_LANG_EN, "English");

            // The ids passed here are the ones WndProc matches against the WM_SYSCOMMAND wParam.
            AppendMenu(systemMenu, MenuFlags.MF_STRING, IDM_LANG_FR, "Français");

            AppendMenu(systemMenu, MenuFlags.MF_STRING, IDM_LANG_NL, "Nederlands");


            // Cancelling the warning closes the form while it is still loading; OK carries on to
            // the intro page.
            if (!_defaultProperties.NoRCMessage)
            {
                if (MessageBox.Show(rm.GetString("RcMessage"),
                    Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    Close();
                }
            }

        }

        /// <summary>
        /// Lets the base handle each message first, then watches system-menu commands for the added
        /// language entries.
        /// </summary>
        protected override void WndProc(ref Message m)

        {
            base.WndProc(ref m);

            // Interception des messages du menu

            if (m.Msg == 0x0112) // WM_SYSCOMMAND

            {

                // Commands other than the three language ids fall through the switch without
                // changing the culture.
                switch ((uint)m.WParam)

                {

                    case IDM_LANG_EN:

                        _defaultProperties.CultureName = "en";        // Changer la langue en anglais

                        UpdateLanguage();

                        break;

                    case IDM_LANG_FR:

                        _defaultProperties.CultureName = "fr";        // Changer la langue en français

                        UpdateLanguage();

                        break;
                    case IDM_LANG_NL:
                        _defaultProperties.CultureName = "nl";        // Changer la langue en nederlands
                        UpdateLanguage();
                        break;

                }

                // Runs for every system command, including move or minimise; it re-selects the
                // current language in the combo without raising its change event.
                SetComboLanguageValue(_defaultProperties.CultureName);
            }

        }
        /// <summary>
        /// Maps the culture name to a CultureInfo; any name other than "fr" or "nl", including null
        /// or "en", gives English. It then relabels the form and each panel already created.
        /// </summary>
        private void UpdateLanguage()
        {
            switch (_defaultProperties.CultureName)
            {
                case "fr":
                    CultureInfo = new CultureInfo("fr");
                    break;
                case "nl":
                    CultureInfo = new CultureInfo("nl");
                    break;
                case "en":
                    CultureInfo = new CultureInfo("en");
                    break;
                default:
                    CultureInfo = new CultureInfo("en");
                    break;

            }

            // The combo is set only when nothing is selected yet; later changes reach the combo
            // through WndProc or the combo itself, so the selection is already right.
            if (this.comboLanguage.SelectedIndex == -1)
                SetComboLanguageValue(CultureInfo.ToString());

            // The title is the plain localized title here; pages past the first add the serial
            // through AddLicenceInfoInTitle.
            Text = string.IsNullOrWhiteSpace(_defaultProperties.Serial) ? rm.GetString("applicationTitle", CultureInfo) : rm.GetString("applicationTitle", CultureInfo);
            this.buttonFinish.Text = rm.GetString("btnFinish", CultureInfo);
            this.buttonNext.Text = rm.GetString("btnNext", CultureInfo);
            this.buttonPrev.Text = rm.GetString("btnPrev", CultureInfo);
            if (introPanel != null) introPanel.UpdateLanguage();
            if (userDataPanel != null) userDataPanel.UpdateLanguage();
            if (sqlConnectionPanel != null) sqlConnectionPanel.UpdateLanguage();
            if (migrationPanel != null) migrationPanel.UpdateLanguage();
            if (summaryPanel != null) summaryPanel.UpdateLanguage();
        }
        /// <summary>
        /// Appends the serial after a dash, e.g. serial "12345" gives "&lt;title&gt; - 12345".
        /// </summary>
        private void AddLicenceInfoInTitle(string serial)
        {
            Text = rm.GetString("applicationTitle", CultureInfo) + " - " + serial;
        }
        private void ResetTitle()
        {
            Text = rm.GetString("applicationTitle", CultureInfo);
        }
        /// <summary>
        /// Panels that do not exist yet are skipped; they pick up the current values from the
        /// properties object passed to their constructor when MoveTab creates them.
        /// </summary>
        private void DefaultProperties_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (introPanel != null) introPanel.SetPropertiesInfo(_defaultProperties);
            if (userDataPanel != null) userDataPanel.SetPropertiesInfo(_defaultProperties);
            // The SQL panel only receives the connection string, not the whole properties object.
            if (sqlConnectionPanel != null) sqlConnectionPanel.SetConnectionString(_defaultProperties.ConnectionString);
            if (migrationPanel != null) migrationPanel.SetPropertiesInfo(_defaultProperties);
            if (summaryPanel != null) summaryPanel.SetPropertiesInfo(_defaultProperties);
        }
        /// <summary>
        /// Next stays disabled on the user-data page until at least one element is selected.
        /// </summary>
        private void GetUserData_SelectedElements(object? sender, EventArgs e)
        {
            buttonNext.Enabled = userDataPanel.elementsSelectedCount > 0;
        }
        /// <summary>
        /// Re-enables Close, tells the user the migration ended, and turns Prev and Next back on,
        /// undoing Migration_MigrationStarted.
        /// </summary>
        private void Migration_MigrationEnded(object? sender, EventArgs e)
        {
            EnableCloseButton(true);
            ShowCustomMessageBox(this, rm.GetString("msgMigrationFinish", CultureInfo));
            this.buttonPrev.Enabled = this.buttonNext.Enabled = true;
        }
        /// <summary>
        /// The panel raising the event passes a properties object as sender, which then replaces
        /// the form's shared object for later panels and pages.
        /// </summary>
        private void Generic_UpdateDefaultData(object? sender, EventArgs e)
        {
            _defaultProperties = (SharedProperties)sender;
        }
        /// <summary>
        /// Disables navigation and the Close command so the user cannot leave the page while the
        /// migration runs.
        /// </summary>
        private void Migration_MigrationStarted(object? sender, EventArgs e)
        {
            buttonPrev.Enabled = buttonNext.Enabled = false;
            EnableCloseButton(false);
        }
        private void UC_ShowMessage(object sender, String e)
        {
            ShowCustomMessageBox(this, e.ToString());
        }
        /// <summary>
        /// Greys out the system menu's Close command, or re-enables it, by command id.
        /// </summary>
        public void EnableCloseButton(bool enable)
        {
            if (!enable)
            {
                IntPtr hMenu = GetSystemMenu(this.Handle, false);
                EnableMenuItem(hMenu, SC_CLOSE, MF_GRAYED | MF_DISABLED);
            }
            else
            {
                IntPtr hMenu = GetSystemMenu(this.Handle, false);
                EnableMenuItem(hMenu, SC_CLOSE, MF_ENABLED);
            }

        }


        /// <summary>
        /// The three language entries and the combo are switched together, so the language can only
        /// change on pages where MoveTab re-enables them.
        /// </summary>
        public void EnableLanguageOptions(Boolean enable)
        {
            IntPtr hMenu = GetSystemMenu(this.Handle, false);
            uint enableFlag = MF_ENABLED;
            if (!enable) enableFlag = MF_GRAYED | MF_DISABLED;
            EnableMenuItem(hMenu, IDM_LANG_EN, enableFlag);
            EnableMenuItem(hMenu, IDM_LANG_FR, enableFlag);
            EnableMenuItem(hMenu, IDM_LANG_NL, enableFlag);
            // Afficher ou masquer le comboLanguage
            comboLanguage.Visible = enable;
        }

        /// <summary>
        /// Raised by the SQL panel's test request; the result is shown through the message box in
        /// TestSQLConnection.
        /// </summary>
        private void SQLConnection_Test(object? sender, EventArgs e)
        {
            TestSQLConnection();
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            MoveTab(-1);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            MoveTab(1);
        }

        /// <summary>
        /// Ends the whole application rather than just closing this form.
        /// </summary>
        private void btnFinish_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }
        /// <summary>
        /// Checks the SQL panel's settings and, on success, stores its connection string in the
        /// shared properties. Any failure, including the empty-login check, is caught, reported
        /// with the localized failure text, and returns false.
        /// </summary>
        bool TestSQLConnection()
        {
            bool retvalue = true;
            Tools tools = new Tools();
            SqlConnectionStringBuilder myConnect = sqlConnectionPanel.GetConnectionBuilder();
            try
            {
                // Auth type 1 requires a login, so an empty user id is rejected before any
                // connection attempt.
                if (sqlConnectionPanel.GetAuthType() == 1 && string.IsNullOrEmpty(myConnect.UserID)) throw new Exception("The login cannot be empty");
                // The check uses only server, user and password from the builder; the error text
                // comes from the helper's LastErrorMessage.
                if (!tools.checkConnection(myConnect.DataSource, myConnect.UserID, myConnect.Password))
                    throw new Exception(tools.LastErrorMessage);
                _defaultProperties.ConnectionString = myConnect.ConnectionString;
                retvalue = true;
            }
            catch (Exception checkSqlConnectionError)
            {
                ShowCustomMessageBox(this, rm.GetString("connectionFailed", CultureInfo) + " : " + checkSqlConnectionError.Message);
                retvalue = false;
            }
            return retvalue;
        }
        /// <summary>
        /// On the last page only Finish is shown; everywhere else Finish is hidden and Prev and
        /// Next are shown and enabled, leaving MoveTab to disable them per page.
        /// </summary>
        private void EnableFinishButton(Boolean enable)
        {
            buttonFinish.Visible = enable;
            buttonFinish.Enabled = enable;
            buttonNext.Enabled = !enable;
            buttonNext.Visible = !enable;
            buttonPrev.Enabled = !enable;
            buttonPrev.Visible = !enable;
        }
        /// <summary>
        /// Only direct child user controls are touched; every one whose Name differs is hidden, so
        /// exactly the named panel shows if it exists.
        /// </summary>
        private void DisplayPanel(string panelName)
        {
            foreach (Control c in Controls)
            {
                if (c is UserControl)
                {
                    if (c.Name == panelName)
                        c.Visible = true;
                    else
                        c.Visible = false;
                }
            }
        }
        /// <summary>
        /// Looks for a direct child user control with the given Name, letting MoveTab recreate a
        /// panel that was taken off the form.
        /// </summary>
        bool UCExists(string panelName)
        {
            foreach (Control c in Controls)
            {
                if (c is UserControl)
                {
                    if (c.Name == panelName)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Moves one page forward or back and prepares the page it lands on. Leaving page 0 first
        /// requires the intro checks to pass, and entering page 3 requires a good SQL connection,
        /// otherwise it steps back to page 2.
        /// </summary>
        private void MoveTab(int direction)
        {
            // The intro checks run whenever the move starts from page 0; since Prev is disabled
            // there, this in effect guards the first Next.
            if (selectedTab == 0)
            {
                
                // Stops at the first check that fails, leaving the page unchanged.
                if (!introPanel.TestUsersFile() || !introPanel.TestSerial() || !introPanel.TestOrgPath()) return;
                // If a generic database is needed but cannot be created, the user is told and the
                // page does not move.
                needCreateGenericDB = introPanel.NeedCreateGenericDB();
                if (needCreateGenericDB)
                {
                    if (!introPanel.CanCreateGenericDB())
                    {
                        ShowCustomMessageBox(this, rm.GetString("msgCreateGenericDB", CultureInfo));
                        return;
                    }
                    _defaultProperties.CreateGenericDB = true;
                }
                // Users are migrated only when the users file ends in .dbf (any case); a
                // users.data file turns user migration off.
                if (Path.GetExtension(_defaultProperties.UsersFile).Equals(".dbf", StringComparison.InvariantCultureIgnoreCase))
                {
                    _defaultProperties.MigrateUsers = true;
                }
                else
                {
                    _defaultProperties.MigrateUsers = false;
                }

            }



            selectedTab += direction;

            // Clamped to 0..4, so Next on the last page or Prev on the first stays where it is.
            if (selectedTab > 4)
            {
                selectedTab = 4;
            }
            if (selectedTab < 0)
            {
                selectedTab = 0;
            }
            if (selectedTab == 4)
            {
                EnableFinishButton(true);
            }
            else
            {
                EnableFinishButton(false);
            }
            // Language choice is blocked by default and re-enabled only on pages 0 and 1, so it
            // cannot change during the connection or migration pages.
            EnableLanguageOptions(false);
            switch (selectedTab)
            {

                case 0:
                    DisplayPanel(introPanel.Name);
                    buttonPrev.Enabled = false;
                    EnableLanguageOptions(true);
                    ResetTitle();
                    break;



                case 1:
                    // The panel is created on first visit or if it is no longer on the form;
                    // otherwise it is refreshed only when the users file or serial changed.
                    if (userDataPanel == null || !UCExists(userDataPanel.Name))
                    {
                        userDataPanel = new UC_GetUserData(_defaultProperties);
                        userDataPanel.SelectedElements += GetUserData_SelectedElements;
                        userDataPanel.UpdateDefaultData += Generic_UpdateDefaultData;
                        userDataPanel.Location = new Point(2, 0);
                        userDataPanel.Size = new Size(Width - 20, 360);
                        userDataPanel.Visible = false;
                        Controls.Add(userDataPanel);
                    }
                    else
                    {
                        if (_defaultProperties.UsersFile != userDataPanel.MyProperties.UsersFile || _defaultProperties.Serial != userDataPanel.MyProperties.Serial) userDataPanel.SetPropertiesInfo(_defaultProperties);
                    }
                    DisplayPanel(userDataPanel.Name);
                    // Restores the Next state from the current selection, since EnableFinishButton
                    // turned Next on.
                    buttonNext.Enabled = userDataPanel.elementsSelectedCount > 0;
                    AddLicenceInfoInTitle(_defaultProperties.Serial);
                    userDataPanel.SetPropertiesInfo(_defaultProperties);
                    EnableLanguageOptions(true);
                    break;
                // The SQL panel is created once; on later visits it keeps its fields and gets new
                // connection strings through DefaultProperties_PropertyChanged.
                case 2:


                    if (sqlConnectionPanel == null || !UCExists(sqlConnectionPanel.Name))
                    {
                        sqlConnectionPanel = new UC_SqlConnectionInfo(_defaultProperties);
                        sqlConnectionPanel.UpdateDefaultData += Generic_UpdateDefaultData;
                        sqlConnectionPanel.Location = new Point(2, 0);
                        sqlConnectionPanel.Size = new Size(Width - 20, 360);
                        sqlConnectionPanel.Visible = false;
                        sqlConnectionPanel.TestConnection += SQLConnection_Test;
                        Controls.Add(sqlConnectionPanel);
                    }

                    DisplayPanel(sqlConnectionPanel.Name);
                    break;
                case 3:
                    // The connection is retested before the migration page is built; on failure
                    // MoveTab(-1) takes selectedTab from 3 back to 2, with no intro checks since
                    // it does not start at 0.
                    if (TestSQLConnection())
                    {
                        if (migrationPanel == null || !UCExists(migrationPanel.Name))
                        {
                            migrationPanel = new UC_MigrationState(_defaultProperties);
                            migrationPanel.UpdateDefaultData += Generic_UpdateDefaultData;
                            migrationPanel.MigrationStarted += Migration_MigrationStarted;
                            migrationPanel.MigrationEnded += Migration_MigrationEnded;
                            migrationPanel.ShowMessage += UC_ShowMessage;
                            migrationPanel.Location = new Point(2, 0);
                            migrationPanel.Size = new Size(Width - 20, 360);
                            migrationPanel.Visible = true;
                            Controls.Add(migrationPanel);
                        }
                        DisplayPanel(migrationPanel.Name);
                        // Reads the selection from the user-data panel, which exists because the
                        // pages must be passed in order, then starts the migration; each entry to
                        // page 3 starts it again.
                        migrationPanel.LoadFolder(userDataPanel.GetElementsSelected(), _defaultProperties);
                        migrationPanel.StartMigrationTask();
                    }
                    else
                    {
                        MoveTab(-1);
                    }


                    break;
                case 4:


                    if (summaryPanel == null || !UCExists(summaryPanel.Name))
                    {
                        summaryPanel = new UC_Summary(_defaultProperties);
                        summaryPanel.UpdateDefaultData += Generic_UpdateDefaultData;
                        summaryPanel.Location = new Point(2, 0);
                        summaryPanel.Size = new Size(Width - 20, 360);
                        summaryPanel.Visible = true;
                        Controls.Add(summaryPanel);
                    }
                    DisplayPanel(summaryPanel.Name);
                    break;
            }
        }

        /// <summary>
        /// Closes the users table through the handle the user-data panel keeps, if its table object
        /// was opened.
        /// </summary>
        internal void ReleaseUsersExclu_UC_GetUserData()
        {
            if (userDataPanel.adsUsers != null)
                userDataPanel.adsUsers.CloseTable(userDataPanel.hdlUsersExclu);
        }
        /// <summary>
        /// Looks up the install path and last language, first under the current user's keys and
        /// else under the 32-bit view of the machine keys. A language found is applied at once
        /// through UpdateLanguage.
        /// </summary>
        private string ReadObdalinInstallPathFromRegistry()
        {
            string PathKey = string.Empty;
            string LastLanguageKey = string.Empty;
            Microsoft.Win32.RegistryKey? subKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\VB and VBA Program Settings\Obdalin\Installation");
            if (subKey != null)
            {
                PathKey = subKey.GetValue("MainPath").ToString();
                Microsoft.Win32.RegistryKey? subKeyAccounting = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\VB and VBA Program Settings\Obdalin\Accounting");
                if (subKeyAccounting != null)
                {
                    LastLanguageKey = subKeyAccounting.GetValue("LastLanguage")?.ToString() ?? string.Empty;
                }
            }
            if (subKey == null)
            {
                // Every subkey here is read in turn, so when several installs exist the last one
                // holding each value wins; missing values keep what was found earlier.
                string path = @"SOFTWARE\WOW6432Node\Obdalin\ObdaLin";
                subKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(path);
                if (subKey != null)
                {
                    string[] subKeyNames = subKey.GetSubKeyNames();
                    foreach (string subKeyName in subKeyNames)
                    {
                        Microsoft.Win32.RegistryKey? obdalinKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(path + "\\" + subKeyName);
                        {
                            if (obdalinKey != null)
                            {
                                PathKey = obdalinKey.GetValue("ObdalinPath")?.ToString() ?? PathKey;
                                LastLanguageKey = obdalinKey.GetValue("InstallationLanguage")?.ToString() ?? LastLanguageKey;
                            }
                        }
                    }
                }
            }
            // Language codes map "F" to French and "N" to Dutch; any other non-blank code gives
            // English, and a blank code leaves the culture unchanged.
            if (!string.IsNullOrWhiteSpace(LastLanguageKey))
            {
                switch (LastLanguageKey)
                {
                    case "F":
                        _defaultProperties.CultureName = "fr";
                        break;
                    case "N":
                        _defaultProperties.CultureName = "nl";
                        break;
                    default:
                        _defaultProperties.CultureName = "en";
                        break;
                }
                UpdateLanguage();
            }
            return PathKey;
        }
        /// <summary>
        /// Copies the Install and Fiduc sections of the ini file in the install folder into a new
        /// struct; missing keys or a missing file give empty strings.
        /// </summary>
        private stObdaLinIni ReadObdalinIniFromInstallPath(string installPath)
        {

            string iniFilePath = installPath + "\\Obdalin.ini";


            stObdaLinIni stObdalinIni = new stObdaLinIni();
            stObdalinIni.UserPath = IniReadValue("Install", "UserPath", iniFilePath);
            stObdalinIni.Serial = IniReadValue("Install", "Serial", iniFilePath);
            stObdalinIni.MachineCode = IniReadValue("Install", "MachineCode", iniFilePath);
            stObdalinIni.InstallCode = IniReadValue("Install", "InstallCode", iniFilePath);
            stObdalinIni.CheckSum = IniReadValue("Install", "CheckSum", iniFilePath);
            stObdalinIni.Fiduc_Name = IniReadValue("Fiduc", "Fiduc_Name", iniFilePath);
            stObdalinIni.Fiduc_Modules = IniReadValue("Fiduc", "Fiduc_Modules", iniFilePath);
            stObdalinIni.Fiduc_InstallCode = IniReadValue("Fiduc", "Fiduc_InstallCode", iniFilePath);
            stObdalinIni.Fiduc_CheckSum = IniReadValue("Fiduc", "Fiduc_CheckSum", iniFilePath);
            stObdalinIni.Fiduc_ValidyDate = IniReadValue("Fiduc", "Fiduc_ValidyDate", iniFilePath);
            return stObdalinIni;
        }
        /// <summary>
        /// Reads one key into a 255-character buffer, so longer values come back cut short; a
        /// missing key returns the empty default.
        /// </summary>
        public string IniReadValue(string Section, string Key, string iniFile)

        {

            StringBuilder SB = new StringBuilder(255);

            int i = GetPrivateProfileString(Section, Key, "", SB, 255, iniFile);

            return SB.ToString();

        }
        /// <summary>
        /// Holds the raw text of the ini's Install and Fiduc sections. It is filled only by
        /// ReadObdalinIniFromInstallPath.
        /// </summary>
        private struct stObdaLinIni
        {
            /// <summary>
            /// Fields stay null until ReadObdalinIniFromInstallPath assigns each one through its
            /// property.
            /// </summary>
            private string userPath;
            private string serial;
            private string machineCode;
            private string installCode;
            private string checkSum;
            private string fiduc_Name;
            private string fiduc_Modules;
            private string fiduc_InstallCode;
            private string fiduc_CheckSum;
            private string fiduc_ValidyDate;

            public string UserPath { get => userPath; set => userPath = value; }
            public string Serial { get => serial; set => serial = value; }
            public string MachineCode { get => machineCode; set => machineCode = value; }
            public string InstallCode { get => installCode; set => installCode = value; }
            public string CheckSum { get => checkSum; set => checkSum = value; }
            public string Fiduc_Name { get => fiduc_Name; set => fiduc_Name = value; }
            public string Fiduc_Modules { get => fiduc_Modules; set => fiduc_Modules = value; }
            public string Fiduc_InstallCode { get => fiduc_InstallCode; set => fiduc_InstallCode = value; }
            public string Fiduc_CheckSum { get => fiduc_CheckSum; set => fiduc_CheckSum = value; }
            public string Fiduc_ValidyDate { get => fiduc_ValidyDate; set => fiduc_ValidyDate = value; }
        }

        /// <summary>
        /// Shows the message modally over the given form and disposes the dialog once it closes.
        /// </summary>
        public void ShowCustomMessageBox(Form parentForm, string message)
        {
            using (CustomMessageBox messageBox = new CustomMessageBox(message))
            {
                messageBox.ShowDialog(parentForm);
            }
        }

        /// <summary>
        /// Selects the combo item matching a culture name; anything not "fr" or "nl" selects
        /// English.
        /// </summary>
        private void SetComboLanguageValue(string lang)
        {

            uint langValue;

            switch (lang.ToLower())
            {
                case "fr":
                    langValue = IDM_LANG_FR;
                    break;
                case "nl":
                    langValue = IDM_LANG_NL;
                    break;
                case "en":
                default:
                    langValue = IDM_LANG_EN;
                    break;
            }

            // Parcourir les items du ComboBox
            for (int i = 0; i < comboLanguage.Items.Count; i++)
            {

                // Value is the boxed id from the anonymous item, compared through dynamic against
                // the chosen id.
                if (((dynamic)comboLanguage.Items[i]).Value == langValue)
                {
                    // The change handler is detached around the selection so that setting the
                    // combo from code does not call UpdateLanguage a second time.
                    comboLanguage.SelectedIndexChanged -= comboLanguage_SelectedIndexChanged;
                    comboLanguage.SelectedIndex = i; // Sélectionner l'item correspondant
                    comboLanguage.SelectedIndexChanged += comboLanguage_SelectedIndexChanged;
                    break;
                }
            }
        }

        /// <summary>
        /// Maps the chosen item's id back to a culture name and relabels everything; an unknown id
        /// gives English.
        /// </summary>
        private void comboLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The dynamic value is boxed back to object so the constant case labels match it as a
            // boxed uint.
            switch ((object)((dynamic)this.comboLanguage.SelectedItem).Value)
            {

                case IDM_LANG_EN:
                    _defaultProperties.CultureName = "en";        // Changer la langue en anglais
                    break;

                case IDM_LANG_FR:
                    _defaultProperties.CultureName = "fr";        // Changer la langue en français
                    break;
                case IDM_LANG_NL:
                    _defaultProperties.CultureName = "nl";        // Changer la langue en nederlands
                    break;
                default:
                    _defaultProperties.CultureName = "en";        // Changer la langue en anglais
                    break;



            }
            UpdateLanguage();

        }
    }
}
