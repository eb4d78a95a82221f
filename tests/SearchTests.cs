/*
 * Drives the SearchMails window over two mbox files built by Mail. The tests set its private
 * controls by reflection, click its buttons and pump the UI with Dialogs.Until until its _thread
 * ends, then read the subject column of the result list. Dialogs.Start in setup clears the
 * recorded message-box texts and makes every box answer Yes, so each test can check exactly which
 * reports appeared.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace QuadeRio.Tests
{
    /// <summary>
    /// Windows Forms controls and modal dialogs need a single-threaded apartment.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class SearchTests
    {
        private SearchMails search;

        [SetUp]
        public void Open()
        {
            Dialogs.Start();
            string folder = Mail.NewFolder();
            Mail.Mbox(folder, "one", "Budget plan", "Bob <bob@example.com>", "numbers inside", "notes.txt");
            Mail.Mbox(folder, "two", "Lunch", "Carol <carol@example.com>", "at noon");
            // The paths are sorted so the window always receives the files in the same order.
            search = new SearchMails(Directory.GetFiles(folder, "*.mbox").OrderBy(f => f).ToList());
            search.Show();
        }

        [TearDown]
        public void Close()
        {
            search.Close();
            search.Dispose();
        }

        private T Control<T>(string name)
        {
            // Reads a private field by name. A misspelt name makes GetField return null, and the
            // call then throws instead of returning null.
            return (T)Dialogs.Field(search, name);
        }

        /// <summary>Picks the mode and its input, clicks the button that starts a search and returns the listed subjects.</summary>
        private string[] Run(int mode, string keywords = "", DateTime? date = null)
        {
            // Clears the recorded texts so that Shown holds only the reports from this run.
            Dialogs.Shown.Clear();
            // The tests below show the mode order: 0 sender, 1 recipients, 2 subject, 3
            // attachment, 4 and 5 the date, 6 urgent.
            Control<ComboBox>("_Option").SelectedIndex = mode;
            Control<TextBox>("_KeyWords").Text = keywords;
            if (date != null)
                Control<DateTimePicker>("_Picker").Value = date.Value;
            Control<Button>("_Search").PerformClick();
            // Waits at most the default 30 seconds while pumping messages, so the search thread's
            // work on the UI thread and its report box can run. The assert fails if the thread is
            // still alive.
            Assert.IsTrue(Dialogs.Until(() => !Control<Thread>("_thread").IsAlive));
            // Sub-item 4 of each row is the subject column.
            return Control<ListView>("_ListView").Items.Cast<ListViewItem>().Select(item => item.SubItems[4].Text).ToArray();
        }

        [Test]
        public void KeywordModesMatchSenderRecipientsAndSubjectUnderTheirColumns()
        {
            // "BOB" finds the lowercase recipient address, so matching ignores case.
            CollectionAssert.AreEqual(new[] { "Budget plan" }, Run(1, "BOB"));
            CollectionAssert.AreEqual(new[] { "1 matching message(s) found" }, Dialogs.Shown);
            ListViewItem row = Control<ListView>("_ListView").Items[0];
            // Columns 1 and 2 show display names rather than full addresses.
            CollectionAssert.AreEqual(new[] { "Alice", "Bob" }, new[] { row.SubItems[1].Text, row.SubItems[2].Text });
            StringAssert.Contains("2020", row.SubItems[3].Text);
            Assert.AreEqual(2, Run(0, "alice").Length);
            // The keyword appears only in a recipient, so sender mode lists nothing.
            CollectionAssert.IsEmpty(Run(0, "bob"));
            CollectionAssert.AreEqual(new[] { "Lunch" }, Run(2, "lunch"));
            CollectionAssert.IsEmpty(Run(1, "nobody"));
            // The no-match text ends with a space, and the comparison is exact.
            CollectionAssert.AreEqual(new[] { "No match " }, Dialogs.Shown);
        }

        [Test]
        public void DateModesKeepMessagesStrictlyAfterOrBeforeThePickedDate()
        {
            // Both messages carry the same fixed date. A day before it is matched by mode 5 and a
            // day after it by mode 4, never the other way round.
            Assert.AreEqual(2, Run(5, date: new DateTime(2020, 3, 1)).Length);
            CollectionAssert.IsEmpty(Run(4, date: new DateTime(2020, 3, 1)));
            Assert.AreEqual(2, Run(4, date: new DateTime(2020, 3, 3)).Length);
            CollectionAssert.IsEmpty(Run(5, date: new DateTime(2020, 3, 3)));
        }

        [Test]
        public void AttachmentAndUrgentModesTakeNoInputAndListTheirMessages()
        {
            // Only the first file has an attachment. These modes also hide both input controls.
            CollectionAssert.AreEqual(new[] { "Budget plan" }, Run(3));
            Assert.IsFalse(Control<TextBox>("_KeyWords").Visible);
            Assert.IsFalse(Control<DateTimePicker>("_Picker").Visible);
            // A unique third file goes into the temp root. An Importance: high header is inserted
            // before MIME-Version, and the file is added straight to the window's message list.
            string urgent = Mail.Mbox(Path.GetTempPath(), "urgent-" + Guid.NewGuid().ToString("N"), "Fire", "Bob <bob@example.com>", "now");
            File.WriteAllText(urgent, File.ReadAllText(urgent).Replace("MIME-Version", "Importance: high\nMIME-Version"));
            ((List<string>)Dialogs.Field(search, "_Messages")).Add(urgent);
            // The two original files lack that header, so only the new subject is listed.
            CollectionAssert.AreEqual(new[] { "Fire" }, Run(6));
        }

        [Test]
        public void ShowFileStopsTheRunningSearchAndReportsWhatWasFound()
        {
            // Show is clicked at once, without pumping, so the search is stopped before it finds
            // anything and reports "No match ".
            Control<Button>("_Search").PerformClick();
            Control<Button>("_Show").PerformClick();
            Assert.IsTrue(Dialogs.Until(() => !Control<Thread>("_thread").IsAlive));
            CollectionAssert.AreEqual(new[] { "No match " }, Dialogs.Shown);
            Assert.IsFalse(Control<Button>("_Show").Enabled);
        }

        [Test]
        public void ClosingBeforeTheReportIsAnsweredEndsTheSearch()
        {
            // A result of None leaves the report box open, so the window is closed while the
            // report is still pending.
            Dialogs.Answer = DialogResult.None;
            Control<Button>("_Search").PerformClick();
            // With no mode or input set, both messages match.
            Assert.IsTrue(Dialogs.Until(() => Dialogs.Shown.Contains("2 matching message(s) found")));
            search.Close();
            // Once the report box is answered, the search thread must end even though its window
            // has been closed.
            Dialogs.Answer = DialogResult.OK;
            Assert.IsTrue(Dialogs.Until(() => !Control<Thread>("_thread").IsAlive));
        }

        [Test]
        public void ExportResetsTheFormAndEndsARunningSearch()
        {
            Run(1, "BOB");
            // Export puts the mode back to 0, clears the keywords and empties the list.
            Control<Button>("_Save").PerformClick();
            Assert.AreEqual(0, Control<ComboBox>("_Option").SelectedIndex);
            Assert.AreEqual("", Control<TextBox>("_KeyWords").Text);
            Assert.AreEqual(0, Control<ListView>("_ListView").Items.Count);
            // Clicked before the UI thread has taken the new search's first call, it ends that search unreported.
            Dialogs.Shown.Clear();
            Control<Button>("_Search").PerformClick();
            Control<Button>("_Save").PerformClick();
            Assert.IsTrue(Dialogs.Until(() => !Control<Thread>("_thread").IsAlive));
            // No text was recorded, so the stopped search showed no report.
            CollectionAssert.IsEmpty(Dialogs.Shown);
            Assert.AreEqual(0, Control<ListView>("_ListView").Items.Count);
        }

        [Test]
        public void ButtonsChangeColourUnderTheMouse()
        {
            Button start = Control<Button>("_Save");
            // The mouse handlers are protected, so they are invoked by reflection. Colours are
            // compared by ToArgb because Color equality also compares names.
            Dialogs.Call(start, "OnMouseEnter", EventArgs.Empty);
            Assert.AreEqual(Color.FromArgb(67, 130, 197).ToArgb(), start.BackColor.ToArgb());
            Dialogs.Call(start, "OnMouseLeave", EventArgs.Empty);
            Assert.AreEqual(Color.White.ToArgb(), start.BackColor.ToArgb());
        }
    }
}
