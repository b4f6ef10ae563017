// The Word host example: does Word's part and no more. It opens a document in the Word stand-in,
// loads the add-ins registered for Word, shows their ribbon and command bar buttons, and raises a
// button's click event when it is clicked. Print jobs, envelopes and macro runs are the Word
// stand-in's lines on standard output.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Win32;
using Word = Microsoft.Office.Interop.Word;

namespace WordHost
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: WordHost <document.txt>");
                return 2;
            }
            Application.EnableVisualStyles();
            Word.ApplicationClass word = new Word.ApplicationClass();
            word.ActivePrinter = new PrinterSettings().PrinterName;
            word.Open(args[0]);

            List<ADXAddinModule> addins = LoadAddins(word);
            if (addins.Count == 0)
                Console.WriteLine("No add-in is registered for Word (" + ADXAddinModule.WordAddinsKey + ").");
            Application.Run(new HostWindow(word, addins));
            return 0;
        }

        /// <summary>Loads and connects every add-in registered for Word with LoadBehavior 3.</summary>
        static List<ADXAddinModule> LoadAddins(Word.ApplicationClass word)
        {
            List<ADXAddinModule> addins = new List<ADXAddinModule>();
            RegistryKey key = Registry.CurrentUser.OpenSubKey(ADXAddinModule.WordAddinsKey);
            if (key == null)
                return addins;
            // As Office does, an add-in's own folder is where the assemblies that it uses are found.
            List<string> folders = new List<string>();
            AppDomain.CurrentDomain.AssemblyResolve += delegate(object sender, ResolveEventArgs e)
            {
                foreach (string folder in folders)
                {
                    string path = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                    if (File.Exists(path))
                        return Assembly.LoadFrom(path);
                }
                return null;
            };
            foreach (string progId in key.GetSubKeyNames())
            {
                RegistryKey addin = key.OpenSubKey(progId);
                if (!Equals(addin.GetValue("LoadBehavior"), 3))
                    continue;
                try
                {
                    string assembly = (string)addin.GetValue("Assembly");
                    folders.Add(Path.GetDirectoryName(assembly));
                    Type type = Assembly.LoadFrom(assembly).GetType(progId, true, true);
                    ADXAddinModule module = (ADXAddinModule)Activator.CreateInstance(type);
                    module.HostApplication = word;
                    module.HostVersion = word.Version;
                    addins.Add(module);
                    Console.WriteLine("Loaded add-in " + progId);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Could not load add-in " + progId + ": " + (e.InnerException ?? e).Message);
                }
            }
            return addins;
        }
    }

    /// <summary>The document window: a row per ribbon tab and an "Add-Ins" row of command bars.</summary>
    class HostWindow : Form
    {
        private readonly List<ADXAddinModule> addins;
        private readonly FlowLayoutPanel rows = new FlowLayoutPanel();
        private readonly ToolTip tips = new ToolTip();

        public HostWindow(Word.ApplicationClass word, List<ADXAddinModule> addins)
        {
            this.addins = addins;
            Text = word.ActiveDocument.Name + " - Word";
            Width = 900;
            Height = 400;
            rows.Dock = DockStyle.Fill;
            rows.AutoScroll = true;
            Controls.Add(rows);
            Build();
        }

        /// <summary>Builds the rows again from the controls, whose captions and visibility change.</summary>
        private void Build()
        {
            rows.Controls.Clear();
            List<ADXCommandBar> bars = new List<ADXCommandBar>();
            foreach (ADXAddinModule module in addins)
            {
                foreach (Component component in module.GetContainer().Components)
                {
                    ADXRibbonTab tab = component as ADXRibbonTab;
                    if (tab != null)
                    {
                        FlowLayoutPanel row = Row(tab.Caption);
                        foreach (ADXRibbonGroup group in tab.Controls)
                            foreach (ADXRibbonButton b in group.Controls)
                                if (b.Visible)
                                    Add(row, b.Caption, b.ScreenTip, b.ImageList, b.Image, b.RaiseClick);
                    }
                    if (component is ADXCommandBar)
                        bars.Add((ADXCommandBar)component);
                }
            }
            FlowLayoutPanel addinsRow = Row("Add-Ins");
            foreach (ADXCommandBar bar in bars)
                foreach (ADXCommandBarButton b in bar.Controls)
                    if (b.Visible)
                        Add(addinsRow, b.Caption, b.TooltipText, b.ImageList, b.Image, b.RaiseClick);
        }

        /// <summary>Starts a new row of the window with its caption.</summary>
        private FlowLayoutPanel Row(string caption)
        {
            if (rows.Controls.Count > 0)
                rows.SetFlowBreak(rows.Controls[rows.Controls.Count - 1], true);
            Label label = new Label();
            label.Text = caption;
            label.AutoSize = true;
            rows.Controls.Add(label);
            return rows;
        }

        private void Add(FlowLayoutPanel row, string caption, string tip, ImageList images, int image, Action click)
        {
            Button button = new Button();
            button.Text = caption;
            button.AutoSize = true;
            if (images != null && image >= 0 && image < images.Images.Count)
            {
                button.ImageList = images;
                button.ImageIndex = image;
                button.TextImageRelation = TextImageRelation.ImageBeforeText;
            }
            tips.SetToolTip(button, tip);
            // Under Mono a dialog ended by Hide() leaves this window disabled; Word stays usable.
            button.Click += delegate { click(); Enabled = true; Build(); };
            row.Controls.Add(button);
        }
    }
}
