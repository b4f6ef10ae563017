/*
 * A modal setup dialog that shows and edits one profile's envelope printing settings. Each change
 * is written to the Reg store as soon as a control's event fires, not when OK is pressed. The
 * caller sets SelectedTab before showing the form. Envelope_Load then fills the printer list, then
 * the print-when list, then the check boxes from that profile's stored values. With envelope
 * printing off, the printer, when and only-envelope controls are disabled; with only-envelope on,
 * the when list is disabled too. A locked profile has all four option controls disabled after
 * loading.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;


namespace BeltaLix
{
    public class Envelope : System.Windows.Forms.Form
    {
        // Required designer variable.
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox enableEnvelopePrinting;
        private System.Windows.Forms.CheckBox OnlyEnvelope;
        private System.Windows.Forms.ComboBox selectPrinter;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox BeforeOrAfter;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button okButton;

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Envelope));
          this.label1 = new System.Windows.Forms.Label();
          this.enableEnvelopePrinting = new System.Windows.Forms.CheckBox();
          this.OnlyEnvelope = new System.Windows.Forms.CheckBox();
          this.selectPrinter = new System.Windows.Forms.ComboBox();
          this.label2 = new System.Windows.Forms.Label();
          this.BeforeOrAfter = new System.Windows.Forms.ComboBox();
          this.label3 = new System.Windows.Forms.Label();
          this.okButton = new System.Windows.Forms.Button();
          this.SuspendLayout();
          // 
          // label1
          // 
          this.label1.AutoSize = true;
          this.label1.Location = new System.Drawing.Point(4, 7);
          this.label1.Name = "label1";
          this.label1.Size = new System.Drawing.Size(355, 39);
          this.label1.TabIndex = 0;
          this.label1.Text = resources.GetString("label1.Text");
          // 
          // enableEnvelopePrinting
          // 
          this.enableEnvelopePrinting.AutoSize = true;
          this.enableEnvelopePrinting.Location = new System.Drawing.Point(9, 51);
          this.enableEnvelopePrinting.Name = "enableEnvelopePrinting";
          this.enableEnvelopePrinting.Size = new System.Drawing.Size(145, 17);
          this.enableEnvelopePrinting.TabIndex = 1;
          this.enableEnvelopePrinting.Text = "Enable Envelope Printing";
          this.enableEnvelopePrinting.UseVisualStyleBackColor = true;
          this.enableEnvelopePrinting.CheckedChanged += new System.EventHandler(this.enableEnvelopePrinting_CheckedChanged);
          // 
          // OnlyEnvelope
          // 
          this.OnlyEnvelope.AutoSize = true;
          this.OnlyEnvelope.Enabled = false;
          this.OnlyEnvelope.Location = new System.Drawing.Point(166, 51);
          this.OnlyEnvelope.Name = "OnlyEnvelope";
          this.OnlyEnvelope.Size = new System.Drawing.Size(119, 17);
          this.OnlyEnvelope.TabIndex = 2;
          this.OnlyEnvelope.Text = "Only Print Envelope";
          this.OnlyEnvelope.UseVisualStyleBackColor = true;
          this.OnlyEnvelope.CheckedChanged += new System.EventHandler(this.OnlyEnvelope_CheckedChanged);
          // 
          // selectPrinter
          // 
          this.selectPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          this.selectPrinter.FormattingEnabled = true;
          this.selectPrinter.Location = new System.Drawing.Point(106, 72);
          this.selectPrinter.Name = "selectPrinter";
          this.selectPrinter.Size = new System.Drawing.Size(277, 21);
          this.selectPrinter.Sorted = true;
          this.selectPrinter.TabIndex = 3;
          this.selectPrinter.SelectedIndexChanged += new System.EventHandler(this.selectPrinter_SelectedIndexChanged);
          // 
          // label2
          // 
          this.label2.AutoSize = true;
          this.label2.Location = new System.Drawing.Point(8, 75);
          this.label2.Name = "label2";
          this.label2.Size = new System.Drawing.Size(88, 13);
          this.label2.TabIndex = 0;
          this.label2.Text = "Envelope Printer:";
          // 
          // BeforeOrAfter
          // 
          this.BeforeOrAfter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          this.BeforeOrAfter.FormattingEnabled = true;
          this.BeforeOrAfter.Location = new System.Drawing.Point(106, 96);
          this.BeforeOrAfter.Name = "BeforeOrAfter";
          this.BeforeOrAfter.Size = new System.Drawing.Size(277, 21);
          this.BeforeOrAfter.TabIndex = 5;
          this.BeforeOrAfter.SelectedIndexChanged += new System.EventHandler(this.BeforeOrAfter_SelectedIndexChanged);
          // 
          // label3
          // 
          this.label3.AutoSize = true;
          this.label3.Location = new System.Drawing.Point(9, 100);
          this.label3.Name = "label3";
          this.label3.Size = new System.Drawing.Size(79, 13);
          this.label3.TabIndex = 0;
          this.label3.Text = "Print Envelope:";
          // 
          // okButton
          // 
          this.okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;          
          this.okButton.Location = new System.Drawing.Point(149, 123);
          this.okButton.Name = "okButton";
          this.okButton.Size = new System.Drawing.Size(112, 25);
          this.okButton.TabIndex = 5;
          this.okButton.Text = "OK";
          this.okButton.UseVisualStyleBackColor = true;
          this.okButton.Click += new System.EventHandler(this.okButton_Click);
          // 
          // Envelope
          // 
          this.AcceptButton = this.okButton;
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.CancelButton = this.okButton;
          this.ClientSize = new System.Drawing.Size(414, 153);
          this.Controls.Add(this.okButton);
          this.Controls.Add(this.label3);
          this.Controls.Add(this.BeforeOrAfter);
          this.Controls.Add(this.label2);
          this.Controls.Add(this.selectPrinter);
          this.Controls.Add(this.OnlyEnvelope);
          this.Controls.Add(this.enableEnvelopePrinting);
          this.Controls.Add(this.label1);
          this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "Envelope";
          this.ShowInTaskbar = false;
          this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
          this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
          this.Text = "Envelope Setup";
          this.Load += new System.EventHandler(this.Envelope_Load);
          this.ResumeLayout(false);
          this.PerformLayout();

        }
        #endregion

        public Envelope()
        {


          InitializeComponent();

          // MinimumSize takes the designed Size first and MaximumSize then takes that same value,
          // so the dialog cannot be resized.
          MaximumSize = MinimumSize = Size;
          // A brand icon file from Reg replaces the resource icon; an empty name, or a file that
          // fails to load, leaves the designer's icon in place.
          string iconFilename = Reg.RegGetBrandIconFile();
          if (iconFilename != "")
          {
            try
            {
              this.Icon = new Icon(iconFilename);
            }
            catch (Exception) { }
          }

          ToolTip toolTip1 = new ToolTip();
          toolTip1.SetToolTip(this.selectPrinter, "Select a printer to use for envelope printing");
          toolTip1.SetToolTip(this.BeforeOrAfter, "Print your envelope before or after the main job");
          toolTip1.SetToolTip(this.OnlyEnvelope, "Disable printing of main job and just print envelope");
          toolTip1.SetToolTip(this.enableEnvelopePrinting, "Turn on and off envelope printing");
        }


        /// <summary>Populate printer combo-box.</summary>
        private void PopulatePrinter()
        {
          // Set while the list is rebuilt so selectPrinter_SelectedIndexChanged ignores the
          // SelectedItem changes below and writes nothing to Reg; it must be cleared at the end or
          // later user picks would be ignored as well.
          bSuspendPrinterPopulate = true;
          selectPrinter.Items.Clear();

          // A new PrinterSettings starts out on the system default printer, whose name is the
          // fallback used below.
          System.Drawing.Printing.PrinterSettings settings = new System.Drawing.Printing.PrinterSettings();

          foreach (string printerName in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
          {
            selectPrinter.Items.Add(printerName);
          }

          // The stored name is resolved in steps: empty means the default printer; a name found in
          // the sorted list is selected directly; otherwise PrinterMapper.PrinterExists is asked
          // with "E", and an empty answer is logged and the default printer selected.
          string printer = Reg.RegGetProfileEnvelopePrinter(SelectedTab);
          string defaultPrinter = settings.PrinterName;

          if (printer == "")
            printer = defaultPrinter;

          // printer selected in the combo list
          if (selectPrinter.Items.Contains(printer))
            selectPrinter.SelectedItem = printer;
          else
          {
            string s = PrinterMapper.PrinterExists(printer, SelectedTab, "E");
            if (s == "")
            {
              Logging.WriteLog("The printer used in this profile for envelopes has been removed or its name has been changed. Resetting to default printer.");
              selectPrinter.SelectedItem = defaultPrinter;
            }
            else
              selectPrinter.SelectedItem = s;
          }

          bSuspendPrinterPopulate = false;
        }

        #region implementation
        /// <summary>
        /// Profile index passed to every Reg and PrinterMapper call in this form; it must be set
        /// before the form loads, since Envelope_Load reads all settings with it.
        /// </summary>
        public int SelectedTab;

        #endregion implementation

        private void okButton_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// b is the enabled state applied to the four option controls together; false disables them
        /// all.
        /// </summary>
        private void DisableControls(bool b)
        {
          BeforeOrAfter.Enabled = b;
          selectPrinter.Enabled = b;
          enableEnvelopePrinting.Enabled = OnlyEnvelope.Enabled = b;
        }
        /// <summary>
        /// True only while PopulatePrinter rebuilds the printer list.
        /// </summary>
        private bool bSuspendPrinterPopulate;

        private void Envelope_Load(object sender, System.EventArgs e)
        {
          Logging.WriteLog("Envelope.Form_Activate()");

          Text = "Envelope printing for Profile " + Reg.GetProfileName(SelectedTab);
          // The printer list is filled while the flag in PopulatePrinter mutes its handler; the
          // steps after it set controls whose handlers are not muted.
          PopulatePrinter();


          BeforeOrAfter.Items.Clear();
          BeforeOrAfter.Items.Add("Before main printing");
          BeforeOrAfter.Items.Add("After main printing");

          // Any stored value other than "Before", including empty, selects "After main printing".
          // Setting SelectedItem raises BeforeOrAfter_SelectedIndexChanged, which writes "Before"
          // or "After" back to Reg.
          string printWhen = Reg.RegGetProfileEnvelopePrintWhen(SelectedTab);
          if (printWhen == "Before")
            BeforeOrAfter.SelectedItem = "Before main printing";
          else
            BeforeOrAfter.SelectedItem = "After main printing";

          // Any nonzero stored value counts as enabled.
          int envelopePrinting = Reg.GetProfileEnvelopePrinting(SelectedTab);

          if (envelopePrinting != 0)
          {
            selectPrinter.Enabled = true;
            BeforeOrAfter.Enabled = true;
            OnlyEnvelope.Enabled = true;
            // CheckedChanged fires only when the value differs; going from unchecked to checked
            // here runs enableEnvelopePrinting_CheckedChanged, which stores 1 again and recomputes
            // enabling from the stored envelope-only flag.
            enableEnvelopePrinting.Checked = true;
          }
          else
          {
            selectPrinter.Enabled = false;
            BeforeOrAfter.Enabled = false;
            OnlyEnvelope.Enabled = false;
            enableEnvelopePrinting.Checked = false;
          }

          int envelopeOnly = Reg.RegGetProfileEnvelopeOnly(SelectedTab);
          if (envelopeOnly != 0)
          {
            OnlyEnvelope.Checked = true;
            BeforeOrAfter.Enabled = false;
          }
          else
          {
            OnlyEnvelope.Checked = false;
            // The when list returns only if envelope printing itself is on; otherwise it stays
            // disabled from the branch above.
            if (envelopePrinting != 0)
              BeforeOrAfter.Enabled = true;
          }

          // Runs last so a locked profile's settings are shown but every option control set
          // enabled above is switched off.
          if (Reg.RegGetProfileLocked(SelectedTab))
            DisableControls(false);
        }

        /// <summary>
        /// Stores the envelope-only flag as 1 or 0 and sets the when list's enabling to the
        /// opposite of it.
        /// </summary>
        private void OnlyEnvelope_CheckedChanged(object sender, System.EventArgs e)
        {
          if (OnlyEnvelope.Checked)
          {
            BeforeOrAfter.Enabled = false;
            Reg.RegSetProfileEnvelopeOnly(SelectedTab, 1);
          }
          else
          {
            Reg.RegSetProfileEnvelopeOnly(SelectedTab, 0);
            BeforeOrAfter.Enabled = true;
          }
        }

        /// <summary>
        /// Each user pick is passed through PrinterMapper.PrinterExists with "E"; the combo shows
        /// the mapped name, or the default printer's name when the result is empty.
        /// </summary>
        private void selectPrinter_SelectedIndexChanged(object sender, System.EventArgs e)
        {
          if (bSuspendPrinterPopulate)
            return;

          string s = selectPrinter.SelectedItem.ToString();
          string p = PrinterMapper.PrinterExists(s, SelectedTab, "E");
          if (p == "")
          {
            Logging.WriteLog("The printer used in this profile for envelope printing has been removed or its name has been changed. Resetting to default printer");
            selectPrinter.Text = PrinterMapper.GetDefaultPrinter();
          }
          else
            selectPrinter.Text = p;
          Reg.RegSetProfilePrinterNameEnvelope(SelectedTab, p);
        }

        private void enableEnvelopePrinting_CheckedChanged(object sender, System.EventArgs e)
        {
          // The when list's enabling comes from the stored envelope-only flag in Reg, not the
          // OnlyEnvelope box; the two agree as long as OnlyEnvelope_CheckedChanged has stored each
          // change.
          int envelopeOnly = Reg.RegGetProfileEnvelopeOnly(SelectedTab);

          if (enableEnvelopePrinting.Checked)
          {
            selectPrinter.Enabled = true;

            BeforeOrAfter.Enabled = (envelopeOnly == 0);

            OnlyEnvelope.Enabled = true;

            Reg.SetProfileEnvelopePrinting(SelectedTab, 1);
          }
          else
          {
            Reg.SetProfileEnvelopePrinting(SelectedTab, 0);
            selectPrinter.Enabled = false;
            BeforeOrAfter.Enabled = false;
            OnlyEnvelope.Enabled = false;
          }
        }

        /// <summary>
        /// Maps the visible item text to the stored keyword: "Before main printing" stores
        /// "Before", the other item stores "After".
        /// </summary>
        private void BeforeOrAfter_SelectedIndexChanged(object sender, System.EventArgs e)
        {
          Logging.WriteLog("envelope.BeforeOrAfter_Click()");
          if (BeforeOrAfter.SelectedItem.ToString() == "Before main printing")
            Reg.RegSetProfileEnvelopePrintWhen(SelectedTab, "Before");
          else
            Reg.RegSetProfileEnvelopePrintWhen(SelectedTab, "After");
        }
    }
}
