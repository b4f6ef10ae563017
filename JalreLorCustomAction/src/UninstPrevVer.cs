/*
 * Modal, always-on-top dialog that names one detected earlier edition and returns the user's
 * choice through the public CancelInstaller field. The caller sets displayName, shows the form and
 * reads CancelInstaller after it closes: Cancel sets it true, Skip sets it false, and both close
 * the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace JalreLorCustomAction
{
    public class UninstPrevVer : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button Skip;
        private System.Windows.Forms.Label prevVersionName;
        private System.Windows.Forms.Label labelInst;

        public bool CancelInstaller = false;
        public string displayName = "";

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UninstPrevVer));
            this.Cancel = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.Skip = new System.Windows.Forms.Button();
            this.prevVersionName = new System.Windows.Forms.Label();
            this.labelInst = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Cancel
            // 
            this.Cancel.Location = new System.Drawing.Point(16, 186);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(75, 31);
            this.Cancel.TabIndex = 0;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(385, 34);
            this.label2.TabIndex = 0;
            this.label2.Text = "The BeltaLix Installer has detected a previous version \r\nof BeltaLix listed below is stil installed.";
            // 
            // Skip
            // 
            this.Skip.Location = new System.Drawing.Point(97, 186);
            this.Skip.Name = "Skip";
            this.Skip.Size = new System.Drawing.Size(75, 31);
            this.Skip.TabIndex = 3;
            this.Skip.Text = "Skip";
            this.Skip.UseVisualStyleBackColor = true;
            this.Skip.Click += new System.EventHandler(this.Skip_Click);
            // 
            // prevVersionName
            // 
            this.prevVersionName.AutoSize = true;
            this.prevVersionName.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.prevVersionName.Location = new System.Drawing.Point(13, 63);
            this.prevVersionName.Name = "prevVersionName";
            this.prevVersionName.Size = new System.Drawing.Size(94, 17);
            this.prevVersionName.TabIndex = 4;
            this.prevVersionName.Text = "Placeholder";
            // 
            // labelInst
            // 
            this.labelInst.AutoSize = true;
            this.labelInst.Location = new System.Drawing.Point(13, 93);
            this.labelInst.Name = "labelInst";
            this.labelInst.Size = new System.Drawing.Size(333, 68);
            this.labelInst.TabIndex = 5;
            this.labelInst.Text = resources.GetString("labelInst.Text");
            // 
            // UninstPrevVer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(416, 241);
            this.ControlBox = false;
            this.Controls.Add(this.labelInst);
            this.Controls.Add(this.prevVersionName);
            this.Controls.Add(this.Skip);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.Cancel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UninstPrevVer";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Previous Install Detected";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.UninstPrevVer_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public UninstPrevVer()
        {
            // Controls without a Font of their own take this system dialog font from the form;
            // here all of them do except prevVersionName.
            this.Font = SystemFonts.DialogFont;
            InitializeComponent();
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            this.CancelInstaller = true;
            this.Close();
        }

        private void UninstPrevVer_Load(object sender, EventArgs e)
        {
            if (this.Visible == false)
                base.Show();

            this.TopMost = true;
            // The label shows the caller's name only from this point, so later changes to
            // displayName do not appear.
            this.prevVersionName.Text = this.displayName;
            Cancel.Focus();
            this.Focus();
        }

        private void Skip_Click(object sender, EventArgs e)
        {
            this.CancelInstaller = false;
            this.Close();
        }
    }
}
