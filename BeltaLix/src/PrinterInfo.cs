/*
 * Shows a read-only dialog that lists each installed printer, followed by its paper sources
 * indented beneath it, each with its source name and its raw kind number in brackets. The text is
 * built once when the form loads. The single OK button is both the accept and the cancel button,
 * so Enter and Esc both close the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace BeltaLix
{
    /// <summary>
    /// Lists each installed printer with its paper sources, by name and by number.
    /// </summary>
    public class PrinterInfo : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox infoText;
        private System.Windows.Forms.Button okButton;

        public PrinterInfo()
        {
            InitializeComponent();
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
            this.infoText = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // infoText
            // 
            this.infoText.Location = new System.Drawing.Point(12, 12);
            this.infoText.Multiline = true;
            this.infoText.Name = "infoText";
            this.infoText.ReadOnly = true;
            this.infoText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.infoText.Size = new System.Drawing.Size(360, 240);
            this.infoText.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(148, 262);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(88, 25);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // PrinterInfo
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(384, 297);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.infoText);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrinterInfo";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Printer Information";
            this.Load += new System.EventHandler(this.PrinterInfo_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private void PrinterInfo_Load(object sender, EventArgs e)
        {
            string text = "";
            foreach (string printerName in PrinterSettings.InstalledPrinters)
            {
                // A new PrinterSettings is made for each printer, and its PrinterName is set, so
                // that PaperSources reports that printer's sources.
                PrinterSettings settings = new PrinterSettings();
                settings.PrinterName = printerName;
                // A multiline TextBox only breaks lines on CRLF, so each entry ends with \r\n.
                text += printerName + "\r\n";
                foreach (PaperSource source in settings.PaperSources)
                {
                    text += "    " + source.SourceName + " (" + source.RawKind.ToString() + ")\r\n";
                }
            }
            infoText.Text = text;
        }
    }
}
