/*
 * Edits the per-profile print settings held by Reg, using one panel of controls that is moved onto
 * whichever profile tab is selected. Showing the form, changing tab or calling SelectTab runs
 * LoadProfile. LoadProfile sets profile and fills every control from the registry while loading is
 * true, so the change events this raises write nothing back. After that, each control's change
 * handler saves its value for the current profile straight away. Choosing a printer in either
 * printer list also rebuilds the two tray lists beneath it from that printer's paper sources.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace BeltaLix
{
    /// <summary>
    /// The settings screen: a tab per print profile. The selected profile is loaded from the
    /// registry when its tab is selected, and each change is written back through Reg at once, as
    /// Envelope does, so OK only closes the form.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl profileTabs;
        private System.Windows.Forms.Panel profilePanel;
        private System.Windows.Forms.GroupBox printingGroup;
        private System.Windows.Forms.GroupBox extraGroup;
        private System.Windows.Forms.GroupBox optionsGroup;
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.TextBox nameText;
        private System.Windows.Forms.CheckBox visibleCheck;
        private System.Windows.Forms.Label imageLabel;
        private System.Windows.Forms.NumericUpDown imageUpDown;
        private System.Windows.Forms.Label printerLabel;
        private System.Windows.Forms.ComboBox printerCombo;
        private System.Windows.Forms.Label firstTrayLabel;
        private System.Windows.Forms.ComboBox firstTrayCombo;
        private System.Windows.Forms.Label firstPagesLabel;
        private System.Windows.Forms.NumericUpDown firstPagesUpDown;
        private System.Windows.Forms.Label otherTrayLabel;
        private System.Windows.Forms.ComboBox otherTrayCombo;
        private System.Windows.Forms.Label copiesLabel;
        private System.Windows.Forms.NumericUpDown copiesUpDown;
        private System.Windows.Forms.Label extraPrinterLabel;
        private System.Windows.Forms.ComboBox extraPrinterCombo;
        private System.Windows.Forms.Label extraFirstTrayLabel;
        private System.Windows.Forms.ComboBox extraFirstTrayCombo;
        private System.Windows.Forms.Label extraFirstPagesLabel;
        private System.Windows.Forms.NumericUpDown extraFirstPagesUpDown;
        private System.Windows.Forms.Label extraOtherTrayLabel;
        private System.Windows.Forms.ComboBox extraOtherTrayCombo;
        private System.Windows.Forms.Label extraCopiesLabel;
        private System.Windows.Forms.NumericUpDown extraCopiesUpDown;
        private System.Windows.Forms.CheckBox defaultPrinterCheck;
        private System.Windows.Forms.Label segmentLabel;
        private System.Windows.Forms.NumericUpDown segmentUpDown;
        private System.Windows.Forms.CheckBox selectPagesCheck;
        private System.Windows.Forms.CheckBox selectCopiesCheck;
        private System.Windows.Forms.CheckBox rememberCopiesCheck;
        private System.Windows.Forms.Label pageRangeLabel;
        private System.Windows.Forms.TextBox pageRangeText;
        private System.Windows.Forms.Label beforeMacroLabel;
        private System.Windows.Forms.TextBox beforeMacroText;
        private System.Windows.Forms.Label afterMacroLabel;
        private System.Windows.Forms.TextBox afterMacroText;
        private System.Windows.Forms.Label beforeMacroExtraLabel;
        private System.Windows.Forms.TextBox beforeMacroExtraText;
        private System.Windows.Forms.Label afterMacroExtraLabel;
        private System.Windows.Forms.TextBox afterMacroExtraText;
        private System.Windows.Forms.Button envelopeButton;
        private System.Windows.Forms.Button okButton;

        /// <summary>The profile whose tab is selected.</summary>
        private int profile;

        /// <summary>Set while the controls are filled from the registry, so nothing is written back.</summary>
        private bool loading;

        /// <summary>
        /// Only the tabs are built here. The controls are filled later by LoadProfile, once the
        /// form becomes visible or a tab is selected.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            // Pins the window to its designer size, so it cannot be resized even though its border
            // style stays the default sizable one.
            MaximumSize = MinimumSize = Size;
            Text = Reg.GetBrandName() + " Settings";
            // An empty file name keeps the default icon, and a file that cannot be loaded as an
            // icon is ignored by the empty catch.
            string iconFilename = Reg.RegGetBrandIconFile();
            if (iconFilename != "")
            {
                try
                {
                    this.Icon = new Icon(iconFilename);
                }
                catch (Exception) { }
            }

            int numProfiles = Reg.GetNumProfiles();
            // Any count outside 1 to 20 becomes 20, so a stored 0 or 25 gives 20 tabs while 5
            // gives 5.
            if (numProfiles > 20 || numProfiles < 1) numProfiles = 20;
            for (int i = 0; i < numProfiles; i++)
            {
                // The tab's index is also the profile number that LoadProfile and every handler
                // pass to Reg.
                profileTabs.TabPages.Add(new TabPage(TabText(i)));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.profileTabs = new System.Windows.Forms.TabControl();
            this.profilePanel = new System.Windows.Forms.Panel();
            this.printingGroup = new System.Windows.Forms.GroupBox();
            this.extraGroup = new System.Windows.Forms.GroupBox();
            this.optionsGroup = new System.Windows.Forms.GroupBox();
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameText = new System.Windows.Forms.TextBox();
            this.visibleCheck = new System.Windows.Forms.CheckBox();
            this.imageLabel = new System.Windows.Forms.Label();
            this.imageUpDown = new System.Windows.Forms.NumericUpDown();
            this.printerLabel = new System.Windows.Forms.Label();
            this.printerCombo = new System.Windows.Forms.ComboBox();
            this.firstTrayLabel = new System.Windows.Forms.Label();
            this.firstTrayCombo = new System.Windows.Forms.ComboBox();
            this.firstPagesLabel = new System.Windows.Forms.Label();
            this.firstPagesUpDown = new System.Windows.Forms.NumericUpDown();
            this.otherTrayLabel = new System.Windows.Forms.Label();
            this.otherTrayCombo = new System.Windows.Forms.ComboBox();
            this.copiesLabel = new System.Windows.Forms.Label();
            this.copiesUpDown = new System.Windows.Forms.NumericUpDown();
            this.extraPrinterLabel = new System.Windows.Forms.Label();
            this.extraPrinterCombo = new System.Windows.Forms.ComboBox();
            this.extraFirstTrayLabel = new System.Windows.Forms.Label();
            this.extraFirstTrayCombo = new System.Windows.Forms.ComboBox();
            this.extraFirstPagesLabel = new System.Windows.Forms.Label();
            this.extraFirstPagesUpDown = new System.Windows.Forms.NumericUpDown();
            this.extraOtherTrayLabel = new System.Windows.Forms.Label();
            this.extraOtherTrayCombo = new System.Windows.Forms.ComboBox();
            this.extraCopiesLabel = new System.Windows.Forms.Label();
            this.extraCopiesUpDown = new System.Windows.Forms.NumericUpDown();
            this.defaultPrinterCheck = new System.Windows.Forms.CheckBox();
            this.segmentLabel = new System.Windows.Forms.Label();
            this.segmentUpDown = new System.Windows.Forms.NumericUpDown();
            this.selectPagesCheck = new System.Windows.Forms.CheckBox();
            this.selectCopiesCheck = new System.Windows.Forms.CheckBox();
            this.rememberCopiesCheck = new System.Windows.Forms.CheckBox();
            this.pageRangeLabel = new System.Windows.Forms.Label();
            this.pageRangeText = new System.Windows.Forms.TextBox();
            this.beforeMacroLabel = new System.Windows.Forms.Label();
            this.beforeMacroText = new System.Windows.Forms.TextBox();
            this.afterMacroLabel = new System.Windows.Forms.Label();
            this.afterMacroText = new System.Windows.Forms.TextBox();
            this.beforeMacroExtraLabel = new System.Windows.Forms.Label();
            this.beforeMacroExtraText = new System.Windows.Forms.TextBox();
            this.afterMacroExtraLabel = new System.Windows.Forms.Label();
            this.afterMacroExtraText = new System.Windows.Forms.TextBox();
            this.envelopeButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.imageUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.firstPagesUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.copiesUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.extraFirstPagesUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.extraCopiesUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.segmentUpDown)).BeginInit();
            this.profileTabs.SuspendLayout();
            this.profilePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // profileTabs
            // 
            this.profileTabs.Location = new System.Drawing.Point(8, 8);
            this.profileTabs.Multiline = true;
            this.profileTabs.SelectedIndex = 0;
            this.profileTabs.Name = "profileTabs";
            this.profileTabs.Size = new System.Drawing.Size(548, 486);
            this.profileTabs.TabIndex = 0;
            this.profileTabs.SelectedIndexChanged += new System.EventHandler(this.profileTabs_SelectedIndexChanged);
            // 
            // profilePanel
            // 
            this.profilePanel.Controls.Add(this.optionsGroup);
            this.profilePanel.Controls.Add(this.extraGroup);
            this.profilePanel.Controls.Add(this.printingGroup);
            this.profilePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.profilePanel.Name = "profilePanel";
            this.profilePanel.Size = new System.Drawing.Size(540, 440);
            // 
            // printingGroup
            // 
            this.printingGroup.Controls.Add(this.copiesUpDown);
            this.printingGroup.Controls.Add(this.copiesLabel);
            this.printingGroup.Controls.Add(this.otherTrayCombo);
            this.printingGroup.Controls.Add(this.otherTrayLabel);
            this.printingGroup.Controls.Add(this.firstPagesUpDown);
            this.printingGroup.Controls.Add(this.firstPagesLabel);
            this.printingGroup.Controls.Add(this.firstTrayCombo);
            this.printingGroup.Controls.Add(this.firstTrayLabel);
            this.printingGroup.Controls.Add(this.printerCombo);
            this.printingGroup.Controls.Add(this.printerLabel);
            this.printingGroup.Controls.Add(this.imageUpDown);
            this.printingGroup.Controls.Add(this.imageLabel);
            this.printingGroup.Controls.Add(this.visibleCheck);
            this.printingGroup.Controls.Add(this.nameText);
            this.printingGroup.Controls.Add(this.nameLabel);
            this.printingGroup.Location = new System.Drawing.Point(6, 4);
            this.printingGroup.Name = "printingGroup";
            this.printingGroup.Size = new System.Drawing.Size(528, 156);
            this.printingGroup.TabIndex = 0;
            this.printingGroup.Text = "Printing";
            // 
            // extraGroup
            // 
            this.extraGroup.Controls.Add(this.extraCopiesUpDown);
            this.extraGroup.Controls.Add(this.extraCopiesLabel);
            this.extraGroup.Controls.Add(this.extraOtherTrayCombo);
            this.extraGroup.Controls.Add(this.extraOtherTrayLabel);
            this.extraGroup.Controls.Add(this.extraFirstPagesUpDown);
            this.extraGroup.Controls.Add(this.extraFirstPagesLabel);
            this.extraGroup.Controls.Add(this.extraFirstTrayCombo);
            this.extraGroup.Controls.Add(this.extraFirstTrayLabel);
            this.extraGroup.Controls.Add(this.extraPrinterCombo);
            this.extraGroup.Controls.Add(this.extraPrinterLabel);
            this.extraGroup.Location = new System.Drawing.Point(6, 164);
            this.extraGroup.Name = "extraGroup";
            this.extraGroup.Size = new System.Drawing.Size(528, 104);
            this.extraGroup.TabIndex = 1;
            this.extraGroup.Text = "Extra copies";
            // 
            // optionsGroup
            // 
            this.optionsGroup.Controls.Add(this.envelopeButton);
            this.optionsGroup.Controls.Add(this.afterMacroExtraText);
            this.optionsGroup.Controls.Add(this.afterMacroExtraLabel);
            this.optionsGroup.Controls.Add(this.beforeMacroExtraText);
            this.optionsGroup.Controls.Add(this.beforeMacroExtraLabel);
            this.optionsGroup.Controls.Add(this.afterMacroText);
            this.optionsGroup.Controls.Add(this.afterMacroLabel);
            this.optionsGroup.Controls.Add(this.beforeMacroText);
            this.optionsGroup.Controls.Add(this.beforeMacroLabel);
            this.optionsGroup.Controls.Add(this.pageRangeText);
            this.optionsGroup.Controls.Add(this.pageRangeLabel);
            this.optionsGroup.Controls.Add(this.rememberCopiesCheck);
            this.optionsGroup.Controls.Add(this.selectCopiesCheck);
            this.optionsGroup.Controls.Add(this.selectPagesCheck);
            this.optionsGroup.Controls.Add(this.segmentUpDown);
            this.optionsGroup.Controls.Add(this.segmentLabel);
            this.optionsGroup.Controls.Add(this.defaultPrinterCheck);
            this.optionsGroup.Location = new System.Drawing.Point(6, 272);
            this.optionsGroup.Name = "optionsGroup";
            this.optionsGroup.Size = new System.Drawing.Size(528, 160);
            this.optionsGroup.TabIndex = 2;
            this.optionsGroup.Text = "Options";
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(10, 23);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "Name:";
            // 
            // nameText
            // 
            this.nameText.Location = new System.Drawing.Point(120, 20);
            this.nameText.Name = "nameText";
            this.nameText.Size = new System.Drawing.Size(160, 20);
            this.nameText.TabIndex = 1;
            this.nameText.TextChanged += new System.EventHandler(this.nameText_TextChanged);
            // 
            // visibleCheck
            // 
            this.visibleCheck.AutoSize = true;
            this.visibleCheck.Location = new System.Drawing.Point(300, 22);
            this.visibleCheck.UseVisualStyleBackColor = true;
            this.visibleCheck.Name = "visibleCheck";
            this.visibleCheck.TabIndex = 2;
            this.visibleCheck.Text = "Show on the ribbon";
            this.visibleCheck.CheckedChanged += new System.EventHandler(this.visibleCheck_CheckedChanged);
            // 
            // imageLabel
            // 
            this.imageLabel.AutoSize = true;
            this.imageLabel.Location = new System.Drawing.Point(10, 49);
            this.imageLabel.Name = "imageLabel";
            this.imageLabel.TabIndex = 0;
            this.imageLabel.Text = "Button image:";
            // 
            // imageUpDown
            // 
            this.imageUpDown.Location = new System.Drawing.Point(120, 46);
            this.imageUpDown.Maximum = new decimal(new int[] { 17, 0, 0, 0 });
            this.imageUpDown.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.imageUpDown.Name = "imageUpDown";
            this.imageUpDown.Size = new System.Drawing.Size(60, 20);
            this.imageUpDown.TabIndex = 3;
            this.imageUpDown.ValueChanged += new System.EventHandler(this.imageUpDown_ValueChanged);
            // 
            // printerLabel
            // 
            this.printerLabel.AutoSize = true;
            this.printerLabel.Location = new System.Drawing.Point(10, 75);
            this.printerLabel.Name = "printerLabel";
            this.printerLabel.TabIndex = 0;
            this.printerLabel.Text = "Printer:";
            // 
            // printerCombo
            // 
            this.printerCombo.Location = new System.Drawing.Point(120, 72);
            this.printerCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.printerCombo.FormattingEnabled = true;
            this.printerCombo.Name = "printerCombo";
            this.printerCombo.Size = new System.Drawing.Size(280, 21);
            this.printerCombo.TabIndex = 4;
            this.printerCombo.SelectedIndexChanged += new System.EventHandler(this.printerCombo_SelectedIndexChanged);
            // 
            // firstTrayLabel
            // 
            this.firstTrayLabel.AutoSize = true;
            this.firstTrayLabel.Location = new System.Drawing.Point(10, 101);
            this.firstTrayLabel.Name = "firstTrayLabel";
            this.firstTrayLabel.TabIndex = 0;
            this.firstTrayLabel.Text = "First pages tray:";
            // 
            // firstTrayCombo
            // 
            this.firstTrayCombo.Location = new System.Drawing.Point(120, 98);
            this.firstTrayCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.firstTrayCombo.FormattingEnabled = true;
            this.firstTrayCombo.DisplayMember = "SourceName";
            this.firstTrayCombo.Name = "firstTrayCombo";
            this.firstTrayCombo.Size = new System.Drawing.Size(180, 21);
            this.firstTrayCombo.TabIndex = 5;
            this.firstTrayCombo.SelectedIndexChanged += new System.EventHandler(this.firstTrayCombo_SelectedIndexChanged);
            // 
            // firstPagesLabel
            // 
            this.firstPagesLabel.AutoSize = true;
            this.firstPagesLabel.Location = new System.Drawing.Point(320, 101);
            this.firstPagesLabel.Name = "firstPagesLabel";
            this.firstPagesLabel.TabIndex = 0;
            this.firstPagesLabel.Text = "First pages:";
            // 
            // firstPagesUpDown
            // 
            this.firstPagesUpDown.Location = new System.Drawing.Point(420, 98);
            this.firstPagesUpDown.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.firstPagesUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.firstPagesUpDown.Name = "firstPagesUpDown";
            this.firstPagesUpDown.Size = new System.Drawing.Size(60, 20);
            this.firstPagesUpDown.TabIndex = 6;
            this.firstPagesUpDown.ValueChanged += new System.EventHandler(this.firstPagesUpDown_ValueChanged);
            // 
            // otherTrayLabel
            // 
            this.otherTrayLabel.AutoSize = true;
            this.otherTrayLabel.Location = new System.Drawing.Point(10, 127);
            this.otherTrayLabel.Name = "otherTrayLabel";
            this.otherTrayLabel.TabIndex = 0;
            this.otherTrayLabel.Text = "Other pages tray:";
            // 
            // otherTrayCombo
            // 
            this.otherTrayCombo.Location = new System.Drawing.Point(120, 124);
            this.otherTrayCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.otherTrayCombo.FormattingEnabled = true;
            this.otherTrayCombo.DisplayMember = "SourceName";
            this.otherTrayCombo.Name = "otherTrayCombo";
            this.otherTrayCombo.Size = new System.Drawing.Size(180, 21);
            this.otherTrayCombo.TabIndex = 7;
            this.otherTrayCombo.SelectedIndexChanged += new System.EventHandler(this.otherTrayCombo_SelectedIndexChanged);
            // 
            // copiesLabel
            // 
            this.copiesLabel.AutoSize = true;
            this.copiesLabel.Location = new System.Drawing.Point(320, 127);
            this.copiesLabel.Name = "copiesLabel";
            this.copiesLabel.TabIndex = 0;
            this.copiesLabel.Text = "Copies:";
            // 
            // copiesUpDown
            // 
            this.copiesUpDown.Location = new System.Drawing.Point(420, 124);
            this.copiesUpDown.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.copiesUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.copiesUpDown.Name = "copiesUpDown";
            this.copiesUpDown.Size = new System.Drawing.Size(60, 20);
            this.copiesUpDown.TabIndex = 8;
            this.copiesUpDown.ValueChanged += new System.EventHandler(this.copiesUpDown_ValueChanged);
            // 
            // extraPrinterLabel
            // 
            this.extraPrinterLabel.AutoSize = true;
            this.extraPrinterLabel.Location = new System.Drawing.Point(10, 23);
            this.extraPrinterLabel.Name = "extraPrinterLabel";
            this.extraPrinterLabel.TabIndex = 0;
            this.extraPrinterLabel.Text = "Printer:";
            // 
            // extraPrinterCombo
            // 
            this.extraPrinterCombo.Location = new System.Drawing.Point(120, 20);
            this.extraPrinterCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.extraPrinterCombo.FormattingEnabled = true;
            this.extraPrinterCombo.Name = "extraPrinterCombo";
            this.extraPrinterCombo.Size = new System.Drawing.Size(280, 21);
            this.extraPrinterCombo.TabIndex = 9;
            this.extraPrinterCombo.SelectedIndexChanged += new System.EventHandler(this.extraPrinterCombo_SelectedIndexChanged);
            // 
            // extraFirstTrayLabel
            // 
            this.extraFirstTrayLabel.AutoSize = true;
            this.extraFirstTrayLabel.Location = new System.Drawing.Point(10, 49);
            this.extraFirstTrayLabel.Name = "extraFirstTrayLabel";
            this.extraFirstTrayLabel.TabIndex = 0;
            this.extraFirstTrayLabel.Text = "First pages tray:";
            // 
            // extraFirstTrayCombo
            // 
            this.extraFirstTrayCombo.Location = new System.Drawing.Point(120, 46);
            this.extraFirstTrayCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.extraFirstTrayCombo.FormattingEnabled = true;
            this.extraFirstTrayCombo.DisplayMember = "SourceName";
            this.extraFirstTrayCombo.Name = "extraFirstTrayCombo";
            this.extraFirstTrayCombo.Size = new System.Drawing.Size(180, 21);
            this.extraFirstTrayCombo.TabIndex = 10;
            this.extraFirstTrayCombo.SelectedIndexChanged += new System.EventHandler(this.extraFirstTrayCombo_SelectedIndexChanged);
            // 
            // extraFirstPagesLabel
            // 
            this.extraFirstPagesLabel.AutoSize = true;
            this.extraFirstPagesLabel.Location = new System.Drawing.Point(320, 49);
            this.extraFirstPagesLabel.Name = "extraFirstPagesLabel";
            this.extraFirstPagesLabel.TabIndex = 0;
            this.extraFirstPagesLabel.Text = "First pages:";
            // 
            // extraFirstPagesUpDown
            // 
            this.extraFirstPagesUpDown.Location = new System.Drawing.Point(420, 46);
            this.extraFirstPagesUpDown.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.extraFirstPagesUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.extraFirstPagesUpDown.Name = "extraFirstPagesUpDown";
            this.extraFirstPagesUpDown.Size = new System.Drawing.Size(60, 20);
            this.extraFirstPagesUpDown.TabIndex = 11;
            this.extraFirstPagesUpDown.ValueChanged += new System.EventHandler(this.extraFirstPagesUpDown_ValueChanged);
            // 
            // extraOtherTrayLabel
            // 
            this.extraOtherTrayLabel.AutoSize = true;
            this.extraOtherTrayLabel.Location = new System.Drawing.Point(10, 75);
            this.extraOtherTrayLabel.Name = "extraOtherTrayLabel";
            this.extraOtherTrayLabel.TabIndex = 0;
            this.extraOtherTrayLabel.Text = "Other pages tray:";
            // 
            // extraOtherTrayCombo
            // 
            this.extraOtherTrayCombo.Location = new System.Drawing.Point(120, 72);
            this.extraOtherTrayCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.extraOtherTrayCombo.FormattingEnabled = true;
            this.extraOtherTrayCombo.DisplayMember = "SourceName";
            this.extraOtherTrayCombo.Name = "extraOtherTrayCombo";
            this.extraOtherTrayCombo.Size = new System.Drawing.Size(180, 21);
            this.extraOtherTrayCombo.TabIndex = 12;
            this.extraOtherTrayCombo.SelectedIndexChanged += new System.EventHandler(this.extraOtherTrayCombo_SelectedIndexChanged);
            // 
            // extraCopiesLabel
            // 
            this.extraCopiesLabel.AutoSize = true;
            this.extraCopiesLabel.Location = new System.Drawing.Point(320, 75);
            this.extraCopiesLabel.Name = "extraCopiesLabel";
            this.extraCopiesLabel.TabIndex = 0;
            this.extraCopiesLabel.Text = "Copies (0: none):";
            // 
            // extraCopiesUpDown
            // 
            this.extraCopiesUpDown.Location = new System.Drawing.Point(420, 72);
            this.extraCopiesUpDown.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.extraCopiesUpDown.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.extraCopiesUpDown.Name = "extraCopiesUpDown";
            this.extraCopiesUpDown.Size = new System.Drawing.Size(60, 20);
            this.extraCopiesUpDown.TabIndex = 13;
            this.extraCopiesUpDown.ValueChanged += new System.EventHandler(this.extraCopiesUpDown_ValueChanged);
            // 
            // defaultPrinterCheck
            // 
            this.defaultPrinterCheck.AutoSize = true;
            this.defaultPrinterCheck.Location = new System.Drawing.Point(10, 20);
            this.defaultPrinterCheck.UseVisualStyleBackColor = true;
            this.defaultPrinterCheck.Name = "defaultPrinterCheck";
            this.defaultPrinterCheck.TabIndex = 14;
            this.defaultPrinterCheck.Text = "Use the default printer";
            this.defaultPrinterCheck.CheckedChanged += new System.EventHandler(this.defaultPrinterCheck_CheckedChanged);
            // 
            // segmentLabel
            // 
            this.segmentLabel.AutoSize = true;
            this.segmentLabel.Location = new System.Drawing.Point(320, 21);
            this.segmentLabel.Name = "segmentLabel";
            this.segmentLabel.TabIndex = 0;
            this.segmentLabel.Text = "Segment size:";
            // 
            // segmentUpDown
            // 
            this.segmentUpDown.Location = new System.Drawing.Point(420, 18);
            this.segmentUpDown.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.segmentUpDown.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.segmentUpDown.Name = "segmentUpDown";
            this.segmentUpDown.Size = new System.Drawing.Size(60, 20);
            this.segmentUpDown.TabIndex = 15;
            this.segmentUpDown.ValueChanged += new System.EventHandler(this.segmentUpDown_ValueChanged);
            // 
            // selectPagesCheck
            // 
            this.selectPagesCheck.AutoSize = true;
            this.selectPagesCheck.Location = new System.Drawing.Point(10, 44);
            this.selectPagesCheck.UseVisualStyleBackColor = true;
            this.selectPagesCheck.Name = "selectPagesCheck";
            this.selectPagesCheck.TabIndex = 16;
            this.selectPagesCheck.Text = "Ask for a page range";
            this.selectPagesCheck.CheckedChanged += new System.EventHandler(this.selectPagesCheck_CheckedChanged);
            // 
            // selectCopiesCheck
            // 
            this.selectCopiesCheck.AutoSize = true;
            this.selectCopiesCheck.Location = new System.Drawing.Point(180, 44);
            this.selectCopiesCheck.UseVisualStyleBackColor = true;
            this.selectCopiesCheck.Name = "selectCopiesCheck";
            this.selectCopiesCheck.TabIndex = 17;
            this.selectCopiesCheck.Text = "Ask for copies";
            this.selectCopiesCheck.CheckedChanged += new System.EventHandler(this.selectCopiesCheck_CheckedChanged);
            // 
            // rememberCopiesCheck
            // 
            this.rememberCopiesCheck.AutoSize = true;
            this.rememberCopiesCheck.Location = new System.Drawing.Point(320, 44);
            this.rememberCopiesCheck.UseVisualStyleBackColor = true;
            this.rememberCopiesCheck.Name = "rememberCopiesCheck";
            this.rememberCopiesCheck.TabIndex = 18;
            this.rememberCopiesCheck.Text = "Remember copies";
            this.rememberCopiesCheck.CheckedChanged += new System.EventHandler(this.rememberCopiesCheck_CheckedChanged);
            // 
            // pageRangeLabel
            // 
            this.pageRangeLabel.AutoSize = true;
            this.pageRangeLabel.Location = new System.Drawing.Point(10, 73);
            this.pageRangeLabel.Name = "pageRangeLabel";
            this.pageRangeLabel.TabIndex = 0;
            this.pageRangeLabel.Text = "Page range:";
            // 
            // pageRangeText
            // 
            this.pageRangeText.Location = new System.Drawing.Point(120, 70);
            this.pageRangeText.Name = "pageRangeText";
            this.pageRangeText.Size = new System.Drawing.Size(160, 20);
            this.pageRangeText.TabIndex = 19;
            this.pageRangeText.TextChanged += new System.EventHandler(this.pageRangeText_TextChanged);
            // 
            // beforeMacroLabel
            // 
            this.beforeMacroLabel.AutoSize = true;
            this.beforeMacroLabel.Location = new System.Drawing.Point(10, 99);
            this.beforeMacroLabel.Name = "beforeMacroLabel";
            this.beforeMacroLabel.TabIndex = 0;
            this.beforeMacroLabel.Text = "Macro before:";
            // 
            // beforeMacroText
            // 
            this.beforeMacroText.Location = new System.Drawing.Point(120, 96);
            this.beforeMacroText.Name = "beforeMacroText";
            this.beforeMacroText.Size = new System.Drawing.Size(140, 20);
            this.beforeMacroText.TabIndex = 20;
            this.beforeMacroText.TextChanged += new System.EventHandler(this.beforeMacroText_TextChanged);
            // 
            // afterMacroLabel
            // 
            this.afterMacroLabel.AutoSize = true;
            this.afterMacroLabel.Location = new System.Drawing.Point(270, 99);
            this.afterMacroLabel.Name = "afterMacroLabel";
            this.afterMacroLabel.TabIndex = 0;
            this.afterMacroLabel.Text = "Macro after:";
            // 
            // afterMacroText
            // 
            this.afterMacroText.Location = new System.Drawing.Point(380, 96);
            this.afterMacroText.Name = "afterMacroText";
            this.afterMacroText.Size = new System.Drawing.Size(140, 20);
            this.afterMacroText.TabIndex = 21;
            this.afterMacroText.TextChanged += new System.EventHandler(this.afterMacroText_TextChanged);
            // 
            // beforeMacroExtraLabel
            // 
            this.beforeMacroExtraLabel.AutoSize = true;
            this.beforeMacroExtraLabel.Location = new System.Drawing.Point(10, 125);
            this.beforeMacroExtraLabel.Name = "beforeMacroExtraLabel";
            this.beforeMacroExtraLabel.TabIndex = 0;
            this.beforeMacroExtraLabel.Text = "Extra before:";
            // 
            // beforeMacroExtraText
            // 
            this.beforeMacroExtraText.Location = new System.Drawing.Point(120, 122);
            this.beforeMacroExtraText.Name = "beforeMacroExtraText";
            this.beforeMacroExtraText.Size = new System.Drawing.Size(140, 20);
            this.beforeMacroExtraText.TabIndex = 22;
            this.beforeMacroExtraText.TextChanged += new System.EventHandler(this.beforeMacroExtraText_TextChanged);
            // 
            // afterMacroExtraLabel
            // 
            this.afterMacroExtraLabel.AutoSize = true;
            this.afterMacroExtraLabel.Location = new System.Drawing.Point(270, 125);
            this.afterMacroExtraLabel.Name = "afterMacroExtraLabel";
            this.afterMacroExtraLabel.TabIndex = 0;
            this.afterMacroExtraLabel.Text = "Extra after:";
            // 
            // afterMacroExtraText
            // 
            this.afterMacroExtraText.Location = new System.Drawing.Point(380, 122);
            this.afterMacroExtraText.Name = "afterMacroExtraText";
            this.afterMacroExtraText.Size = new System.Drawing.Size(140, 20);
            this.afterMacroExtraText.TabIndex = 23;
            this.afterMacroExtraText.TextChanged += new System.EventHandler(this.afterMacroExtraText_TextChanged);
            // 
            // envelopeButton
            // 
            this.envelopeButton.Location = new System.Drawing.Point(420, 66);
            this.envelopeButton.UseVisualStyleBackColor = true;
            this.envelopeButton.Name = "envelopeButton";
            this.envelopeButton.Size = new System.Drawing.Size(100, 25);
            this.envelopeButton.TabIndex = 24;
            this.envelopeButton.Text = "Envelope...";
            this.envelopeButton.Click += new System.EventHandler(this.envelopeButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(468, 500);
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(88, 25);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            // 
            // MainForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(564, 534);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.profileTabs);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Settings";
            this.VisibleChanged += new System.EventHandler(this.MainForm_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.imageUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.firstPagesUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.copiesUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extraFirstPagesUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.extraCopiesUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.segmentUpDown)).EndInit();
            this.profileTabs.ResumeLayout(false);
            this.profilePanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public void SelectTab(int i)
        {
            // When tab i is already selected, setting SelectedIndex again would not change the
            // index, so the profile is reloaded directly. Otherwise
            // profileTabs_SelectedIndexChanged loads it.
            if (profileTabs.SelectedIndex == i)
                LoadProfile(i);
            else
                profileTabs.SelectedIndex = i;
        }

        /// <summary>Brings the extra copies settings into view.</summary>
        public void ShowCopies()
        {
            // Focus moves to the extra printer list, the first control of the Extra copies group.
            ActiveControl = extraPrinterCombo;
        }

        public void ShowEnv()
        {
            // The dialog is opened for the profile currently shown and disposed by hand, because a
            // form shown with ShowDialog is not disposed when it closes.
            Envelope envelope = new Envelope();
            envelope.SelectedTab = profile;
            envelope.ShowDialog();
            envelope.Dispose();
        }

        private static string TabText(int i)
        {
            string name = Reg.GetProfileName(i);
            // An empty stored name falls back to a one-based label, so index 0 shows "Profile 1".
            return name != "" ? name : "Profile " + (i + 1).ToString();
        }

        private void LoadProfile(int i)
        {
            // Setting Text, Checked, Value and SelectedItem below raises each control's change
            // event. Keeping loading true until the end makes every handler return early, so
            // loading a profile never rewrites it.
            loading = true;
            // This is set before anything else, because PopulatePrinter passes profile on to
            // PrinterMapper.
            profile = i;
            // Adding the shared panel to this tab's Controls takes it off the tab it was on, so
            // only the selected tab shows the settings.
            profileTabs.TabPages[i].Controls.Add(profilePanel);

            nameText.Text = Reg.GetProfileName(i);
            // Any nonzero value from Reg counts as visible; the same rule applies to the default
            // printer box below.
            visibleCheck.Checked = Reg.IsProfileVisible(i) != 0;
            SetValue(imageUpDown, Reg.RegGetImageIndex(i));
            // Must run before PopulateTrays, which builds the tray lists from the printer this
            // selects. The main lists pass "M" and the extra lists pass "X" on to PrinterMapper.
            PopulatePrinter(printerCombo, Reg.RegGetProfilePrinterName(i), "M");
            PopulateTrays(printerCombo, firstTrayCombo, Reg.RegGetProfileFirstBinName(i), otherTrayCombo, Reg.RegGetProfileOtherBinName(i));
            SetValue(firstPagesUpDown, Reg.RegGetFirstPages(i));
            SetValue(copiesUpDown, Reg.RegGetProfileCopies(i));

            PopulatePrinter(extraPrinterCombo, Reg.RegGetProfilePrinterNameExtra(i), "X");
            PopulateTrays(extraPrinterCombo, extraFirstTrayCombo, Reg.RegGetProfileFirstBinNameExtra(i), extraOtherTrayCombo, Reg.RegGetProfileOtherBinNameExtra(i));
            SetValue(extraFirstPagesUpDown, Reg.RegGetFirstPagesExtra(i));
            SetValue(extraCopiesUpDown, Reg.RegGetProfileCopiesExtra(i));

            defaultPrinterCheck.Checked = Reg.RegGetCloneToDefaultPrinter(i) != 0;
            SetValue(segmentUpDown, Reg.RegGetSegmentSize(i));
            // Only "Y" ticks these boxes. Any other string, including an empty one, leaves them
            // clear.
            selectPagesCheck.Checked = Reg.RegGetSelectPages(i) == "Y";
            selectCopiesCheck.Checked = Reg.RegGetSelectCopies(i) == "Y";
            rememberCopiesCheck.Checked = Reg.RegGetProfileRememberCopies(i) == "Y";
            pageRangeText.Text = Reg.RegGetPageRange(i);
            beforeMacroText.Text = Reg.RegGetBeforeMacro(i);
            afterMacroText.Text = Reg.RegGetAfterMacro(i);
            beforeMacroExtraText.Text = Reg.RegGetBeforeMacroExtra(i);
            afterMacroExtraText.Text = Reg.RegGetAfterMacroExtra(i);

            // A locked profile is shown as it is, with every control disabled.
            profilePanel.Enabled = !Reg.RegGetProfileLocked(i);
            // Cleared last, so only edits made after the load reach Reg.
            loading = false;
        }

        private static void SetValue(NumericUpDown upDown, int value)
        {
            // Setting Value outside Minimum to Maximum throws, so stored values are clamped first.
            // A stored copies value of 0 shows as 1, and an image index of 25 shows as 17. Because
            // loading is set, the clamped value is not saved.
            upDown.Value = Math.Max(upDown.Minimum, Math.Min(upDown.Maximum, value));
        }

        /// <summary>
        /// Lists the installed printers and selects the profile's one. A name that is no longer
        /// installed is looked up through PrinterMapper, as Envelope.PopulatePrinter does.
        /// </summary>
        private void PopulatePrinter(ComboBox combo, string printer, string which)
        {
            // The list is rebuilt on every load, so printers added since the last load appear.
            combo.Items.Clear();
            foreach (string printerName in PrinterSettings.InstalledPrinters)
            {
                combo.Items.Add(printerName);
            }

            // With no printer selected, PopulateTrays returns early and both tray lists stay
            // empty.
            if (printer == "")
                return;

            if (!combo.Items.Contains(printer))
            {
                // An empty result means PrinterMapper gave no replacement for the stored name.
                string s = PrinterMapper.PrinterExists(printer, profile, which);
                if (s == "")
                {
                    Logging.WriteLog("The printer used in this profile has been removed or its name has been changed. Resetting to default printer.");
                    s = PrinterMapper.GetDefaultPrinter();
                }
                // The replacement is only shown. Because loading is true, the change handler does
                // not store it, so the registry keeps the old name until the user picks a printer.
                printer = s;
            }
            combo.SelectedItem = printer;
        }

        /// <summary>
        /// Lists the paper sources of the printer chosen in printerCombo that Reg.IsTrayRestricted
        /// allows, and selects the trays named.
        /// </summary>
        private void PopulateTrays(ComboBox printerCombo, ComboBox firstCombo, string firstName, ComboBox otherCombo, string otherName)
        {
            // Both lists are cleared first, so a printer with no usable sources, or no selected
            // printer, leaves them empty.
            firstCombo.Items.Clear();
            otherCombo.Items.Clear();
            if (printerCombo.SelectedItem == null)
                return;

            PrinterSettings settings = new PrinterSettings();
            // Assigning PrinterName makes PaperSources list that printer's sources.
            settings.PrinterName = printerCombo.SelectedItem.ToString();
            foreach (PaperSource source in settings.PaperSources)
            {
                // A restricted tray is left out of both lists, so a stored tray name that is
                // restricted ends up with nothing selected.
                if (Reg.IsTrayRestricted(source.SourceName, settings.PrinterName))
                    continue;
                // The same PaperSource objects go into both lists. DisplayMember shows their
                // SourceName, and the tray handlers cast the selection back to read SourceName and
                // RawKind.
                firstCombo.Items.Add(source);
                otherCombo.Items.Add(source);
                // Only the source's name is trimmed before comparing; the stored name is compared
                // as it is. If two sources share a name, the later one stays selected.
                if (source.SourceName.Trim() == firstName)
                    firstCombo.SelectedItem = source;
                if (source.SourceName.Trim() == otherName)
                    otherCombo.SelectedItem = source;
            }
        }

        private void MainForm_VisibleChanged(object sender, EventArgs e)
        {
            // Reloads the selected tab each time the form is shown, so registry changes made while
            // it was hidden appear.
            if (Visible)
                LoadProfile(profileTabs.SelectedIndex);
        }

        private void profileTabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when no tab is selected, and then nothing is loaded.
            if (profileTabs.SelectedIndex >= 0)
                LoadProfile(profileTabs.SelectedIndex);
        }

        private void nameText_TextChanged(object sender, EventArgs e)
        {
            if (loading) return;
            Reg.SetProfileName(profile, nameText.Text);
            // Renames the tab at once. Clearing the name sets the caption back to "Profile n".
            profileTabs.TabPages[profile].Text = TabText(profile);
        }

        private void visibleCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (loading) return;
            Reg.RegSaveVisible(profile, visibleCheck.Checked);
        }

        private void imageUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (loading) return;
            Reg.RegSetImageIndex(profile, (int)imageUpDown.Value);
        }

        private void printerCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading || printerCombo.SelectedItem == null) return;
            Reg.RegSetProfilePrinterName(profile, printerCombo.SelectedItem.ToString());
            // The tray lists are rebuilt from the stored tray names with loading set, so selecting
            // those trays does not save them again. Trays the new printer does not offer are left
            // unselected.
            loading = true;
            PopulateTrays(printerCombo, firstTrayCombo, Reg.RegGetProfileFirstBinName(profile), otherTrayCombo, Reg.RegGetProfileOtherBinName(profile));
            loading = false;
        }

        private void firstTrayCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading || firstTrayCombo.SelectedItem == null) return;
            PaperSource source = (PaperSource)firstTrayCombo.SelectedItem;
            // Both the tray's name and its RawKind are stored.
            Reg.RegSaveFirstBin(profile, source.SourceName, source.RawKind);
        }

        private void otherTrayCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading || otherTrayCombo.SelectedItem == null) return;
            PaperSource source = (PaperSource)otherTrayCombo.SelectedItem;
            Reg.RegSaveOtherBin(profile, source.SourceName, source.RawKind);
        }

        private void firstPagesUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (loading) return;
            Reg.RegSetFirstPages(profile, (int)firstPagesUpDown.Value);
        }

        private void copiesUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (loading) return;
            Reg.RegSetProfileCopies(profile, (int)copiesUpDown.Value);
        }

        private void extraPrinterCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading || extraPrinterCombo.SelectedItem == null) return;
            // This mirrors the main printer handler for the extra copies printer and its two tray
            // lists.
            Reg.RegSetProfilePrinterNameExtra(profile, extraPrinterCombo.SelectedItem.ToString());
            loading = true;
            PopulateTrays(extraPrinterCombo, extraFirstTrayCombo, Reg.RegGetProfileFirstBinNameExtra(profile), extraOtherTrayCombo, Reg.RegGetProfileOtherBinNameExtra(profile));
            loading = false;
        }

        private void extraFirstTrayCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading || extraFirstTrayCombo.SelectedItem == null) return;
            PaperSource source = (PaperSource)extraFirstTrayCombo.SelectedItem;
            Reg.RegSaveFirstBinExtra(profile, source.SourceName, source.RawKind);
        }

        private void extraOtherTrayCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading || extraOtherTrayCombo.SelectedItem == null) return;
            PaperSource source = (PaperSource)extraOtherTrayCombo.SelectedItem;
            Reg.RegSaveOtherBinExtra(profile, source.SourceName, source.RawKind);
        }

        private void extraFirstPagesUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (loading) return;
            Reg.RegSetFirstPagesExtra(profile, (int)extraFirstPagesUpDown.Value);
        }

        private void extraCopiesUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (loading) return;
            Reg.RegSetProfileCopiesExtra(profile, (int)extraCopiesUpDown.Value);
        }

        private void defaultPrinterCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (loading) return;
            Reg.RegSaveCloneToDefaultPrinter(profile, defaultPrinterCheck.Checked);
        }

        private void segmentUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (loading) return;
            Reg.RegSetSegmentSize(profile, (int)segmentUpDown.Value);
        }

        private void selectPagesCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (loading) return;
            Reg.RegSetSelectPages(profile, selectPagesCheck.Checked);
        }

        private void selectCopiesCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (loading) return;
            Reg.RegSetSelectCopies(profile, selectCopiesCheck.Checked);
        }

        private void rememberCopiesCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (loading) return;
            // Stores "Y" or "N", the same strings LoadProfile tests for, while the other check
            // boxes pass a bool to Reg.
            Reg.RegSetProfileRememberCopies(profile, rememberCopiesCheck.Checked ? "Y" : "N");
        }

        private void pageRangeText_TextChanged(object sender, EventArgs e)
        {
            if (loading) return;
            Reg.RegSetPageRange(profile, pageRangeText.Text);
        }

        private void beforeMacroText_TextChanged(object sender, EventArgs e)
        {
            if (loading) return;
            Reg.RegSetBeforeMacro(profile, beforeMacroText.Text);
        }

        private void afterMacroText_TextChanged(object sender, EventArgs e)
        {
            if (loading) return;
            Reg.RegSetAfterMacro(profile, afterMacroText.Text);
        }

        private void beforeMacroExtraText_TextChanged(object sender, EventArgs e)
        {
            if (loading) return;
            Reg.RegSetBeforeMacroExtra(profile, beforeMacroExtraText.Text);
        }

        private void afterMacroExtraText_TextChanged(object sender, EventArgs e)
        {
            if (loading) return;
            Reg.RegSetAfterMacroExtra(profile, afterMacroExtraText.Text);
        }

        private void envelopeButton_Click(object sender, EventArgs e)
        {
            // This opens the envelope settings for the profile currently shown.
            ShowEnv();
        }
    }
}
