using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FAIA.Tests
{
    /// <summary>The export as the user starts it from the main form, on the engine (020) over the ace32 stand-in.</summary>
    public class ExportTests
    {
        /// <summary>
        /// Runs the form on its own UI thread, does the first of <paramref name="acts"/> once it is shown and
        /// each next one once the export gave the controls back, answers every message box with its default
        /// button (keeping the texts) and closes the form once the last export gave the controls back.
        /// </summary>
        static List<string> RunForm(params Action<Form1>[] acts)
        {
            var messages = new List<string>();
            Exception error = null;
            var ui = new Thread(() =>
            {
                try
                {
                    var form = new Form1();
                    var timer = new System.Windows.Forms.Timer { Interval = 200 };
                    int acted = 0;
                    timer.Tick += (s, e) =>
                    {
                        foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        {
                            messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                            box.DialogResult = DialogResult.OK;
                        }
                        if (acted > 0 && form.Button1.Enabled && !form.ProgressBar.Visible)
                        {
                            if (acted < acts.Length)
                                acts[acted++](form);
                            else
                            {
                                timer.Stop();
                                form.Close();
                            }
                        }
                    };
                    form.Shown += (s, e) => { timer.Start(); acts[0](form); acted = 1; };
                    Application.Run(form);
                }
                catch (Exception ex) { error = ex; }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(ui.Join(120000), "the form did not finish");
            Assert.Null(error);
            return messages;
        }

        static void Fill(Form1 form, Installation install, string password, string year = "2024")
        {
            form.TxtLogin.Text = "ANNA";
            form.TxtPwd.Text = password;
            form.ComboBoxCompany.Text = "DEMO";
            form.RadioBtnFiscalYear.Checked = true;
            form.ComboBoxFinancial.Items.Add(year);
            form.ComboBoxFinancial.SelectedIndex = 0;
            form.LabelExportDirectory.Text = install.Output;
        }

        [Fact]
        public void Export_goes_through_the_engine_and_stops_at_the_folder_the_unlicensed_login_cannot_open()
        {
            using (var install = new Installation())
            {
                var messages = RunForm(form =>
                {
                    Fill(form, install, "SECRET");
                    Assert.Equal("LU", form.ComboBoxSaftFormat.Text);
                    form.Export();
                    Assert.False(form.Button1.Enabled);
                });

                // No serial in ObdaLin.ini: the engine refuses the login, so the folder does not open.
                Assert.Equal(new[] { "impossible to find or open the accounting folder DEMO" }, messages);
                Assert.Empty(Directory.GetFiles(install.Output));
            }
        }

        static string PathOf(XElement element) => string.Join("/", element.AncestorsAndSelf().Reverse().Select(e => e.Name.LocalName));

        [Fact]
        public void Export_behind_the_serial_check_writes_the_company_its_accounts_customers_suppliers_and_each_years_entries()
        {
            using (var install = new Installation())
            {
                var messages = RunForm(form =>
                {
                    Fill(form, install, "SECRET", "2025");
                    form.Api = new BehindTheCheck();
                    form.Export();
                }, form =>
                {
                    form.RadioBtnCivilYear.Checked = true;
                    form.ComboBoxYear.Items.Add("2024");
                    form.ComboBoxYear.SelectedIndex = 0;
                    form.Export();
                });

                // (The LU chart check may ask first whether to go on; the default answer goes on.)
                Assert.Equal(2, messages.Count(m => m.StartsWith("Data exported successfully")));
                // Read back: every element written stands where the template (FAIA_LU.xml) has it.
                var xml = XDocument.Load(Path.Combine(install.Output, "FAIA_DEMO_2025.xml"));
                var template = XDocument.Load(Path.Combine(Form1.ResourcesPath, "FAIA_LU.xml"));
                var paths = new HashSet<string>(template.Descendants().Where(e => !e.Name.LocalName.StartsWith("SafT_") && !e.Name.LocalName.StartsWith("ZALRINEX_")).Select(PathOf));
                Assert.All(xml.Descendants(), e => Assert.Contains(PathOf(e), paths));
                XNamespace ns = "urn:OECD:StandardAuditFile-Taxation/2.00";
                Func<string, string[]> rows = name => xml.Descendants(ns + name).Select(e => string.Join(" ", e.Elements().Where(c => !c.HasElements).Select(c => c.Value))).ToArray();
                Assert.Equal(new[] { "Demo Trading SA" }, rows("Company"));
                Assert.Equal(new[] { "2025-01-01 2025-12-31" }, rows("SelectionCriteria"));
                Assert.Equal(new[] { "400000 Customers Assets", "440000 Suppliers Liabilities", "604000 Purchases Charges", "700000 Sales Income" }, rows("Account"));
                Assert.Equal(new[] { "C001 Client Alpha", "C002 Client Beta" }, rows("Customer"));
                Assert.Equal(new[] { "S001 Supplier Gamma" }, rows("Supplier"));
                Assert.Equal(new[] { "VEN Sales journal", "ACH Purchase journal" }, rows("Journal"));
                // Each entry under its own journal, of the year asked only.
                Func<XDocument, string[]> entries = doc => doc.Descendants(ns + "Transaction").Select(t => t.Parent.Element(ns + "JournalID").Value + " " + string.Join(" ", t.Elements().Select(c => c.Value))).ToArray();
                Assert.Equal(new[] { "VEN 2 2025-03-20 400000 351", "VEN 2 2025-03-20 700000 -351", "ACH 2 2025-02-10 440000 -234", "ACH 2 2025-02-10 604000 234" }, entries(xml));
                Assert.Equal(new[] { "VEN 1 2024-03-15 400000 1170", "VEN 1 2024-03-15 700000 -1170", "ACH 1 2024-04-10 440000 -585", "ACH 1 2024-04-10 604000 585" },
                             entries(XDocument.Load(Path.Combine(install.Output, "FAIA_DEMO_2024.xml"))));
            }
        }

        [Fact]
        public void A_book_year_the_company_does_not_have_is_reported_and_nothing_is_written()
        {
            using (var install = new Installation())
            {
                var messages = RunForm(form =>
                {
                    Fill(form, install, "SECRET", "2031");
                    form.Api = new BehindTheCheck();
                    form.Export();
                });

                Assert.Equal(new[] { "Warning impossible to find or open the bookyear 2031 for the folder DEMO" }, messages);
                Assert.Empty(Directory.GetFiles(install.Output));
            }
        }

        [Fact]
        public void A_wrong_password_is_reported_nothing_is_written_and_the_window_exports_again()
        {
            using (var install = new Installation())
            {
                string[] written = null;
                var messages = RunForm(form =>
                {
                    Fill(form, install, "WRONG");
                    form.Api = new BehindTheCheck();
                    form.Export();
                }, form =>
                {
                    written = Directory.GetFiles(install.Output);
                    form.TxtPwd.Text = "SECRET";
                    form.Export();
                });

                Assert.Equal("impossible to find or open the accounting folder DEMO", messages[0]);
                Assert.Empty(written);
                Assert.StartsWith("Data exported successfully", messages.Last());
                Assert.True(File.Exists(Path.Combine(install.Output, "FAIA_DEMO_2024.xml")));
            }
        }

        [Fact]
        public void A_missing_template_is_reported_and_nothing_starts()
        {
            using (var install = new Installation())
            {
                var messages = RunForm(form =>
                {
                    Fill(form, install, "SECRET");
                    form.ComboBoxSaftFormat.Items.Add("FR");
                    form.ComboBoxSaftFormat.Text = "FR";
                    form.Export();
                });

                Assert.Single(messages);
                Assert.Contains("FAIA_FR.xml", messages[0]);
                Assert.Empty(Directory.GetFiles(install.Output));
            }
        }

        const string CustomerName = "<Name><SafT_Type>FIELD</SafT_Type><ZALRINEX_Table>CSF</ZALRINEX_Table><ZALRINEX_Field>NAME1</ZALRINEX_Field>";

        /// <summary>
        /// Exports book year 2024 behind the check with format T: the LU template (and its SafT types) with
        /// <paramref name="from"/> replaced by <paramref name="to"/>; returns the messages and the file written (or null).
        /// </summary>
        static List<string> ExportEdited(string from, string to, out XDocument xml)
        {
            string template = Path.Combine(Form1.ResourcesPath, "FAIA_T.xml"), types = Path.Combine(Form1.ResourcesPath, "SaftType_T.xml");
            string text = File.ReadAllText(Path.Combine(Form1.ResourcesPath, "FAIA_LU.xml"));
            Assert.Contains(from, text);
            File.WriteAllText(template, text.Replace(from, to));
            File.Copy(Path.Combine(Form1.ResourcesPath, "SaftType_LU.xml"), types, true);
            try
            {
                using (var install = new Installation())
                {
                    var messages = RunForm(form =>
                    {
                        Fill(form, install, "SECRET");
                        form.ComboBoxSaftFormat.Items.Add("T");
                        form.ComboBoxSaftFormat.Text = "T";
                        form.Api = new BehindTheCheck();
                        form.Export();
                    });
                    string file = Path.Combine(install.Output, "FAIA_DEMO_2024.xml");
                    xml = File.Exists(file) ? XDocument.Load(file) : null;
                    return messages;
                }
            }
            finally
            {
                File.Delete(template);
                File.Delete(types);
            }
        }

        static string[] CustomerNames(XDocument xml)
        {
            XNamespace ns = "urn:OECD:StandardAuditFile-Taxation/2.00";
            return xml.Descendants(ns + "Customer").Select(c => c.Element(ns + "CustomerID").Value + ":" + (string)c.Element(ns + "Name")).ToArray();
        }

        [Fact]
        public void A_field_condition_IN_a_list_tests_the_fields_value()
        {
            XDocument xml;
            var messages = ExportEdited(CustomerName, CustomerName + "<ZALRINEX_Conditions>NUMBER IN ('C001','C003')</ZALRINEX_Conditions>", out xml);

            Assert.Equal(new[] { "Data exported successfully" }, messages);
            Assert.Equal(new[] { "C001:Client Alpha", "C002:" }, CustomerNames(xml));
        }

        [Fact]
        public void A_field_condition_opening_with_a_group_also_tests_the_terms_after_it()
        {
            XDocument xml;
            var messages = ExportEdited(CustomerName, CustomerName + "<ZALRINEX_Conditions>(TYPE='1') AND NUMBER='C002'</ZALRINEX_Conditions>", out xml);

            Assert.Equal(new[] { "Data exported successfully" }, messages);
            Assert.Equal(new[] { "C001:", "C002:Client Beta" }, CustomerNames(xml));
        }

        [Fact]
        public void A_bracket_left_open_in_a_field_condition_does_not_stop_the_export()
        {
            XDocument xml;
            var messages = ExportEdited(CustomerName, CustomerName + "<ZALRINEX_Conditions>NAME1&lt;&gt;[CSF.NUMBER</ZALRINEX_Conditions>", out xml);

            Assert.Equal(new[] { "Data exported successfully" }, messages);
            Assert.Equal(new[] { "C001:Client Alpha", "C002:Client Beta" }, CustomerNames(xml));
        }

        [Fact]
        public void A_field_whose_format_the_types_do_not_list_is_exported_as_read()
        {
            XDocument xml;
            var messages = ExportEdited(CustomerName + "<SafT_Format>SAFmiddle2textType", CustomerName + "<SafT_Format>SAFlongtextType", out xml);

            Assert.Equal(new[] { "Data exported successfully" }, messages);
            Assert.Equal(new[] { "C001:Client Alpha", "C002:Client Beta" }, CustomerNames(xml));
        }

        [Fact]
        public void A_failure_while_writing_the_file_is_reported_instead_of_success()
        {
            XDocument xml;
            // A threshold written "20%" instead of "20" stops the writing at the first customer name.
            var messages = ExportEdited(CustomerName, CustomerName + "<ZALRINEX_DataToCheck>EMPTY(20%)</ZALRINEX_DataToCheck><ZALRINEX_DataToCheckMsgName>Customer names</ZALRINEX_DataToCheckMsgName>", out xml);

            Assert.Single(messages);
            Assert.StartsWith("Error when writing the FAIA file", messages[0]);
        }
    }
}
