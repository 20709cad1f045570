/*
 * Shows and runs a database migration as a grid with one row per step, whose Status, Folder and
 * Details columns are addressed by index 0, 1 and 2. LoadFolder fills the grid with Waiting rows
 * in a fixed order: an optional generic database row, an optional users row, then one row per
 * folder. StartMigrationTask opens a timestamped log file and runs StartMigration on a background
 * task, which works through those rows in the same order and keeps the current row in
 * actualMigrationIndex. The handlers wired onto each worker object read that index to update the
 * current row and write to the shared log stream. Status changes go through UpdateNbr to the UI
 * thread, where UpdateCounter adjusts the per-status counts shown on the four filter checkboxes.
 * The log must be opened by CreateLogFile before any WriteLog, and MyEndMigration closes it
 * through CloseLog.
 */
using System.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Obdalin.Database.Migration.Classes;
using static Obdalin.Database.Migration.UserControls.UC_MigrationState;

namespace Obdalin.Database.Migration.UserControls
{
    /// <summary>
    /// The migration state window
    /// </summary>
    public class UC_MigrationState : UserControl
    {

	/// <summary>
	/// Current migration state
	/// </summary>
	public enum Status
        {
            /// <summary>
            /// The grid's Status cell stores a boxed value of this enum, which CellFormatting casts
            /// back and the filter handlers compare by name.
            /// </summary>
            Waiting = 0,
            Running = 1,
            Completed = 2,
            Failed = 3
        }

        #region members
        /// <summary>
        /// Set by LoadFolder and walked by StartMigration in the same order, so each folder lines
        /// up with the grid row added for it after any leading generic-database and users rows.
        /// </summary>
        private List<FolderInformation> myFolderArray;
        /// <summary>
        /// Holds the task that StartMigrationTask creates for StartMigration; it is started but
        /// never awaited in this class.
        /// </summary>
        private Task MigrationTask;
        /// <summary>
        /// Log stream opened by CreateLogFile, written by WriteLog and closed by CloseLog; it must
        /// be open before the first WriteLog call.
        /// </summary>
        private FileStream fs;
        /// <summary>
        /// Set by UpdateLanguage from usedProperties.CultureName and passed to every localized
        /// resource lookup that takes a culture.
        /// </summary>
        [Category("Custom)"), Description("The culture info to use for localization.")]
        public CultureInfo CultureInfo { get; set; } = CultureInfo.CurrentCulture;
        #endregion
        // resources
        private ResourceManager rm = new ResourceManager("Obdalin.Database.Migration.Strings", typeof(UC_MigrationStart).Assembly);

        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private Label lblInformation;
        private DataGridView dataGridViewMigration;
        private Button btnlogfile;
        private CheckBox chkWaiting;
        private CheckBox chkRunning;
        private CheckBox chkCompleted;
        private CheckBox chkFailed;

        //evénement de fin de migration global
        public event EventHandler MigrationStarted;
        /// <summary>
        /// Raised by MyEndMigration with this control as sender, and by SetDefaultPropertiesInfo
        /// with usedProperties as sender, both on the UI thread.
        /// </summary>
        public event EventHandler MigrationEnded;
        public event EventHandler MyMigrationEnded;
        public event EventHandler UpdateDefaultData;
        /// <summary>
        /// Raised only through MyShowMessage, which moves the call to the UI thread first.
        /// </summary>
        public event EventHandler<string> ShowMessage;
        /// <summary>
        /// The control subscribes to this itself in the constructor, so every UpdateNbr call also
        /// updates the counters and checkbox labels.
        /// </summary>
        public event EventHandler<Status> UpdateCounter;

        /// <summary>
        /// the actual migration index 
        /// </summary>
        private int actualMigrationIndex = -1;

        /// <summary>
        /// The PropertyChanged subscription made in the parameterless constructor is attached to
        /// this initial instance; instances assigned later by the other constructor,
        /// SetPropertiesInfo or LoadFolder are not subscribed here.
        /// </summary>
        private SharedProperties usedProperties = new SharedProperties();

        /// <summary>
        /// Users file passed to each folder export. It starts as UsersFile and switches to the
        /// users.data name after a successful users migration.
        /// </summary>
        private string usersPath = "";

        /// <summary>
        /// The constructor that takes SharedProperties replaces this with a timestamped path; the
        /// parameterless constructor leaves it as is.
        /// </summary>
        private string myLogFile = "c:\\monfichierlog\\fichierlog.tst";

        //compteurs
        private int nbrWaiting = 0;
        /// <summary>
        /// Per-status row counts shown in brackets on the checkboxes. LoadFolder resets them and
        /// UC_MigrationState_UpdateCounter moves them between states.
        /// </summary>
        private int nbrRunning = 0;
        private int nbrCompleted = 0;
        private int nbrFailed = 0;

        /// <summary>
        /// The migration state constructor
        /// </summary>
        public UC_MigrationState()
        {
            // Must run first because every following line uses controls that InitializeComponent
            // creates.
            InitializeComponent();
            usedProperties.PropertyChanged += UsedProperties_PropertyChanged;
            // Manual
            // 
                this.dataGridViewMigration.Columns.Add(new DataGridViewColumn(new DataGridViewTextBoxCell()) { Name = "Status", Width = 100 } );
                // Together with the Status column above and Details below, this fixes the column
                // indices 0, 1 and 2 that all other code uses to reach cells.
                this.dataGridViewMigration.Columns.Add(new DataGridViewColumn(new DataGridViewTextBoxCell()) { Name = "Folder", Width = 150 } );
                this.dataGridViewMigration.Columns.Add(new DataGridViewColumn(new DataGridViewTextBoxCell()) { Name = "Details", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill } );

            // Turns the stored Status value into localized text and a background color at display
            // time, without changing the stored value.
            this.dataGridViewMigration.CellFormatting += DataGridViewMigration_CellFormatting;

            // Stays disabled until MyEndMigration has closed the log at the end of a run.
            btnlogfile.Enabled = false;

            // All filters start checked, so every row is visible until the user unchecks one.
            chkCompleted.Checked = true;
            chkFailed.Checked = true;
            chkRunning.Checked = true;
            chkWaiting.Checked = true;

            // These colors match the ones CellFormatting gives Status cells, so each checkbox
            // reads as a legend for its rows.
            chkCompleted.BackColor = Color.LightGreen;
            chkFailed.BackColor = Color.LightSalmon;
            chkRunning.BackColor = Color.LightYellow;
            chkWaiting.BackColor = Color.LightSteelBlue;

            chkCompleted.CheckedChanged += ChkCompleted_CheckedChanged;
            chkFailed.CheckedChanged += ChkFailed_CheckedChanged;
            chkWaiting.CheckedChanged += ChkWaiting_CheckedChanged;
            chkRunning.CheckedChanged += ChkRunning_CheckedChanged;
            // Routes UpdateCounter, raised by UpdateNbr, to the counter logic in this same
            // control.
            this.UpdateCounter += UC_MigrationState_UpdateCounter;
        }
        
	/// <summary>
	/// The migration state constructor
	/// </summary>
	public UC_MigrationState(SharedProperties properties):this()
        { 
            // The new instance replaces the default one; only the default instance carries the
            // PropertyChanged subscription.
            usedProperties = properties;

            // Create the log file
            myLogFile = Path.GetDirectoryName(usedProperties.UsersFile);
            // The log folder SQLMigrationLog sits in the same directory as the users file and is
            // created if it is missing.
            myLogFile = Path.Combine(myLogFile, "SQLMigrationLog");
            if(!Directory.Exists(myLogFile))
                Directory.CreateDirectory(myLogFile);

            // The file name carries the start time to the second, so each instance built at a
            // different second gets its own log file.
            myLogFile = Path.Combine(myLogFile, string.Format("MigrationLog_{0}.txt", DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")));
            // Runs after myLogFile is final because UpdateLanguage puts that path into the
            // information label.
            UpdateLanguage();
        }

        #region events

        /// <summary>
        /// Update the counter when the status is updated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void UC_MigrationState_UpdateCounter(object sender, Status e)
        {

            // Each transition moves one row between counts. For example, after LoadFolder with 3
            // rows, Waiting=3; one Running gives Waiting 2, Running 1; a Completed then gives
            // Running 0, Completed 1. Completed and Failed each take one from Running, so they
            // expect an earlier Running update for the same row.
            switch (e)
            {
                case Status.Waiting:
                    nbrWaiting++;
                    chkWaiting.Text = $"{rm.GetString("lblWaiting", this.CultureInfo)} ({nbrWaiting.ToString()})";
                    break;

                case Status.Running:
                    nbrRunning++;
                    chkRunning.Text = $"{rm.GetString("lblRunning", this.CultureInfo)} ({nbrRunning.ToString()})";
                    nbrWaiting--;
                    chkWaiting.Text = $"{rm.GetString("lblWaiting", this.CultureInfo)} ({nbrWaiting.ToString()})";
                    break;

                case Status.Completed:
                    nbrCompleted++;
                    chkCompleted.Text = $"{rm.GetString("lblCompleted", this.CultureInfo)} ({nbrCompleted.ToString()})";
                    nbrRunning--;
                    chkRunning.Text = $"{rm.GetString("lblRunning", this.CultureInfo)} ({nbrRunning.ToString()})";
                    break;

                case Status.Failed:
                    nbrFailed++;
                    chkFailed.Text = $"{rm.GetString("lblFailed", this.CultureInfo)} ({nbrFailed.ToString()})";
                    nbrRunning--;
                    chkRunning.Text = $"{rm.GetString("lblRunning", this.CultureInfo)} ({nbrRunning.ToString()})";
                    break;
            }
        }

        /// <summary>
        /// Show Message for invoke
        /// </summary>
        /// <param name="message"></param>
        public void MyShowMessage(string message)
        {
            // Called from the migration task, so the call is re-sent synchronously to the UI
            // thread before ShowMessage is raised.
            if (InvokeRequired)
            {
                Invoke(new Action<string>(MyShowMessage), new object[] { message });
            }
            else
            {
                ShowMessage?.Invoke(this, message);
            }
        }

        #endregion

        #region checkbox events

        #region checkbox check status

        /// <summary>
        /// Shows or hides the rows whose stored status is Running. It compares the enum name, not
        /// the localized text that CellFormatting displays. Visibility is applied only when the box
        /// is toggled; a row whose status changes later keeps its current visibility.
        /// </summary>
        private void ChkRunning_CheckedChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridViewMigration.Rows)
            {
                if (row.Cells[0].Value.ToString() == Status.Running.ToString())
                {
                    row.Visible = chkRunning.Checked;
                }
            }
        }

        /// <summary>
        /// Same pattern as ChkRunning_CheckedChanged, applied to rows whose stored status is
        /// Waiting.
        /// </summary>
        private void ChkWaiting_CheckedChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridViewMigration.Rows)
            {
                if (row.Cells[0].Value.ToString() == Status.Waiting.ToString())
                {
                    row.Visible = chkWaiting.Checked;
                }
            }
        }

        /// <summary>
        /// Same pattern as ChkRunning_CheckedChanged, applied to rows whose stored status is
        /// Failed.
        /// </summary>
        private void ChkFailed_CheckedChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridViewMigration.Rows)
            {
                if (row.Cells[0].Value.ToString() == Status.Failed.ToString())
                {
                    row.Visible = chkFailed.Checked;
                }
            }
        }

        /// <summary>
        /// Same pattern as ChkRunning_CheckedChanged, applied to rows whose stored status is
        /// Completed.
        /// </summary>
        private void ChkCompleted_CheckedChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridViewMigration.Rows)
            {
                if (row.Cells[0].Value.ToString() == Status.Completed.ToString())
                {
                    row.Visible = chkCompleted.Checked;
                }
            }
        }
        #endregion
        #endregion

        #region datagrid style

        /// <summary>
        /// Event for the status cell formatting style
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridViewMigration_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Si la cellule contient le status
            if(e.ColumnIndex == 0)
            {
                // Skips cells that hold no value yet, since the cast below needs a boxed Status.
                if (e.Value == null)
                    return;
        
                // Assigning e.Value here changes only the displayed text, so the cell still holds
                // the enum value that the filter handlers compare.
                switch ((Status) e.Value)
                {
                    case Status.Running:
                        // The colors match the checkbox colors set in the constructor.
                        e.CellStyle.BackColor = Color.LightYellow;
                        e.Value = rm.GetString("lblRunning", this.CultureInfo);
                        break;

                    case Status.Waiting:
                        e.CellStyle.BackColor = Color.LightSteelBlue;
                        e.Value = rm.GetString("lblWaiting", this.CultureInfo);
                        break;

                    case Status.Completed:
                        e.CellStyle.BackColor = Color.LightGreen;
                        e.Value = rm.GetString("lblCompleted", this.CultureInfo);
                        break;

                    case Status.Failed:
                        e.CellStyle.BackColor = Color.LightSalmon;
                        e.Value = rm.GetString("lblFailed", this.CultureInfo);
                        break;
                }
            }
        }
        #endregion


        #region log binder

        /// <summary>
        /// Event for the log of the obdalin classic DB creation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Export_logCheckedObdalinClassicDB(object sender, object e)
        {
	        // Acts only when LoadFolder added the generic database row, which is row 0 because
	        // StartMigration sets actualMigrationIndex to 0 before starting ObdalinClassicDB.
	        if(usedProperties.CreateGenericDB)
	        {
		        // The event value is matched case-insensitively against start, failed and
		        // completed; any other value is ignored.
		        switch(e.ToString().ToLower())
		        {
			        case "start":
			                dataGridViewMigration.Rows[actualMigrationIndex].Cells[0].Value = Status.Running;
				            UpdateNbr(Status.Running);
			                break;

			        case "failed":
			                dataGridViewMigration.Rows[actualMigrationIndex].Cells[0].Value = Status.Failed;
				            UpdateNbr(Status.Failed);
			                break;

			        case "completed":
			                dataGridViewMigration.Rows[actualMigrationIndex].Cells[0].Value = Status.Completed;
			                // On completion, any table progress text in Details is replaced by the
			                // localized confirmation.
			                dataGridViewMigration.Rows[actualMigrationIndex].Cells[2].Value = rm.GetString("GenericDBCreated", this.CultureInfo);
				            UpdateNbr(Status.Completed);
			                break;
		        }
	        }
        }

        /// <summary>
        /// Event for the log of the login server creation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Export_logObdalinLicenceDBStatus(object sender, object e)
        {
	        // Acts only when a users row exists. By then StartMigration has moved
	        // actualMigrationIndex past the generic database row, so the index points at the users
	        // row.
	        if(usedProperties.MigrateUsers)
	        {
		        switch(e.ToString().ToLower())
		        {
			        case "start":
				            dataGridViewMigration.Rows[actualMigrationIndex].Cells[0].Value = Status.Running;
				            UpdateNbr(Status.Running);
			                break;

			        case "failed":
				            dataGridViewMigration.Rows[actualMigrationIndex].Cells[0].Value = Status.Failed;
				            UpdateNbr(Status.Failed);
			                break;

			        case "completed":
				            dataGridViewMigration.Rows[actualMigrationIndex].Cells[0].Value = Status.Completed;
			                dataGridViewMigration.Rows[actualMigrationIndex].Cells[2].Value = rm.GetString("Usersfilemigrated", this.CultureInfo);
				            UpdateNbr(Status.Completed);
			                break;
			    }
	        }
        }

        /// <summary>
        /// Event for the log of the table migration progress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Export_tableMigrationProgress(object sender, Object e)
        {
	        // Any exception, such as a null Details value or an out-of-range row index, is
	        // swallowed, so a progress update never reaches the worker that raised it.
	        try
	        {
		        decimal progressValue;
		
		        // Values that do not parse as a decimal in the current culture are ignored.
		        if(Decimal.TryParse(e.ToString(), out progressValue))
		        {
			        // Cuts off the previous " | nn%" suffix so that only the table label is kept
			        // before the new percentage is appended.
			        string realContent = dataGridViewMigration.Rows[actualMigrationIndex].Cells[2].Value.ToString();
			        int pos = realContent.IndexOf(" | ");
			        if(pos > -1)
				        realContent = realContent.Substring(0, pos);
			
			        // Values above 100 are shown as 100; values below zero are not changed.
			        if(progressValue > 100)
				        progressValue = 100;
			
			        // For example, Details "Table : T1 | 12.5%" with progress 40.126 becomes
			        // "Table : T1 | 40.13%".
			        dataGridViewMigration.Rows[actualMigrationIndex].Cells[2].Value = realContent + " | " + Math.Round(progressValue, 2).ToString() + "%";
		        }
	        }
	        catch(Exception)
	        {
		
	        }
        }

        /// <summary>
        /// Event for the log of the new table
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Export_newTable(object sender, Object e)
        {
	        // Null or empty table names leave the row unchanged.
	        if(String.IsNullOrEmpty(e?.ToString())) return;
	        // Keeps only the last path segment, so a value such as a\b\T1 shows as T1.
	        String actualTableName = Path.GetFileName(e.ToString());
            // Replaces the whole Details text, which also drops any earlier progress suffix.
            dataGridViewMigration.Rows[actualMigrationIndex].Cells[2].Value = "Table : " + actualTableName;
        }

        /// <summary>
        /// Event when a new table must be log
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Log_NewTable(object sender, Object e)
        {
	        // Writes only to the log file, so the log must already be open when the worker raises
	        // this event.
	        String actualTableName = Path.GetFileName(e.ToString());
	        WriteLog("Migration of the table " + actualTableName + " - started" );
        }

        /// <summary>
        /// Event for the log of the End of the table
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Log_EndTable(object sender, Object e)
        {
	        // Uses the same suffix stripping as Export_tableMigrationProgress, then forces 100%
	        // even if the last progress event reported less.
	        String actualTableName = Path.GetFileName(e.ToString());
	        String realContent = dataGridViewMigration.Rows[actualMigrationIndex].Cells[2].Value.ToString();
	        int pos = realContent.IndexOf(" | ");
	        if(pos > -1)
		        realContent = realContent.Substring(0, pos);

            dataGridViewMigration.Rows[actualMigrationIndex].Cells[2].Value = realContent + " | 100%";
            WriteLog("Migration of the table " + actualTableName + " - completed" );
        }

    #endregion
    /// <summary>
    /// Maps CultureName to a culture; fr, nl and en are used as given, and any other value,
    /// including null, falls back to en.
    /// </summary>
    internal void UpdateLanguage() 
        { 
            switch (usedProperties.CultureName)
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
            // The localized text contains a <logpath> placeholder that is replaced with the
            // current log file path.
            lblInformation.Text = rm.GetString("migrationStateInformation", this.CultureInfo).Replace("<logpath>", myLogFile);
            dataGridViewMigration.Columns[0].HeaderText = rm.GetString("lblStatus", this.CultureInfo);
            dataGridViewMigration.Columns[1].HeaderText = rm.GetString("lblFolder", this.CultureInfo);
            dataGridViewMigration.Columns[2].HeaderText = rm.GetString("lblDetails", this.CultureInfo);

            btnlogfile.Text = rm.GetString("lblOpenLog", this.CultureInfo);



            // Resets the checkbox labels without counts; the counts come back on the next
            // LoadFolder or UpdateCounter.
            chkCompleted.Text = rm.GetString("lblCompleted", this.CultureInfo);
            chkWaiting.Text = rm.GetString("lblWaiting", this.CultureInfo);
            chkFailed.Text = rm.GetString("lblFailed", this.CultureInfo);
            chkRunning.Text = rm.GetString("lblRunning", this.CultureInfo);
        }

        /// <summary>
        /// Change the shared properties of the UC
        /// </summary>
        /// <param name="properties">The shared properties</param>
        public void SetPropertiesInfo(SharedProperties properties)
        {
            // Replaces only the reference; the new instance gets no PropertyChanged subscription
            // here.
            this.usedProperties = properties;
        }

        /// <summary>
        /// Set the default properties
        /// </summary>
        public void SetDefaultPropertiesInfo()
        {
            // Re-sends itself to the UI thread so that MigrationEnded is always raised there.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(SetDefaultPropertiesInfo));
            }
            else
            {
                this.MigrationEnded?.Invoke(usedProperties, new EventArgs());
            }
        }

        #region events

        /// <summary>
        /// The shared properties changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
	    private void UsedProperties_PropertyChanged(object sender, PropertyChangedEventArgs e)
	    {
		    // Any property change on the subscribed instance raises MigrationEnded through
		    // SetDefaultPropertiesInfo.
		    SetDefaultPropertiesInfo();
	    }

	    #endregion


        #region Log file

        /// <summary>
        /// Load the folder list
        /// </summary>
        /// <param name="folderArray">The folder list</param>
        /// <param name="properties">The properties</param>
        internal void LoadFolder(List<FolderInformation> folderArray, SharedProperties properties)
        {
            // Row order here sets the indices StartMigration uses. For example, with
            // CreateGenericDB and MigrateUsers on and 2 folders, row 0 is the generic database,
            // row 1 is the users step, rows 2 and 3 are the folders, and nbrWaiting becomes 4.
            this.myFolderArray = folderArray;
            this.usedProperties = properties;

            this.dataGridViewMigration.Rows.Clear();

            if (usedProperties.CreateGenericDB)
            {
                // This lookup passes no culture, so ResourceManager uses the current UI culture
                // rather than CultureInfo.
                this.dataGridViewMigration.Rows.Add(new object[] { Status.Waiting, rm.GetString("CreateGenericDB"), "" });
            }

            if (usedProperties.MigrateUsers)
            {
                this.dataGridViewMigration.Rows.Add(new object[] { Status.Waiting, rm.GetString("MigrateUsers"), "" });
            }

            foreach (FolderInformation folder in folderArray)
            {
                this.dataGridViewMigration.Rows.Add(new object[] { Status.Waiting, folder.Folder, "" });
            }

            // Clears the grid's default selection of the first cell.
            if(dataGridViewMigration.SelectedCells.Count > 0)
            {
                dataGridViewMigration.SelectedCells[0].Selected = false;
            }

            // Every row starts as Waiting, so the waiting count equals the row count and the other
            // counts restart at zero.
            nbrWaiting = dataGridViewMigration.Rows.Count;
            nbrCompleted = 0;
            nbrFailed = 0;
            nbrRunning = 0;
            chkWaiting.Text = $"{rm.GetString("lblWaiting", this.CultureInfo)} ({nbrWaiting.ToString()})";
        }

        /// <summary>
        /// Create the file where the status of the migration will be stocked
        /// </summary>
        public void CreateLogFile()
        {
            // A new file is created; an existing one is opened for appending with
            // FileShare.ReadWrite so other readers and writers can open it.
            if (!File.Exists(myLogFile))
                fs = File.Create(myLogFile);
            else
                fs = File.Open(myLogFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
        }


        /// <summary>
        /// Write in the log file
        /// </summary>
        /// <param name="message">the message to write</param>
        public void WriteLog(string message)
        {
            // Each entry is one line in the form "yyyy-MM-dd HH:mm:ss : message".
            string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string log = now + " : " + message + Environment.NewLine;
            // GetBytes does not include the byte order mark, so this method writes no BOM even
            // though the encoding is built with it enabled.
            UTF8Encoding utfEncoding = new UTF8Encoding(true);
            byte[] BytesToWrite = utfEncoding.GetBytes(log);
            // There is no explicit flush; buffered bytes reach the file when CloseLog closes the
            // stream.
            fs.Write(BytesToWrite, 0, BytesToWrite.Length); 
        }

        /// <summary>
        /// Close the log file
        /// </summary>
        public void CloseLog()
        {
            // Writes the closing banner, then closes the stream; any later WriteLog on the closed
            // stream throws.
            WriteLog("####    Migration ended    #####");
            fs.Close();
        }
	    #endregion


	    /// <summary>
        /// Start the migration
        /// </summary>
        public void StartMigrationTask()
        {
            // The log is opened before the task starts so that StartMigration can write to it
            // straight away.
            CreateLogFile();
            MigrationStarted?.Invoke(this, null);
            // The task is started without waiting, so this method returns while the migration is
            // still running.
            MigrationTask = new Task(StartMigration);
            MigrationTask.Start();

            return;
        }

        /// <summary>
        /// End the migration
        /// </summary>
        public void MyEndMigration()
        {
            // Re-sends itself to the UI thread, then raises MigrationEnded, closes the log and
            // enables the log button.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(MyEndMigration));
            }
            else
            {
                MigrationEnded?.Invoke(this, null);
                CloseLog();
                btnlogfile.Enabled = true;
            }
        }

        /// <summary>
        /// Increment the counter's label
        /// </summary>
        /// <param name="status">The status of migration</param>
        public void UpdateNbr(Status status)
        {
            // Re-sends itself to the UI thread, so the counters and checkbox labels are only
            // changed there.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<Status>(UpdateNbr), new object[] { status });
            }
            else
            {
                UpdateCounter?.Invoke(this, status);
            }
        }

        /// <summary>
        /// Start the migration of the folders if the user has checked them
        /// </summary>
        internal void StartMigration()
        {

            //Strings
            string connectionString = usedProperties.ConnectionString;


            //##### Core of Migration progress #####

            WriteLog("####    Starting migration   #####");


            WriteLog(string.Format("Launched by: {0} on {1} ", (string.IsNullOrWhiteSpace(Environment.UserDomainName) ? Environment.UserName : Environment.UserDomainName + "\\" + Environment.UserName), Environment.MachineName));

            WriteLog("Users file : " + usedProperties.UsersFile);

            WriteLog("Serial : " + usedProperties.Serial);

            WriteLog("OrgPath : " + usedProperties.OrgPath);

            // Parses the connection string only to log its server; a string that cannot be parsed
            // throws here.
            SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder(usedProperties.ConnectionString);
            WriteLog("Serveur : " + connectionStringBuilder.DataSource);



            WriteLog("####     Migration status    #####");


            //Before all, check database
            WriteLog("Check if ObdalinClassicDB exists and create it if needed");

            // The first row is the target of ObdalinClassicDB's events.
            actualMigrationIndex = 0;

		    // Handlers are attached before Start so that its status and table events update row 0
		    // and the log.
		    ObdalinClassicDB ObdalinClassic = new ObdalinClassicDB(connectionString, usedProperties.OrgPath, false, UsersAndRolesTools.TypeOfUser.AdminTCPPwd);
		    ObdalinClassic.logCheckedObdalinClassicDB += Export_logCheckedObdalinClassicDB;
		    ObdalinClassic.newTable += Export_newTable;
		    ObdalinClassic.logNewTable += Log_NewTable;
		    ObdalinClassic.logEndTable += Log_EndTable;
		    ObdalinClassic.tableMigrationProgress += Export_tableMigrationProgress;
			// On failure, the first error is shown, every error is logged, and MyEndMigration
			// closes the log before returning.
			if(!ObdalinClassic.Start())
		    {
			    WriteLog("Error during check of WinbboksClassicDB");
			    var test = ObdalinClassic.GetErrors();
			    if (test.Count() > 0)
					MyShowMessage(ObdalinClassic.GetErrors().First().description ?? "");
			    foreach (var error in test)
			    {
				    WriteLog(error.description);
			    }
			    MyEndMigration();
			    return;
		    }

		    // The credential check runs when FileFound is blank or when CheckUserUsed reports a
		    // known user type.
		    if(String.IsNullOrWhiteSpace(usedProperties.FileFound) || UsersAndRolesTools.CheckUserUsed(connectionString) != UsersAndRolesTools.TypeOfUser.Unknown)
		    {
                SqlConnection SqlConnectionAdmin = new SqlConnection(connectionString);

                try
                {
                    SqlConnectionAdmin.Open();

                    // check admin user licence server
                    WriteLog("Check Obdalin licence server user");
                    // Item1 reports success; Item2 is the licence server user's connection string
                    // on success or the error text otherwise.
                    var result = UsersAndRolesTools.CheckObdalinLicenceServerUser(SqlConnectionAdmin, usedProperties.Serial);

                    if (result.Item1)
                    {
                        SqlConnectionStringBuilder temp = new SqlConnectionStringBuilder(result.Item2);

                        // check ObdalinClassicDB
                        WriteLog("Check Obdalin database role and user");

                        // Checks the database role and user for ObdalinClassicDB against the
                        // licence user taken from that connection string.
                        result = UsersAndRolesTools.checkObdalinDatabaseRoleAndUser(SqlConnectionAdmin, "ObdalinClassicDB", temp.UserID);

                        if (!result.Item1)
                        {
                            MyShowMessage(result.Item2 ?? "");
                            WriteLog(string.Format("Error during check of Obdalin database role and user - {0}", result.Item2));
                            SqlConnectionAdmin.Close();
                            return;
                        }

                        // Keeps server and database settings from the original string but switches
                        // to SQL authentication with the licence user's name and password, which
                        // all later steps then use.
                        SqlConnectionStringBuilder con = new SqlConnectionStringBuilder(connectionString);
                        con.UserID = temp.UserID;

                        con.IntegratedSecurity = false;
                        con.Password = temp.Password;

                        connectionString = con.ConnectionString;
                    }
                    else
                        throw new Exception(result.Item2);
                }
                catch (Exception exc)
                {
                    // Shows and logs the error, closes the admin connection if it is open, and
                    // leaves StartMigration.
                    MyShowMessage(exc.Message ?? "");
                    WriteLog(string.Format("Error during check of Obdalin licence server user - {0}", exc.Message));
                    if (SqlConnectionAdmin.State == ConnectionState.Open)
                        SqlConnectionAdmin.Close();

                    return;
                }
                // Reached only on success; the admin connection is closed before the migration
                // continues.
                SqlConnectionAdmin.Close();
            }


		    // Steps past the generic database row only when LoadFolder added one, keeping the
		    // index in line with the grid rows.
		    if(usedProperties.CreateGenericDB)
                actualMigrationIndex++;

		    // Default users file for the folder exports, unless the users migration below
		    // succeeds.
		    usersPath = usedProperties.UsersFile;

            #region migrate users
            //Migration Users
            if (usedProperties.MigrateUsers)
            {
                // Progress and status events from the licence database go to the users row at
                // actualMigrationIndex.
                ObdalinLicenceDB ObdalinLicence = new ObdalinLicenceDB(connectionString, usedProperties.Serial, usedProperties.KeepOriginal);
                ObdalinLicence.tableMigrationProgress += Export_tableMigrationProgress;
                ObdalinLicence.logNewTable += Log_NewTable;
                ObdalinLicence.logEndTable += Log_EndTable;
                ObdalinLicence.newTable += Export_newTable;
                ObdalinLicence.exportMigrationStatus += Export_logObdalinLicenceDBStatus;

                // Both Create and Migrate must succeed for the users row to end Completed; if
                // either fails it ends Failed.
                if(ObdalinLicence.Create())
                {
                    (this.Parent as MigrationForm).ReleaseUsersExclu_UC_GetUserData();

                    if (ObdalinLicence.Migrate(usedProperties.UsersFile))
                    {
                        //create xml file
                        SqlConnectionStringBuilder connectBuilder = new SqlConnectionStringBuilder(connectionString);

                        UsersXml data = new UsersXml();
                        // Writes a users XML file in the directory of the users file, using the
                        // connection string that may have been switched to the licence user.
                        data.CreateXmlUsersFile(Path.GetDirectoryName(usedProperties.UsersFile), connectionString, usedProperties.Serial);

                        dataGridViewMigration.Rows[actualMigrationIndex].Cells[0].Value = Status.Completed;
                        UpdateNbr(Status.Completed);

                        // The replacement is case-sensitive; if the path does not contain
                        // users.dbf, usersPath stays the same as UsersFile.
                        usersPath = usedProperties.UsersFile.Replace("users.dbf", "users.data");//Keep the original which has the real serial
                    }
                    else
                    {
                        dataGridViewMigration.Rows[actualMigrationIndex].Cells[0].Value = Status.Failed;
                        UpdateNbr(Status.Failed);
                    }
                }
                else
                {
                    dataGridViewMigration.Rows[actualMigrationIndex].Cells[0].Value = Status.Failed;
                    UpdateNbr(Status.Failed);
                }

                // Advances past the users row whatever the outcome.
                actualMigrationIndex++;
            }
            #endregion

            #region migrate folders
            //Migration of the folders
            foreach (FolderInformation folder in myFolderArray)
            {
                // Without KeepOriginal, the export uses the folder's own path.
                string workingPath = folder.Path;

                Export ObdalinExport;

                //create folder if not present
                if(usedProperties.KeepOriginal)
                {
					// Creates a sibling directory named SQL- plus the folder name; for example,
					// path root\F1 with folder F1 gives root\SQL-F1. CreateSubdirectory does not
					// fail if the directory already exists.
					var dir = new DirectoryInfo(folder.Path);
					dir.Parent.CreateSubdirectory("SQL-" + folder.Folder);
					workingPath = dir.Parent.FullName + "\\SQL-" + folder.Folder;
                }

                // Each folder's section in the log starts with its name and source path.
                WriteLog(string.Format("---- Migration of the folder {0} from {1} ----", folder.Folder, folder.Path));

                if (usedProperties.KeepOriginal)
                {
                    // With KeepOriginal, the export is given the SQL- working directory and the
                    // folder name as extra arguments.
                    ObdalinExport = new Export(usersPath, usedProperties.Serial, folder.Folder, folder.Path, connectionString, true, workingPath, folder.Folder);
                }
                else
                {
                    // Without KeepOriginal, the export gets no working directory and an empty
                    // name.
                    ObdalinExport = new Export(usersPath, usedProperties.Serial, folder.Folder, folder.Path, connectionString, false, null, "");
                }

                // Handlers are attached for this folder only and detached after it finishes, so a
                // finished Export no longer updates the grid.
                ObdalinExport.newTable += Export_newTable;
                ObdalinExport.logNewTable += Log_NewTable;
                ObdalinExport.logEndTable += Log_EndTable;
                ObdalinExport.tableMigrationProgress += Export_tableMigrationProgress;

	            // The export runs on its own thread while this task times it and waits for it.
	            System.Threading.Thread taskToDo = new System.Threading.Thread(() => ObdalinExport.Start());
                Stopwatch myMigrationWatch = new Stopwatch();

                myMigrationWatch.Restart();
                taskToDo.Start();
                // The row is marked Running only after the export thread has started.
                dataGridViewMigration.Rows[actualMigrationIndex].Cells[0].Value = Status.Running;
                UpdateNbr(Status.Running);

                // Polls every 100 ms while the export thread reports Running, so this task blocks
                // until that thread leaves that state.
                while (taskToDo.ThreadState == System.Threading.ThreadState.Running)
                {
			        Thread.Sleep(100);
                }
                // The elapsed time covers the interval from just before the thread starts until
                // the polling loop ends.
                myMigrationWatch.Stop();

                // Success is judged only by an empty errorsArray.
                if (ObdalinExport.errorsArray.Length == 0)
                {
                    dataGridViewMigration.Rows[actualMigrationIndex].Cells[0].Value = Status.Completed;
                    UpdateNbr(Status.Completed);
			        // The localized text has a <time> placeholder, filled with seconds rounded to
			        // 3 decimals, for example 12.34567 becomes 12.346.
			        dataGridViewMigration.Rows[actualMigrationIndex].Cells[2].Value = rm.GetString("lblCompleteTime", this.CultureInfo).Replace("<time>", Math.Round(myMigrationWatch.Elapsed.TotalSeconds, 3).ToString());

			        // Polls the export thread once more before the success line is logged.
			        while (taskToDo.ThreadState == System.Threading.ThreadState.Running)
			        {
				        Thread.Sleep(100);
			        }
			        WriteLog(string.Format("*SUCCEED* Migration of {0} completed in {1} seconds", folder.Folder, Math.Round(myMigrationWatch.Elapsed.TotalSeconds, 3)));
		        }
                else
                {
                    StringBuilder messageLogStatus = new StringBuilder();
                    StringBuilder guiText = new StringBuilder();
                    foreach (ErrorMigration error in ObdalinExport.errorsArray)
                    {
                        messageLogStatus.AppendLine(error.description);

                        // Known error codes map to localized messages; any other description is
                        // shown as it is. The log always gets the raw descriptions.
                        switch (error.description)
                        {
                            case "MISSINGPARAM":
                                guiText.AppendLine(rm.GetString("ERR_MISSINGPARAM", this.CultureInfo));
                                break;

                            case "MISSINGINDEX":
                                guiText.AppendLine(rm.GetString("ERR_MISSINGINDEX", this.CultureInfo));
                                break;

                            case "INTRASTATNOTALLOWED":
                                guiText.AppendLine(rm.GetString("ERR_INTRASTATNOTALLOWED", this.CultureInfo));
                                break;

                            case "FOLDERWITHFILENOTALLOWED":
                                guiText.AppendLine(rm.GetString("ERR_FOLDERWITHFILENOTALLOWED", this.CultureInfo));
                                break;

                            case "FOLDERNOTFOUND":
                                guiText.AppendLine(rm.GetString("ERR_FOLDERNOTFOUND", this.CultureInfo));
                                break;

                            case "FORFAITNOTALLOWED":
                                guiText.AppendLine(rm.GetString("ERR_FORFAITNOTALLOWED", this.CultureInfo));
                                break;

                            case "BADLEGISLATION":
                                guiText.AppendLine(rm.GetString("ERR_BADLEGISLATION", this.CultureInfo));
                                break;

                            default:
                                guiText.AppendLine(error.description);
                                break;
                        }
                    }

                    // Details gets every message, one per line.
                    dataGridViewMigration.Rows[actualMigrationIndex].Cells[2].Value = guiText.ToString();
                    dataGridViewMigration.Rows[actualMigrationIndex].Cells[0].Value = Status.Failed;
                    UpdateNbr(Status.Failed);

                    // Polls the export thread once more before the failure line is logged.
                    while (taskToDo.ThreadState == System.Threading.ThreadState.Running)
                    {
			            Thread.Sleep(100);
                    }
                    WriteLog(string.Format("*ERROR* Migration of {0} failed : {1}", folder.Folder, messageLogStatus.ToString()));
                }

                // Detaches the same four handlers attached above.
                ObdalinExport.newTable -= Export_newTable;
                ObdalinExport.tableMigrationProgress -= Export_tableMigrationProgress;
                ObdalinExport.logNewTable -= Log_NewTable;
		        ObdalinExport.logEndTable -= Log_EndTable;

		        // Moves to the next folder's row.
		        actualMigrationIndex++;
            }
            #endregion
	        // After the last row, no row is current any more.
	        actualMigrationIndex = -1;

	        // Closes the log and enables the log button on the UI thread.
	        MyEndMigration();
        }

        /// <summary>
        /// Open the logfile
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnlogfile_Click(object sender, EventArgs e)
        {
            // Opens the log only if it exists; shell execution hands it to the application the
            // system associates with the file type.
            if (File.Exists(myLogFile))
            {
                Process.Start(new ProcessStartInfo(myLogFile) { UseShellExecute = true });
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer-managed components only when called from Dispose and a container
            // exists.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Lays out three rows: the information label across all six columns, a 30-pixel row with
        /// the four filter checkboxes and the log button in the last column, and the grid filling
        /// the rest across all columns.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowsStyle = new DataGridViewCellStyle();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.dataGridViewMigration = new DataGridView();
            this.lblInformation = new Label();
            this.btnlogfile = new Button();
            this.chkWaiting = new CheckBox();
            this.chkRunning = new CheckBox();
            this.chkCompleted = new CheckBox();
            this.chkFailed = new CheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMigration)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = Color.White;
            this.tableLayoutPanel1.ColumnCount = 6;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.tableLayoutPanel1.Controls.Add(this.dataGridViewMigration, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblInformation, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnlogfile, 5, 1);
            this.tableLayoutPanel1.Controls.Add(this.chkWaiting, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.chkRunning, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.chkCompleted, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.chkFailed, 3, 1);
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new Size(700, 360);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // dataGridViewMigration
            // 
            this.dataGridViewMigration.AccessibleRole = AccessibleRole.None;
            this.dataGridViewMigration.AllowUserToAddRows = false;
            this.dataGridViewMigration.AllowUserToDeleteRows = false;
            this.dataGridViewMigration.AllowUserToResizeRows = false;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeadersStyle.BackColor = Color.White;
            columnHeadersStyle.Font = new Font("Apax", 9.749998F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            columnHeadersStyle.ForeColor = SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridViewMigration.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.dataGridViewMigration.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tableLayoutPanel1.SetColumnSpan(this.dataGridViewMigration, 6);
            defaultStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultStyle.BackColor = Color.White;
            defaultStyle.Font = new Font("Apax", 8.249999F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            defaultStyle.ForeColor = SystemColors.ControlText;
            defaultStyle.SelectionBackColor = SystemColors.Highlight;
            defaultStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultStyle.WrapMode = DataGridViewTriState.False;
            this.dataGridViewMigration.DefaultCellStyle = defaultStyle;
            this.dataGridViewMigration.Dock = DockStyle.Fill;
            this.dataGridViewMigration.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.dataGridViewMigration.EnableHeadersVisualStyles = false;
            this.dataGridViewMigration.GridColor = Color.White;
            this.dataGridViewMigration.Location = new Point(3, 133);
            this.dataGridViewMigration.MultiSelect = false;
            this.dataGridViewMigration.Name = "dataGridViewMigration";
            this.dataGridViewMigration.ReadOnly = true;
            rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = Color.White;
            rowHeadersStyle.Font = new Font("Apax", 9.749998F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            rowHeadersStyle.ForeColor = SystemColors.WindowText;
            rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridViewMigration.RowHeadersDefaultCellStyle = rowHeadersStyle;
            this.dataGridViewMigration.RowHeadersVisible = false;
            rowsStyle.BackColor = Color.White;
            rowsStyle.Font = new Font("Apax", 9.749998F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            rowsStyle.ForeColor = SystemColors.WindowText;
            this.dataGridViewMigration.RowsDefaultCellStyle = rowsStyle;
            this.dataGridViewMigration.Size = new Size(694, 224);
            this.dataGridViewMigration.TabIndex = 3;
            this.dataGridViewMigration.TabStop = false;
            // 
            // lblInformation
            // 
            this.lblInformation.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lblInformation, 6);
            this.lblInformation.Font = new Font("Apax", 9.749998F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblInformation.Location = new Point(10, 10);
            this.lblInformation.Margin = new Padding(10);
            this.lblInformation.Name = "lblInformation";
            this.lblInformation.Size = new Size(42, 17);
            this.lblInformation.TabIndex = 0;
            this.lblInformation.Text = "label1";
            // 
            // btnlogfile
            // 
            this.btnlogfile.BackColor = Color.White;
            this.btnlogfile.FlatStyle = FlatStyle.Flat;
            this.btnlogfile.Font = new Font("Apax", 9.749998F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnlogfile.Location = new Point(606, 103);
            this.btnlogfile.Margin = new Padding(6, 3, 0, 0);
            this.btnlogfile.Name = "btnlogfile";
            this.btnlogfile.Size = new Size(92, 26);
            this.btnlogfile.TabIndex = 4;
            this.btnlogfile.Text = "logfile";
            this.btnlogfile.UseVisualStyleBackColor = false;
            this.btnlogfile.Click += new EventHandler(this.btnlogfile_Click);
            // 
            // chkWaiting
            // 
            this.chkWaiting.Font = new Font("Apax", 9.749998F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.chkWaiting.Location = new Point(10, 106);
            this.chkWaiting.Margin = new Padding(10, 6, 3, 3);
            this.chkWaiting.Name = "chkWaiting";
            this.chkWaiting.Size = new Size(137, 21);
            this.chkWaiting.TabIndex = 5;
            this.chkWaiting.Text = "checkBox1";
            this.chkWaiting.UseVisualStyleBackColor = true;
            // 
            // chkRunning
            // 
            this.chkRunning.Font = new Font("Apax", 9.749998F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.chkRunning.Location = new Point(160, 106);
            this.chkRunning.Margin = new Padding(10, 6, 3, 3);
            this.chkRunning.Name = "chkRunning";
            this.chkRunning.Size = new Size(137, 21);
            this.chkRunning.TabIndex = 6;
            this.chkRunning.Text = "checkBox2";
            this.chkRunning.UseVisualStyleBackColor = true;
            // 
            // chkCompleted
            // 
            this.chkCompleted.Font = new Font("Apax", 9.749998F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.chkCompleted.Location = new Point(310, 106);
            this.chkCompleted.Margin = new Padding(10, 6, 3, 3);
            this.chkCompleted.Name = "chkCompleted";
            this.chkCompleted.Size = new Size(137, 21);
            this.chkCompleted.TabIndex = 7;
            this.chkCompleted.Text = "checkBox3";
            this.chkCompleted.UseVisualStyleBackColor = true;
            // 
            // chkFailed
            // 
            this.chkFailed.Font = new Font("Apax", 9.749998F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.chkFailed.Location = new Point(460, 106);
            this.chkFailed.Margin = new Padding(10, 6, 3, 3);
            this.chkFailed.Name = "chkFailed";
            this.chkFailed.Size = new Size(137, 21);
            this.chkFailed.TabIndex = 8;
            this.chkFailed.Text = "checkBox4";
            this.chkFailed.UseVisualStyleBackColor = true;
            // 
            // UC_MigrationState
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "UC_MigrationState";
            this.Size = new Size(700, 360);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMigration)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
