/*
 * Drives the pages in-process against a directory server loaded for the tests. Private controls
 * are reached by reflection and pressed with PerformClick. Modal message boxes are answered by a
 * polling timer, so a test arms Answer before the action that raises the box. Tests that skip
 * earlier pages set the static fields (bHide, DirectoryEntryList, m_ResultsList, bErrors)
 * themselves. One test stops the server and restarts it in a finally block.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.DirectoryServices;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GALHider;
using Xunit;

namespace GALHider.Tests
{
    /// <summary>
    /// Drives the wizard's pages against the stand-in directory that test.sh loads. Each test
    /// uses its own users, so none depends on another's changes.
    /// </summary>
    public class WizardTests
    {
        /// <summary>
        /// The pages' controls and event handlers are private instance fields and methods, so every
        /// lookup needs these flags.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        static DirectoryEntry Entry(string cn)
        {
            return new DirectoryEntry("LDAP://127.0.0.1/cn=" + cn + ",ou=Users,dc=example,dc=com");
        }

        static object Flag(string cn)
        {
            // A fresh entry is opened on each call, so the value is read from the server and not
            // from an entry a page already loaded. Null means the attribute is unset.
            return Entry(cn).Properties["msExchHideFromAddressLists"].Value;
        }

        static T Get<T>(Form form, string field)
        {
            // A misspelt field name makes GetField return null, and the call then throws.
            return (T)form.GetType().GetField(field, Private).GetValue(form);
        }

        static void Click(Form form, string button)
        {
            // The ButtonXP fields cast to Button because they derive from it. PerformClick raises
            // Click only when the button can be selected, which is why each test shows its page
            // first.
            Get<Button>(form, button).PerformClick();
        }

        static void Activate(Form form)
        {
            // Finds the handler by its naming pattern, for example Results_Activated for a Results
            // page, and calls it with a null sender so the Activated logic runs without the window
            // needing focus.
            form.GetType().GetMethod(form.GetType().Name + "_Activated", Private).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        static string[] Row(ListView list, int index)
        {
            // Collects every cell, and the first subitem is the item's own text, so a four-column
            // row gives four strings.
            ListViewItem item = list.Items[index];
            string[] row = new string[item.SubItems.Count];
            for (int i = 0; i < row.Length; i++)
                row[i] = item.SubItems[i].Text;
            return row;
        }

        /// <summary>
        /// Answers the next modal message box with the named button; the returned slot then holds
        /// its caption and text.
        /// </summary>
        static string[] Answer(string button)
        {
            // The one-slot array lets the timer hand back the text after Answer has returned. The
            // slot stays null if no matching box appears.
            string[] seen = new string[1];
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // The Windows Forms timer ticks on the UI thread while the modal box runs its own
                // message loop, so the tick can find the box among the open forms.
                foreach (Form f in Application.OpenForms)
                    foreach (Control c in f.Controls)
                        if (f.Modal && c is Button && c.Text.Replace("&", "") == button)
                        {
                            timer.Stop();
                            // The result reads like "GALHider: Please tick at least one user.",
                            // and tests match on that caption-plus-text form.
                            seen[0] = f.Text + ": " + f.GetType().GetField("msgbox_text", Private).GetValue(f);
                            ((Button)c).PerformClick();
                            return;
                        }
            };
            timer.Start();
            return seen;
        }

        [Fact]
        public void HideOrShow_ShowAndContinue_OpensChooseOptions()
        {
            HideOrShow page = new HideOrShow();
            page.Show();
            // Checking Show clears Hide because both radios share one group box, so Continue
            // records false.
            Get<RadioButton>(page, "m_ShowRadio").Checked = true;
            Click(page, "m_ContinueButton");

            Assert.False(HideOrShow.bHide);
            Assert.True(page.ChooseOptionsDlg.Visible);
            Assert.Same(page, page.ChooseOptionsDlg.m_PreviousForm);
            // The first page is hidden, not closed, so it remains for Back.
            Assert.False(page.Visible);
        }

        [Fact]
        public void ChooseOptions_ListsUsersAndPassesTickedOnesInListOrder()
        {
            ChooseOptions page = new ChooseOptions();
            page.Show();
            ListView names = Get<ListView>(page, "m_Names");
            // These figures depend on the test directory's contents: 17 user objects, with Alice
            // Archer first and Conference Room last, the latter without a samAccountName.
            Assert.Equal(17, names.Items.Count);
            Assert.Equal(new[] { "Alice Archer", "aarcher" }, Row(names, 0));
            Assert.Equal(new[] { "Conference Room", "" }, Row(names, 16));

            // The box is armed before the click because the click runs the modal box and does not
            // return until the box is closed.
            string[] box = Answer("OK");
            Click(page, "m_ContinueButton");
            Assert.Contains("at least one user", box[0]);
            // The empty-tick guard returns before the next page is shown.
            Assert.False(page.ConfirmNamesDlg.Visible);

            // The rows are ticked out of order to show that the passed list follows list order,
            // not tick order.
            names.Items[2].Checked = true;
            names.Items[0].Checked = true;
            Click(page, "m_ContinueButton");
            Assert.Equal(new[] { names.Items[0].Tag, names.Items[2].Tag }, ChooseOptions.DirectoryEntryList.ToArray());
            Assert.True(page.ConfirmNamesDlg.Visible);
            Assert.False(page.Visible);
        }

        [Fact]
        public void ChooseOptions_UnreadableDirectory_ShowsErrorAndEmptyList()
        {
            // Stops the directory server and waits until its pid file is gone, so the next page's
            // Load cannot connect.
            Process.Start("sh", "-c 'kill $(cat /tmp/galhider-ad/slapd.pid); while [ -e /tmp/galhider-ad/slapd.pid ]; do sleep 0.1; done'").WaitForExit();
            try
            {
                // The box is armed before Show because Load runs inside Show and raises the error
                // box there.
                string[] box = Answer("OK");
                ChooseOptions page = new ChooseOptions();
                page.Show();
                Assert.StartsWith("GALHider: ", box[0]);
                Assert.Empty(Get<ListView>(page, "m_Names").Items);
            }
            finally
            {
                // Runs in finally so that later tests find the directory running even when an
                // assertion above fails.
                Process.Start("sh", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/ad/start")).WaitForExit();
            }
        }

        [Fact]
        public void ConfirmNames_Activated_ListsEntriesAndWording()
        {
            // Sets the statics that ChooseOptions and HideOrShow would normally fill, so
            // ConfirmNames is tested on its own.
            ChooseOptions.DirectoryEntryList = new ArrayList { Entry("Noah Nash"), Entry("Conference Room") };
            HideOrShow.bHide = false;
            ConfirmNames page = new ConfirmNames();
            Activate(page);

            Assert.Equal("The following list of users will be shown in the Exchange Global Address List.", Get<Label>(page, "m_VerifyText").Text);
            ListView names = Get<ListView>(page, "m_Names");
            // The columns are name, samAccountName, distinguished name and the current hide flag,
            // and the flag is empty when unset.
            Assert.Equal(new[] { "Noah Nash", "nnash", "cn=Noah Nash,ou=Users,dc=example,dc=com", "TRUE" }, Row(names, 0));
            Assert.Equal(new[] { "Conference Room", "", "cn=Conference Room,ou=Users,dc=example,dc=com", "" }, Row(names, 1));
            // Start.iScreenWidth is never assigned here, so it keeps its default of 0, which falls
            // below 48 and yields the trial caption.
            Assert.Equal("GALHider v1.0 Trial Version", page.Text);
        }

        [Fact]
        public void ConfirmNames_Hide_AddsChangesOrLeavesFlagAndReportsErrors()
        {
            ChooseOptions.DirectoryEntryList = new ArrayList { Entry("Liam Lopez"), Entry("Mia Moore"), Entry("Noah Nash"), Entry("Olivia Owens") };
            HideOrShow.bHide = true;
            ConfirmNames page = new ConfirmNames();
            page.m_PreviousForm = new Form();
            page.Show();
            Click(page, "m_ContinueButton");

            Assert.True(page.ResultsDlg.Visible);
            Assert.Equal(4, ConfirmNames.m_ResultsList.Count);
            // The first three entries end as "Success". The fourth is refused by the server, so
            // its text starts with the add wording and its attribute stays unset.
            for (int i = 0; i < 3; i++)
                Assert.Equal("Success", ((m_ErrorStruct)ConfirmNames.m_ResultsList[i]).strResult);
            m_ErrorStruct failed = (m_ErrorStruct)ConfirmNames.m_ResultsList[3];
            Assert.StartsWith("An error occurred while attempting to add", failed.strResult);
            Assert.Null(failed.de.Properties["msExchHideFromAddressLists"].Value);
            Assert.True(ConfirmNames.bErrors);
            Assert.Equal("TRUE", Flag("Liam Lopez"));
            Assert.Equal("TRUE", Flag("Mia Moore"));
            Assert.Equal("TRUE", Flag("Noah Nash"));
            Assert.Null(Flag("Olivia Owens"));
        }

        [Fact]
        public void ConfirmNames_Show_ChangesTrueToFalse()
        {
            ChooseOptions.DirectoryEntryList = new ArrayList { Entry("Paul Price") };
            HideOrShow.bHide = false;
            ConfirmNames page = new ConfirmNames();
            page.m_PreviousForm = new Form();
            page.Show();
            Click(page, "m_ContinueButton");

            Assert.Equal("Success", ((m_ErrorStruct)ConfirmNames.m_ResultsList[0]).strResult);
            Assert.False(ConfirmNames.bErrors);
            // Showing writes FALSE rather than removing the attribute.
            Assert.Equal("FALSE", Flag("Paul Price"));
        }

        [Fact]
        public void ConfirmNames_TrialStopsAfterTenAndOffersPurchase()
        {
            ChooseOptions choose = new ChooseOptions();
            choose.Show();
            ListView names = Get<ListView>(choose, "m_Names");
            // Ticks eleven rows, one more than the trial cap of ten. The eleventh row, Kate King,
            // is the one past the cap.
            for (int i = 0; i < 11; i++)
                names.Items[i].Checked = true;
            Click(choose, "m_ContinueButton");
            // Set directly because this test begins at ChooseOptions and skips HideOrShow.
            HideOrShow.bHide = true;

            // Declining the purchase prompt with No leaves the eleventh entry unprocessed.
            string[] prompt = Answer("No");
            Click(choose.ConfirmNamesDlg, "m_ContinueButton");

            // Only ten results are recorded, even though eleven entries were passed.
            Assert.Equal(10, ConfirmNames.m_ResultsList.Count);
            Assert.Equal("Kate King", ((DirectoryEntry)ChooseOptions.DirectoryEntryList[10]).Properties["name"].Value);
            Assert.Null(Flag("Kate King"));
            Assert.StartsWith("GALHider Trial Version: ", prompt[0]);
        }

        static Results ResultsOf(params m_ErrorStruct[] results)
        {
            // Recreates the statics as ConfirmNames would leave them: bErrors is true when any
            // result text differs from "Success".
            ConfirmNames.m_ResultsList = new ArrayList(results);
            ConfirmNames.bErrors = false;
            foreach (m_ErrorStruct es in results)
                ConfirmNames.bErrors |= es.strResult != "Success";
            Results page = new Results();
            page.Show();
            // The handler is also called directly, so the list fills whether or not Show raised
            // Activated.
            Activate(page);
            return page;
        }

        static m_ErrorStruct Result(string cn, string text)
        {
            m_ErrorStruct es = new m_ErrorStruct();
            es.de = Entry(cn);
            es.strResult = text;
            return es;
        }

        [Fact]
        public void Results_Activated_ListsResultsAndBanner()
        {
            Results page = ResultsOf(Result("Noah Nash", "Success"), Result("Olivia Owens", "An error occurred: Object Class Violation"));
            ListView names = Get<ListView>(page, "m_Names");
            Assert.Equal(new[] { "Noah Nash", "nnash", "cn=Noah Nash,ou=Users,dc=example,dc=com", "TRUE", "Success" }, Row(names, 0));
            Assert.Equal("An error occurred: Object Class Violation", Row(names, 1)[4]);
            Assert.Equal("Some accounts were unable to be modified. Results are listed below.", Get<Label>(page, "m_ErrorText").Text);

            page = ResultsOf(Result("Noah Nash", "Success"));
            Assert.Equal("Results are listed below.", Get<Label>(page, "m_ErrorText").Text);
        }

        [Fact]
        public void Results_SaveReport_WritesDesktopFileOrShowsError()
        {
            // Mono reads HOME once, so the desktop is pointed at a fresh folder by its XDG name.
            string desktop = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "Desktop");
            // The folder does not exist yet, so the first save must fail.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);

            Results page = ResultsOf(Result("Noah Nash", "Success"), Result("Conference Room", "An error occurred: Object Class Violation"));
            string[] box = Answer("OK");
            Click(page, "m_SaveReportButton");
            Assert.Contains("There was a problem writing the report file", box[0]);

            // Creating the folder lets the second save succeed at the same path.
            Directory.CreateDirectory(desktop);
            box = Answer("OK");
            Click(page, "m_SaveReportButton");
            Assert.Contains("A report file has been saved to your desktop", box[0]);
            string[] lines = File.ReadAllLines(Path.Combine(desktop, "GALHider Results.txt"));
            // After three header lines come the counts, then five lines per object: name with
            // login in brackets, distinguished name, flag, result and a blank line. An unset flag
            // prints as <not set>.
            Assert.Equal(new[] { "   2 objects", "   1 success", "   1 errors", "" }, new ArraySegment<string>(lines, 3, 4));
            Assert.Equal(new[] { "Noah Nash (nnash)", "cn=Noah Nash,ou=Users,dc=example,dc=com", "msExchHideFromAddressLists = TRUE", "Success", "" }, new ArraySegment<string>(lines, 7, 5));
            Assert.Equal(new[] { "Conference Room ()", "cn=Conference Room,ou=Users,dc=example,dc=com", "msExchHideFromAddressLists = <not set>", "An error occurred: Object Class Violation", "" }, new ArraySegment<string>(lines, 12, 5));
        }

        [Fact]
        public void Results_Close_ClosesEveryPage()
        {
            HideOrShow first = new HideOrShow();
            first.Show();
            Click(first, "m_ContinueButton");
            ChooseOptions choose = first.ChooseOptionsDlg;
            // Ticks one row, so ConfirmNames has a single entry to apply with the default Hide
            // choice.
            Get<ListView>(choose, "m_Names").Items[13].Checked = true;
            Click(choose, "m_ContinueButton");
            Click(choose.ConfirmNamesDlg, "m_ContinueButton");
            Results results = choose.ConfirmNamesDlg.ResultsDlg;
            Click(results, "m_ContinueButton");

            // All four pages end disposed, which shows the close running back through the chain.
            // ChooseOptions' part is its FormClosing closing HideOrShow.
            Assert.True(results.IsDisposed);
            Assert.True(choose.ConfirmNamesDlg.IsDisposed);
            Assert.True(choose.IsDisposed);
            Assert.True(first.IsDisposed);
        }
    }
}
