/*
 * Runs Form1 as a user would. RunForm hosts the form on its own STA thread and polls it with a
 * timer that records and closes each message box and closes the form once the export has finished.
 * Fill sets the login, company, fiscal year and output folder. The tests then call Export and
 * check the texts that were shown and the output folder. Test parallelization is turned off for
 * the assembly because the timer finds message boxes through Application.OpenForms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FAIA.Tests
{
    /// <summary>J1: the export as the user starts it from the main form, on the engine (020) over the ace32 stand-in.</summary>
    public class ExportTests
    {
        /// <summary>
        /// Runs the form on its own UI thread, does <paramref name="act"/> once it is shown, answers every
        /// message box with its default button (keeping the texts) and closes the form once the export gave
        /// the controls back.
        /// </summary>
        static List<string> RunForm(Action<Form1> act)
        {
            var messages = new List<string>();
            Exception error = null;
            // Any exception on the UI thread is stored and asserted after Join, because otherwise
            // it would not fail the test.
            var ui = new Thread(() =>
            {
                try
                {
                    var form = new Form1();
                    // This is a Windows Forms timer, so its Tick runs on the UI thread, including
                    // inside the loop of a modal message box that act may open.
                    var timer = new System.Windows.Forms.Timer { Interval = 200 };
                    bool acted = false;
                    timer.Tick += (s, e) =>
                    {
                        // Message boxes are recognised by the type name MessageBoxForm, and their
                        // text is read from the private field msgbox_text through reflection.
                        foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        {
                            messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                            box.Close();
                        }
                        // The form is closed only after act has run, Button1 is enabled again and
                        // the progress bar is hidden. Closing earlier would cut off a running
                        // export.
                        if (acted && form.Button1.Enabled && !form.ProgressBar.Visible)
                        {
                            timer.Stop();
                            form.Close();
                        }
                    };
                    // The timer starts before act, so that a box shown during act is still
                    // answered.
                    form.Shown += (s, e) => { timer.Start(); act(form); acted = true; };
                    Application.Run(form);
                }
                catch (Exception ex) { error = ex; }
            });
            // Windows Forms needs an STA thread.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // The test waits at most 120000 ms, two minutes, for the form to close.
            Assert.True(ui.Join(120000), "the form did not finish");
            Assert.Null(error);
            return messages;
        }

        static void Fill(Form1 form, Installation install, string password)
        {
            form.TxtLogin.Text = "ANNA";
            form.TxtPwd.Text = password;
            form.ComboBoxCompany.Text = "DEMO";
            form.RadioBtnFiscalYear.Checked = true;
            form.ComboBoxFinancial.Items.Add("2024");
            form.ComboBoxFinancial.SelectedIndex = 0;
            // The export writes into this folder, and the tests expect it to stay empty.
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
                    // Button1 is disabled as soon as Export starts, and RunForm waits for it to be
                    // enabled again.
                    Assert.False(form.Button1.Enabled);
                });

                // No serial in ObdaLin.ini: the engine refuses the login, so the folder does not open.
                Assert.Equal(new[] { "impossible to find or open the accounting folder DEMO" }, messages);
                Assert.Empty(Directory.GetFiles(install.Output));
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
                    // FR is added and selected here, but the Resources provide no FAIA_FR.xml
                    // template, so a single message names it and nothing is written.
                    form.ComboBoxSaftFormat.Items.Add("FR");
                    form.ComboBoxSaftFormat.Text = "FR";
                    form.Export();
                });

                Assert.Single(messages);
                Assert.Contains("FAIA_FR.xml", messages[0]);
                Assert.Empty(Directory.GetFiles(install.Output));
            }
        }
    }
}
