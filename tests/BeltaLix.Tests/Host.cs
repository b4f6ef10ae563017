using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using JalreLor;
using Microsoft.Win32;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BeltaLix.Tests
{
    /// <summary>What happened while a test acted: the Word stand-in's lines and the dialogs shown.</summary>
    public class Outcome
    {
        public List<string> Lines = new List<string>();
        public List<string> Dialogs = new List<string>();
    }

    /// <summary>
    /// Does Word's part for the tests, as the Word host does: one thread owns every window, one
    /// Word application holds the open document, and the add-in is connected to it.
    /// </summary>
    public static class Host
    {
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private static readonly string folder = Path.Combine(Path.GetTempPath(), "beltalix-tests-" + Guid.NewGuid().ToString("N"));
        public static Word.ApplicationClass App;

        static Host()
        {
            Thread thread = new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Directory.CreateDirectory(folder);
        }

        public static AddinModule Module { get { return AddinModule.CurrentInstance; } }

        /// <summary>Runs an action on the window thread.</summary>
        public static void Run(Action action)
        {
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try { action(); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            });
            if (!done.Wait(TimeSpan.FromSeconds(120)))
                throw new TimeoutException("The window thread did not finish");
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Starts the add-in in Word, as Word does when it starts.</summary>
        public static AddinModule StartAddin()
        {
            AddinModule module = null;
            Run(() =>
            {
                if (App == null)
                {
                    App = new Word.ApplicationClass();
                    App.ActivePrinter = "Office_Laser";
                    App.Open(Document("one page"));
                }
                module = new AddinModule();
                module.HostApplication = App;
                module.HostVersion = App.Version;
            });
            return module;
        }

        /// <summary>
        /// A clean registry for BeltaLix with a trial started today, and profiles 0 to 2 named and
        /// set up on Front_Desk: first tray Letterhead (4), other tray Plain Paper (7).
        /// </summary>
        public static void Reset()
        {
            Run(() =>
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\BeltaLix", false);
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\BeltaLix", false);
                // Mono keeps a key opened as "Key\" apart from "Key": clear what Reg reads that way.
                Clear(Registry.CurrentUser, @"Software\BeltaLix\", "PrinterMapRegex", "SuppressMailMerge", "ProtectPassword");
                Clear(Registry.CurrentUser, @"Software\BeltaLix\Key\", "LicenseDotNet");
                Clear(Registry.LocalMachine, @"Software\BeltaLix\Key\", "LicenseDotNet");
                Reg.RegSetup();
                Reg.RegSetFirstStartDate(DateTime.Today.ToString("yyyy-MM-dd"));
                for (int i = 0; i < 3; i++)
                    Profile(i).SetValue("Name", new[] { "Letter", "Invoice", "Memo" }[i]);
            });
            if (AddinModule.CurrentInstance == null)
                StartAddin();
            Run(() =>
            {
                App.ActivePrinter = "Office_Laser";
                Module.ClearNextPageRange();
                LicenseServer.WarningShown = true;
            });
        }

        private static void Clear(RegistryKey root, string key, params string[] names)
        {
            RegistryKey open = root.CreateSubKey(key);
            foreach (string name in names)
                open.DeleteValue(name, false);
        }

        public static RegistryKey Profile(int i)
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\BeltaLix\Profiles\" + i);
            key.SetValue("PrinterName", "Front_Desk");
            key.SetValue("FirstBinName", "Letterhead");
            key.SetValue("FirstBinNumber", 4);
            key.SetValue("OtherBinName", "Plain Paper");
            key.SetValue("OtherBinNumber", 7);
            return key;
        }

        /// <summary>A document file for the Word stand-in: one text a page, markers allowed.</summary>
        public static string Document(params string[] pages)
        {
            string path = Path.Combine(folder, "doc" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".txt");
            File.WriteAllText(path, string.Join("\n\f", pages) + "\n");
            return path;
        }

        public static Word.Document Open(params string[] pages)
        {
            Word.Document doc = null;
            Run(() => doc = App.Open(Document(pages)));
            return doc;
        }

        /// <summary>Clicks a profile's ribbon button (profile counted from 0).</summary>
        public static Outcome Click(int profile, params object[] answers)
        {
            return Do(() => AddinModule.profileButtons[profile].RaiseClick(), answers);
        }

        /// <summary>
        /// Runs an action on the window thread and answers each dialog or message box that it
        /// shows with the next answer: a button's text, or an action on the form. With no answer
        /// left, a dialog is cancelled.
        /// </summary>
        public static Outcome Do(Action action, params object[] answers)
        {
            Outcome outcome = new Outcome();
            Run(() =>
            {
                Queue<object> queue = new Queue<object>(answers);
                HashSet<Form> answering = new HashSet<Form>();
                TextWriter console = Console.Out;
                StringWriter output = new StringWriter();
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (!form.Visible || !form.Modal || answering.Contains(form))
                            continue;
                        answering.Add(form);
                        outcome.Dialogs.Add(Describe(form));
                        object answer = queue.Count > 0 ? queue.Dequeue() : null;
                        if (answer is Action<Form>)
                            ((Action<Form>)answer)(form);
                        else
                            Press(form, (string)answer ?? "Cancel", "No", "OK");
                        answering.Remove(form);
                    }
                };
                Console.SetOut(output);
                timer.Start();
                try
                {
                    action();
                }
                finally
                {
                    timer.Stop();
                    timer.Dispose();
                    Console.SetOut(console);
                }
                outcome.Lines.AddRange(output.ToString().Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l != ""));
            });
            return outcome;
        }

        private static string Describe(Form form)
        {
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return text != null ? (string)text.GetValue(form) : form.Text;
        }

        /// <summary>Clicks the first of the named buttons that the form has.</summary>
        public static void Press(Form form, params string[] names)
        {
            List<Button> buttons = new List<Button>();
            Collect(form, buttons);
            foreach (string name in names)
            {
                Button button = buttons.FirstOrDefault(b => b.Text.Replace("&", "") == name);
                if (button != null)
                {
                    button.PerformClick();
                    return;
                }
            }
            form.Close();
        }

        private static void Collect(Control parent, List<Button> buttons)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is Button)
                    buttons.Add((Button)c);
                Collect(c, buttons);
            }
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }
    }
}
