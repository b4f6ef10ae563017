/*
 * Works out how a mail merge main document is printed. CheckShowDialog either takes a stored
 * choice or shows the form modally, and the form closes with the DialogResult of the pressed
 * button. The outcome is left in answer for the caller to read afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BeltaLix
{
    /// <summary>
    /// Asks whether a mail merge main document prints every merged record (Yes), only the
    /// document in view (No), or nothing (Cancel). The choice comes back in answer; a remembered
    /// answer in the registry is used without asking.
    /// </summary>
    public class MailMerge : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button allButton;
        private System.Windows.Forms.Button documentButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.CheckBox rememberAnswer;

        /// <summary>
        /// Starts as Cancel, so a caller that reads it without calling CheckShowDialog gets Cancel.
        /// </summary>
        public DialogResult answer = DialogResult.Cancel;

        public MailMerge()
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
            this.label1 = new System.Windows.Forms.Label();
            this.allButton = new System.Windows.Forms.Button();
            this.documentButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.rememberAnswer = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(330, 32);
            this.label1.TabIndex = 0;
            this.label1.Text = "This document is a mail merge main document.\r\nPrint every merged record, or only this document?";
            // 
            // allButton
            // 
            this.allButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.allButton.Location = new System.Drawing.Point(12, 74);
            this.allButton.Name = "allButton";
            this.allButton.Size = new System.Drawing.Size(105, 25);
            this.allButton.TabIndex = 2;
            this.allButton.Text = "All Records";
            this.allButton.UseVisualStyleBackColor = true;
            // 
            // documentButton
            // 
            this.documentButton.DialogResult = System.Windows.Forms.DialogResult.No;
            this.documentButton.Location = new System.Drawing.Point(125, 74);
            this.documentButton.Name = "documentButton";
            this.documentButton.Size = new System.Drawing.Size(105, 25);
            this.documentButton.TabIndex = 3;
            this.documentButton.Text = "This Document";
            this.documentButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(238, 74);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(105, 25);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // rememberAnswer
            // 
            this.rememberAnswer.AutoSize = true;
            this.rememberAnswer.Location = new System.Drawing.Point(12, 48);
            this.rememberAnswer.Name = "rememberAnswer";
            this.rememberAnswer.Size = new System.Drawing.Size(130, 17);
            this.rememberAnswer.TabIndex = 1;
            this.rememberAnswer.Text = "Remember my answer";
            this.rememberAnswer.UseVisualStyleBackColor = true;
            // 
            // MailMerge
            // 
            this.AcceptButton = this.allButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(355, 110);
            this.Controls.Add(this.rememberAnswer);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.documentButton);
            this.Controls.Add(this.allButton);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MailMerge";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Mail Merge";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public void CheckShowDialog()
        {
            // Only the exact strings "Yes" and "No" count as a remembered choice. Any other stored
            // value, including an empty one, shows the dialog.
            string remembered = Reg.RegGetSuppressMailMerge();
            if (remembered == "Yes")
                answer = DialogResult.Yes;
            else if (remembered == "No")
                answer = DialogResult.No;
            else
            {
                // All Records returns Yes and This Document returns No. The Cancel button, Escape
                // (CancelButton) and closing the window all return Cancel.
                answer = ShowDialog();
                // A cancelled dialog is never remembered, so the next call asks again even if the
                // box was ticked.
                if (answer != DialogResult.Cancel && rememberAnswer.Checked)
                    Reg.RegSetSuppressMailMerge(answer == DialogResult.Yes ? "Yes" : "No");
            }
        }
    }
}
