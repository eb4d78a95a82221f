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
            return (T)Dialogs.Field(search, name);
        }

        /// <summary>Picks the mode and its input, clicks the button that starts a search and returns the listed subjects.</summary>
        private string[] Run(int mode, string keywords = "", DateTime? date = null)
        {
            Dialogs.Shown.Clear();
            Control<ComboBox>("_Option").SelectedIndex = mode;
            Control<TextBox>("_KeyWords").Text = keywords;
            if (date != null)
                Control<DateTimePicker>("_Picker").Value = date.Value;
            Control<Button>("_Save").PerformClick();
            Assert.IsTrue(Dialogs.Until(() => !Control<Thread>("_thread").IsAlive));
            return Control<ListView>("_ListView").Items.Cast<ListViewItem>().Select(item => item.SubItems[4].Text).ToArray();
        }

        [Test]
        public void KeywordModesMatchRecipientsSenderAndSubject()
        {
            CollectionAssert.AreEqual(new[] { "Budget plan" }, Run(0, "BOB"));
            CollectionAssert.AreEqual(new[] { "1 matching message(s) found" }, Dialogs.Shown);
            Assert.AreEqual(2, Run(1, "alice").Length);
            CollectionAssert.AreEqual(new[] { "Lunch" }, Run(2, "lunch"));
            CollectionAssert.IsEmpty(Run(0, "nobody"));
            CollectionAssert.AreEqual(new[] { "No match " }, Dialogs.Shown);
        }

        [Test]
        public void DateModesKeepMessagesStrictlyAfterOrBeforeThePickedDate()
        {
            Assert.AreEqual(2, Run(3, date: new DateTime(2020, 3, 1)).Length);
            CollectionAssert.IsEmpty(Run(4, date: new DateTime(2020, 3, 1)));
            Assert.AreEqual(2, Run(4, date: new DateTime(2020, 3, 3)).Length);
            CollectionAssert.IsEmpty(Run(5, date: new DateTime(2020, 3, 3)));
        }

        [Test]
        public void AttachmentModeTakesNoInputAndListsMessagesWithAttachments()
        {
            CollectionAssert.AreEqual(new[] { "Budget plan" }, Run(6));
            Assert.IsFalse(Control<TextBox>("_KeyWords").Visible);
            Assert.IsFalse(Control<DateTimePicker>("_Picker").Visible);
        }

        [Test]
        public void ShowFileStopsTheRunningSearchAndReportsWhatWasFound()
        {
            Control<Button>("_Save").PerformClick();
            Control<Button>("_Show").PerformClick();
            Assert.IsTrue(Dialogs.Until(() => !Control<Thread>("_thread").IsAlive));
            CollectionAssert.AreEqual(new[] { "No match " }, Dialogs.Shown);
            Assert.IsFalse(Control<Button>("_Show").Enabled);
        }

        [Test]
        public void ClosingBeforeTheReportIsAnsweredEndsTheSearch()
        {
            Dialogs.Answer = DialogResult.None;
            Control<Button>("_Save").PerformClick();
            Assert.IsTrue(Dialogs.Until(() => Dialogs.Shown.Contains("2 matching message(s) found")));
            search.Close();
            Dialogs.Answer = DialogResult.OK;
            Assert.IsTrue(Dialogs.Until(() => !Control<Thread>("_thread").IsAlive));
        }

        [Test]
        public void ResetReturnsToTheFirstModeWithNoKeywordsOrResults()
        {
            Run(2, "lunch");
            Control<Button>("_Search").PerformClick();
            Assert.AreEqual(0, Control<ComboBox>("_Option").SelectedIndex);
            Assert.AreEqual("", Control<TextBox>("_KeyWords").Text);
            Assert.AreEqual(0, Control<ListView>("_ListView").Items.Count);
        }

        [Test]
        public void ButtonsChangeColourUnderTheMouse()
        {
            Button start = Control<Button>("_Save");
            Dialogs.Call(start, "OnMouseEnter", EventArgs.Empty);
            Assert.AreEqual(Color.FromArgb(67, 130, 197).ToArgb(), start.BackColor.ToArgb());
            Dialogs.Call(start, "OnMouseLeave", EventArgs.Empty);
            Assert.AreEqual(Color.White.ToArgb(), start.BackColor.ToArgb());
        }
    }
}
