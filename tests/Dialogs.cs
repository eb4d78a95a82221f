using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace QuadeRio.Tests
{
    /// <summary>
    /// Answers the message boxes the program opens while a test pumps the UI thread, and keeps
    /// their texts.
    /// </summary>
    public static class Dialogs
    {
        public static readonly List<string> Shown = new List<string>();
        public static DialogResult Answer = DialogResult.Yes;
        /// <summary>Gets each other modal window the program opens, to read and close it.</summary>
        public static Action<Form> Modal;
        private static System.Windows.Forms.Timer timer;
        private static readonly HashSet<Form> handled = new HashSet<Form>();

        public static void Start()
        {
            // Fonts left by the last test are freed now, not by the finalizer while a window draws:
            // libgdiplus can crash when both happen at once.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Shown.Clear();
            Answer = DialogResult.Yes;
            Modal = null;
            if (timer != null)
                return;
            timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) => CloseMessageBoxes();
            timer.Start();
        }

        /// <summary>Answers the next folder or file dialog with the given path.</summary>
        public static void Pick(string path)
        {
            Modal = form =>
            {
                object owner = form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                FileDialog files = owner as FileDialog;
                if (owner is FolderBrowserDialog)
                    ((FolderBrowserDialog)owner).SelectedPath = path;
                foreach (Control control in form.Controls)
                {
                    if (files != null && control is ComboBox && control.Text == System.IO.Path.GetFileName(files.FileName))
                        control.Text = path;
                }
                form.AcceptButton.PerformClick();
            };
        }

        private static void CloseMessageBoxes()
        {
            foreach (Form form in new List<Form>(Application.OpenForms.Cast()))
            {
                if (!form.Visible || !form.Modal)
                    continue;
                if (form.GetType().Name != "MessageBoxForm")
                {
                    // Outside the tick, so that a message box the window opens while closing is answered.
                    Action<Form> handler = Modal;
                    if (handler != null && handled.Add(form))
                        form.BeginInvoke((MethodInvoker)(() => handler(form)));
                    continue;
                }
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                Shown.Add(text == null ? form.Text : (string)text.GetValue(form));
                form.DialogResult = Answer;
            }
        }

        private static IEnumerable<Form> Cast(this FormCollection forms)
        {
            foreach (Form form in forms)
                yield return form;
        }

        /// <summary>Pumps messages until the condition holds or the time runs out.</summary>
        public static bool Until(Func<bool> condition, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        public static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(target);
        }

        public static void Call(object target, string name, params object[] args)
        {
            target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(target, args);
        }
    }
}
