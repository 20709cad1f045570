/*
 * Collects a license serial, a users file path and a folder of .org files, and keeps them in step
 * with a SharedProperties object. The properties constructor loads the stored values into the text
 * boxes and subscribes to the object's PropertyChanged, which raises UpdateDefaultData. Leave
 * handlers and browse buttons write edits back to that object. The Test methods check each field,
 * showing a localized error and refocusing the box on failure. UpdateLanguage and every message
 * read their strings from the resource manager in the chosen culture.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using System.IO;
using Obdalin.Database.Migration.Classes;
using System.Globalization;

namespace Obdalin.Database.Migration.UserControls
{
    public partial class UC_MigrationStart : UserControl
    {
        public UC_MigrationStart()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so the text boxes exist before they
        /// are filled.
        /// </summary>
        public UC_MigrationStart(SharedProperties properties) : this()
        {
            // Must be set before UpdateLanguage, which reads CultureName from it.
            usedProperties = properties;
            UpdateLanguage();
            textBoxUserFile.Text = usedProperties.UsersFile;
            textBoxLicense.Text = usedProperties.Serial;
            textORGFile.Text = usedProperties.OrgPath;

            // Subscribed only after the boxes are filled from the stored values.
            usedProperties.PropertyChanged += UsedProperties_PropertyChanged;
        }

        /// <summary>
        /// Raised by SetDefaultPropertiesInfo with the shared properties object as sender rather
        /// than this control.
        /// </summary>
        public event EventHandler UpdateDefaultData;

        /// <summary>
        /// Default instance for the parameterless constructor; replaced by the other constructor or
        /// by SetPropertiesInfo.
        /// </summary>
        SharedProperties usedProperties = new SharedProperties();
        private ResourceManager rm = new ResourceManager("Obdalin.Database.Migration.Strings", typeof(UC_MigrationStart).Assembly);

        /// <summary>
        /// Returns the live text, which can differ from usedProperties.OrgPath until the box is
        /// left and validated.
        /// </summary>
        public string OrgPath
        {
            get { return textORGFile.Text; }
        }

        internal void UpdateLanguage()
        {
            // Any name other than "fr" or "nl", including null, falls back to English.
            switch (usedProperties.CultureName)
            {
                case "fr":
                    CultureInfo = new CultureInfo("fr");
                    break;
                case "nl":
                    CultureInfo = new CultureInfo("nl");
                    break;
                default:
                    CultureInfo = new CultureInfo("en");
                    break;
            }

            lblIntroduction.Text = rm.GetString("lblIntroduction", CultureInfo);
            lblLicense.Text = rm.GetString("lblLicense", CultureInfo);
            lblDBFPath.Text = rm.GetString("lblDBFPath", CultureInfo);
            btnBrowseDBF.Text = rm.GetString("btnBrowseDBF", CultureInfo);
            lblORGPath.Text = rm.GetString("lblORGPath", CultureInfo);
            lblEnd.Text = rm.GetString("lblEndFirstScreen", CultureInfo);
        }

        public void SetPropertiesInfo(SharedProperties properties)
        {
            usedProperties = properties;
        }

        public void SetDefaultPropertiesInfo()
        {
            UpdateDefaultData(usedProperties, new EventArgs());
        }



        [Category("Custom)")]
        [Description("The culture info to use for localization.")]
        public CultureInfo CultureInfo { get; set; } = CultureInfo.CurrentCulture;

        /// <summary>
        /// Fires for any change on the shared object, including changes made by this control's own
        /// handlers.
        /// </summary>
        private void UsedProperties_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            SetDefaultPropertiesInfo();
        }



        /// <summary>
        /// The filter string comes from resources. When a path is already typed, the dialog opens
        /// in that path's directory. The path is stored only when the user confirms with OK.
        /// </summary>
        private void btnBrowseDBF_Click_2(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = rm.GetString("selectUsersDBFFile", CultureInfo);
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            if (!string.IsNullOrWhiteSpace(textBoxUserFile.Text))
                openFileDialog.InitialDirectory = Path.GetDirectoryName(textBoxUserFile.Text);
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                textBoxUserFile.Text = openFileDialog.FileName;
                usedProperties.UsersFile = textBoxUserFile.Text;
            }
        }
        private void btnBrowseORG_Click(object sender, EventArgs e)
        {
            // The dialog result is not checked. After a cancel, SelectedPath keeps the value
            // preset from textORGFile, so that same path is written back.
            FolderBrowserDialog openFileDialog = new FolderBrowserDialog();
            openFileDialog.Description = rm.GetString("selectORGPath", CultureInfo);
            openFileDialog.SelectedPath = textORGFile.Text;
            openFileDialog.ShowDialog();
            if (openFileDialog.SelectedPath != null)
            {
                textORGFile.Text = openFileDialog.SelectedPath;
                usedProperties.OrgPath = textORGFile.Text;
            }
        }

        /// <summary>
        /// Empty text leaves the properties untouched, and a path that fails TestUsersFile is not
        /// stored. Because TestUsersFile accepts only .dbf or .data, MigrateUsers is true for .dbf
        /// and false for .data.
        /// </summary>
        private void textBoxUserFile_Leave(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(textBoxUserFile.Text))
            {
                if (!TestUsersFile())
                    return;

                usedProperties.UsersFile = textBoxUserFile.Text;
                if (Path.GetExtension(usedProperties.UsersFile).Equals(".dbf", System.StringComparison.InvariantCultureIgnoreCase))
                {
                    usedProperties.MigrateUsers = true;
                }
                else
                {
                    usedProperties.MigrateUsers = false;
                }
            }
        }

        /// <summary>
        /// Empty text is stored as is and clears OrgPath, while non-empty text is stored only when
        /// TestOrgPath passes.
        /// </summary>
        private void textORGFile_Leave(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(textORGFile.Text))
            {
                if (!TestOrgPath())
                    return;
            }

            usedProperties.OrgPath = textORGFile.Text;
        }

        private void textBoxLicense_Leave(object sender, EventArgs e)
        {
            // Stored without validation; TestSerial is the separate check.
            usedProperties.Serial = textBoxLicense.Text;
        }



        /// <summary>
        /// Checks in order: non-empty, then existence, then extension compared in lower case. For a
        /// bare name such as "users.dbf", GetDirectoryName gives an empty string and
        /// Directory.Exists("") is false, so it fails as not found.
        /// </summary>
        public bool TestUsersFile()
        {
            if (string.IsNullOrWhiteSpace(textBoxUserFile.Text))
            {
                MessageBox.Show(rm.GetString("err_usersfilenotfiled", CultureInfo), rm.GetString("error", CultureInfo), MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxUserFile.Focus();
                return false;
            }

            if (!Directory.Exists(Path.GetDirectoryName(textBoxUserFile.Text)) || !File.Exists((textBoxUserFile.Text)))
            {
                MessageBox.Show(rm.GetString("err_usersfilenotfound", CultureInfo), rm.GetString("error", CultureInfo), MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxUserFile.Focus();
                return false;
            }


            if ((Path.GetExtension(textBoxUserFile.Text).ToLower() != ".dbf")
                && (Path.GetExtension(textBoxUserFile.Text).ToLower() != ".data"))
            {
                MessageBox.Show(rm.GetString("err_badextensionusers", CultureInfo), rm.GetString("error", CultureInfo), MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxUserFile.Focus();
                return false;
            }
            return true;
        }



        /// <summary>
        /// Requires the folder to exist and to hold at least one *.org file directly inside it;
        /// subfolders are not searched.
        /// </summary>
        public bool TestOrgPath()
        {
            if (string.IsNullOrWhiteSpace(textORGFile.Text))
            {
                MessageBox.Show(rm.GetString("err_orgpathnotfiled", CultureInfo), rm.GetString("error", CultureInfo), MessageBoxButtons.OK, MessageBoxIcon.Error);
                textORGFile.Focus();
                return false;
            }

            if (!Directory.Exists((textORGFile.Text)))
            {
                MessageBox.Show(rm.GetString("err_orgpathnotfound", CultureInfo), rm.GetString("error", CultureInfo), MessageBoxButtons.OK, MessageBoxIcon.Error);
                textORGFile.Focus();
                return false;
            }

            string[] files = Directory.GetFiles(textORGFile.Text, "*.org");
            if (files.Length <= 0)
            {
                MessageBox.Show(rm.GetString("err_orgfilenotfound", CultureInfo), rm.GetString("error", CultureInfo), MessageBoxButtons.OK, MessageBoxIcon.Error);
                textORGFile.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// The value must be non-empty, parse as an int, then be exactly 8 characters long.
        /// "1234567" parses but fails the length check. A value above 2147483647 fails the parse
        /// and gets the not-numeric message, not the length one.
        /// </summary>
        public bool TestSerial()
        {

            if (string.IsNullOrWhiteSpace(textBoxLicense.Text))
            {
                MessageBox.Show(rm.GetString("err_serialnotfiled", CultureInfo), rm.GetString("error", CultureInfo), MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxLicense.Focus();
                return false;
            }

            int result;
            if (!int.TryParse(textBoxLicense.Text, out result))
            {
                MessageBox.Show(rm.GetString("err_serialnotnumeric", CultureInfo), rm.GetString("error", CultureInfo), MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxLicense.Focus();
                return false;
            }

            if(textBoxLicense.Text.Length != 8)
            {
                MessageBox.Show(rm.GetString("err_serialnot8digits", CultureInfo), rm.GetString("error", CultureInfo), MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxLicense.Focus();
                return false;
            }
            return true;
        }

        public bool NeedCreateGenericDB()
        {
            // True when the folder has no org.data file, checked in textORGFile's current text.
            return !File.Exists(Path.Combine(textORGFile.Text, "org.data"));
        }

        /// <summary>
        /// Probes write access by creating and then removing testright.data in the folder. Returns
        /// false if a leftover copy cannot be removed, if any file operation throws, or if the file
        /// is missing after writing.
        /// </summary>
        public bool CanCreateGenericDB()
        {
            if (File.Exists(Path.Combine(textORGFile.Text, "testright.data")))
            {
                try
                {
                    File.Delete(Path.Combine(textORGFile.Text, "testright.data"));
                    if (File.Exists(Path.Combine(textORGFile.Text, "testright.data")))
                        return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            try
            {
                StreamWriter s = File.CreateText(Path.Combine(textORGFile.Text, "testright.data"));
                s.WriteLine("test");
                // Closed before the existence check and the delete, so the file handle is released
                // first.
                s.Close();
                if (File.Exists(Path.Combine(textORGFile.Text, "testright.data")))
                {
                    File.Delete(Path.Combine(textORGFile.Text, "testright.data"));
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Passing true disables the three text boxes and both browse buttons; false enables them
        /// again.
        /// </summary>
        public void LockControls(bool lockControls)
        {
            textBoxUserFile.Enabled = !lockControls;
            textBoxLicense.Enabled = !lockControls;
            textORGFile.Enabled = !lockControls;
            btnBrowseDBF.Enabled = !lockControls;
            btnBrowseORG.Enabled = !lockControls;
        }


    }
}
