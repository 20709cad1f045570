/*
 * Collects the login, company, year choice, SAF-T format and output folder, and fills the company
 * and year lists by logging in through a new CObdalinAPI on each request. Export builds a SafTXML
 * from the current choices and loads the format's template and type files on the UI thread, so a
 * bad file only shows a message. It then disables the controls and runs WriteSaftResult on a
 * background thread. That worker reports progress and hands the controls back through the static
 * helpers, each of which runs its change on the UI thread with Invoke.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WindowsFormsApplication1;

namespace FAIA
{
  /// <summary>
  /// The main window: login, company, civil or fiscal year, SAF-T format and export folder. Export
  /// runs SafTXML.WriteSaftResult on a worker thread; it drives the progress bar and gives the
  /// controls back through the static helpers below.
  /// </summary>
  public class Form1 : Form
  {
    /// <summary>
    /// SafTXML reads and changes these controls through its Form1 reference from the worker thread,
    /// so they stay public fields; positions are fixed pixels in the 395 by 360 client area.
    /// </summary>
    public Label LabelLogin = new Label { Text = "Login", Left = 12, Top = 15, Width = 110 };
    public TextBox TxtLogin = new TextBox { Left = 130, Top = 12, Width = 250 };
    public Label LabelPassword = new Label { Text = "Password", Left = 12, Top = 45, Width = 110 };
    public TextBox TxtPwd = new TextBox { Left = 130, Top = 42, Width = 250, PasswordChar = '*' };
    public Label LabelCompany = new Label { Text = "Company", Left = 12, Top = 75, Width = 110 };
    public ComboBox ComboBoxCompany = new ComboBox { Left = 130, Top = 72, Width = 250 };
    public RadioButton RadioBtnCivilYear = new RadioButton { Text = "Civil year", Left = 12, Top = 105, Width = 110, Checked = true };
    public ComboBox ComboBoxYear = new ComboBox { Left = 130, Top = 105, Width = 250, DropDownStyle = ComboBoxStyle.DropDownList };
    public RadioButton RadioBtnFiscalYear = new RadioButton { Text = "Fiscal year", Left = 12, Top = 135, Width = 110 };
    public ComboBox ComboBoxFinancial = new ComboBox { Left = 130, Top = 135, Width = 250, DropDownStyle = ComboBoxStyle.DropDownList, Enabled = false };
    public Label LabelCountry = new Label { Text = "Country", Left = 12, Top = 168, Width = 110 };
    public ComboBox ComboBoxSaftFormat = new ComboBox { Left = 130, Top = 165, Width = 250, DropDownStyle = ComboBoxStyle.DropDownList };
    public Button ButtonExportDirectory = new Button { Text = "Export to...", Left = 12, Top = 195, Width = 110 };
    public Label LabelExportDirectory = new Label { Left = 130, Top = 200, Width = 250, AutoEllipsis = true };
    public Button Button1 = new Button { Text = "Export", Left = 130, Top = 230, Width = 120 };
    public Label LabelMessage = new Label { Left = 12, Top = 265, Width = 370, Height = 30 };
    public Label LabelExporting = new Label { Left = 12, Top = 300, Width = 370, Visible = false };
    public ProgressBar ProgressBar = new ProgressBar { Left = 12, Top = 325, Width = 370, Visible = false };

    /// <summary>Where the templates, SAF-T types and parameter XML lie: Resources beside the program.</summary>
    public static readonly string ResourcesPath = Path.Combine(Path.GetDirectoryName(typeof(Form1).Assembly.Location), "Resources");

    /// <summary>The accounting-data access the export runs on; null (the program's run): the export makes its own.</summary>
    internal CObdalinAPI Api;

    /// <summary>
    /// Builds the layout and wires the handlers; no login or data access happens until the company
    /// drop-down opens.
    /// </summary>
    public Form1()
    {
      Text = "FAIA export";
      ClientSize = new System.Drawing.Size(395, 360);
      Controls.AddRange(new Control[] { LabelLogin, TxtLogin, LabelPassword, TxtPwd, LabelCompany, ComboBoxCompany, RadioBtnCivilYear, ComboBoxYear,
        RadioBtnFiscalYear, ComboBoxFinancial, LabelCountry, ComboBoxSaftFormat, ButtonExportDirectory, LabelExportDirectory, Button1, LabelMessage, LabelExporting, ProgressBar });
      // The export folder is kept only as this label's text, which Export reads back; it starts as
      // the user's Personal folder.
      LabelExportDirectory.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
      // Each Resources\FAIA_<format>.xml adds one entry, and Substring(5) drops the "FAIA_"
      // prefix, so FAIA_LU.xml is listed as LU. Without the folder the list stays empty and no
      // format is preselected.
      if (Directory.Exists(ResourcesPath))
        ComboBoxSaftFormat.Items.AddRange(Directory.GetFiles(ResourcesPath, "FAIA_*.xml").Select(f => Path.GetFileNameWithoutExtension(f).Substring(5)).ToArray());
      if (ComboBoxSaftFormat.Items.Count > 0)
        ComboBoxSaftFormat.SelectedIndex = 0;
      // The company list is rebuilt with a fresh login every time the drop-down opens, so a
      // changed login or password takes effect at once.
      ComboBoxCompany.DropDown += (s, e) => FillCompanies();
      ComboBoxCompany.SelectedIndexChanged += (s, e) => FillYears();
      // Only the civil radio is handled. The two radios sit in one container and switch each
      // other, so this event fires on both checking and unchecking and sets both combo boxes from
      // the current state.
      RadioBtnCivilYear.CheckedChanged += (s, e) => { ComboBoxYear.Enabled = RadioBtnCivilYear.Checked; ComboBoxFinancial.Enabled = RadioBtnFiscalYear.Checked; };
      ButtonExportDirectory.Click += (s, e) =>
      {
        // The dialog opens on the folder now shown and is disposed by the using block; Cancel
        // leaves the label unchanged.
        using (FolderBrowserDialog dlg = new FolderBrowserDialog { SelectedPath = LabelExportDirectory.Text })
          if (dlg.ShowDialog(this) == DialogResult.OK)
            LabelExportDirectory.Text = dlg.SelectedPath;
      };
      Button1.Click += (s, e) => Export();
    }

    /// <summary>Logs in with the typed login and lists the accounting folders of that user.</summary>
    public void FillCompanies()
    {
      // Each call makes its own CObdalinAPI on the temporary folder and keeps nothing. Because the
      // list is cleared first, a failed Init or login leaves it empty and shows the last API
      // error.
      CObdalinAPI api = new CObdalinAPI { m_ParentForm = this };
      ComboBoxCompany.Items.Clear();
      if (api.Init(Path.GetTempPath()) && api.Login(TxtLogin.Text, TxtPwd.Text))
        ComboBoxCompany.Items.AddRange(api.getAccountingFolderList().ToArray());
      else
        LabelMessage.Text = api.getLastErrorMessage();
    }

    /// <summary>Opens the chosen folder and lists its civil years and book years.</summary>
    public void FillYears()
    {
      CObdalinAPI api = new CObdalinAPI { m_ParentForm = this };
      ComboBoxYear.Items.Clear();
      ComboBoxFinancial.Items.Clear();
      // All three steps must succeed, and openFolder reports success with 0. The folder is closed
      // again once both lists are read.
      if (api.Init(Path.GetTempPath()) && api.Login(TxtLogin.Text, TxtPwd.Text) && api.openFolder(ComboBoxCompany.Text) == 0)
      {
        ComboBoxYear.Items.AddRange(api.getCivilYear().ToArray());
        ComboBoxFinancial.Items.AddRange(api.getFinancialList().ToArray());
        api.closeFolder();
      }
      else
        LabelMessage.Text = api.getLastErrorMessage();
    }

    /// <summary>
    /// Writes FAIA_&lt;company&gt;_&lt;year&gt;.xml (and _Error.xml) in the export folder from the
    /// chosen format's template FAIA_&lt;format&gt;.xml, its SafT types SaftType_&lt;format&gt;.xml and
    /// Parameters.xml.
    /// </summary>
    public void Export()
    {
      string strFormat = ComboBoxSaftFormat.Text;
      string strYear = RadioBtnCivilYear.Checked ? ComboBoxYear.Text : ComboBoxFinancial.Text;
      // Example: folder C:\Out, company " Books " and year 2021 give C:\Out\FAIA_Books_2021, to
      // which ".xml" and "_Error.xml" are added. The company is trimmed here, and SafTXML trims
      // its own copy as well.
      string strOutput = Path.Combine(LabelExportDirectory.Text, "FAIA_" + ComboBoxCompany.Text.Trim() + "_" + strYear);
      SafTXML saft = new SafTXML(strOutput + ".xml", strOutput + "_Error.xml", TxtLogin.Text, TxtPwd.Text, ComboBoxCompany.Text, strYear, RadioBtnCivilYear.Checked, Path.GetTempPath(), this) { m_WBCAPI = Api };
      try
      {
        // Both files load before any control is disabled, so a missing or malformed file shows its
        // message and leaves the form usable.
        saft.LoadFAIAXML(Path.Combine(ResourcesPath, "FAIA_" + strFormat + ".xml"));
        saft.LoadSaftTTypeXML(Path.Combine(ResourcesPath, "SaftType_" + strFormat + ".xml"));
      }
      catch (Exception ex)
      {
        ShowMessageDlg(this, ex.Message);
        return;
      }
      // The format name doubles as the country code; SafTXML runs its REFPCN check only when it is
      // "LU".
      saft.CountryCode = strFormat;
      saft.ParametersPath = Path.Combine(ResourcesPath, "Parameters.xml");
      // Every control is disabled, then the progress bar and its label are turned back on; the
      // worker enables the rest again when it ends.
      foreach (Control ctrl in Controls)
        ctrl.Enabled = false;
      ProgressBar.Enabled = LabelExporting.Enabled = true;
      ProgressBar.Visible = LabelExporting.Visible = true;
      LabelMessage.Text = "";
      // The export runs on a background thread, so the form stays responsive and the thread does
      // not keep the process alive once the window closes.
      new Thread(saft.WriteSaftResult) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Control.Invoke blocks the calling worker until the UI thread has run the action, so each
    /// helper returns only after its change is made. On the UI thread the action runs directly.
    /// </summary>
    private static void OnUIThread(Control ctrl, Action action)
    {
      if (ctrl.InvokeRequired)
        ctrl.Invoke(action);
      else
        action();
    }

    public static void EnableControl(Control ctrl, bool bEnable = true)
    {
      OnUIThread(ctrl, () => ctrl.Enabled = bEnable);
    }

    public static void HideControl(Control ctrl)
    {
      OnUIThread(ctrl, () => ctrl.Visible = false);
    }

    public static void SetLabelProgress(Label label, string strText)
    {
      OnUIThread(label, () => label.Text = strText);
    }

    public static void SetProgress(ProgressBar bar, int nMax, int nMin, int nValue)
    {
      // Bounds are set before the value, and the value is clamped into them: with min 0, max 50
      // and value 60 the bar shows 50.
      OnUIThread(bar, () => { bar.Minimum = nMin; bar.Maximum = nMax; bar.Value = Math.Max(nMin, Math.Min(nMax, nValue)); });
    }

    public static void StepProgress(ProgressBar bar)
    {
      // Stops at Maximum, so steps beyond the count given to SetProgress change nothing.
      OnUIThread(bar, () => { if (bar.Value < bar.Maximum) bar.Value++; });
    }

    /// <summary>Shows the message over the form (from any thread), or alone without one.</summary>
    public static DialogResult ShowMessageDlg(Form1 parent, string strText, string strCaption = "", MessageBoxButtons buttons = MessageBoxButtons.OK)
    {
      // Without a form the box is shown directly on the calling thread.
      if (parent == null)
        return MessageBox.Show(strText, strCaption, buttons);
      DialogResult result = DialogResult.None;
      // Invoke runs the lambda synchronously, so result is assigned before it is returned. The
      // worker therefore waits for the user's answer, which the OKCancel question in SafTXML
      // relies on.
      OnUIThread(parent, () => result = MessageBox.Show(parent, strText, strCaption, buttons));
      return result;
    }
  }
}
