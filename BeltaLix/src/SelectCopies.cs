/*
 * A modal dialog that asks how many copies to print for a profile. It starts from the count stored
 * for that profile and writes the chosen count back only when the profile's remember flag is
 * exactly "Y". Hiding the form ends ShowDialog but keeps the instance for the next print. Because
 * of that, the result comes from the public fields rather than from DialogResult.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BeltaLix
{
    /// <summary>
    /// Asks for the number of copies of a profile. The caller sets profile before ShowDialog and
    /// reads cancelPressed and nCopies after it. The buttons call Hide, as SelectPageRange does.
    /// </summary>
    public class SelectCopies : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown copiesUpDown;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        public int profile;
        public int nCopies;
        public bool cancelPressed;

        public SelectCopies()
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
            this.copiesUpDown = new System.Windows.Forms.NumericUpDown();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.copiesUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(93, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Number of copies:";
            // 
            // copiesUpDown
            // 
            this.copiesUpDown.Location = new System.Drawing.Point(120, 12);
            this.copiesUpDown.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.copiesUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.copiesUpDown.Name = "copiesUpDown";
            this.copiesUpDown.Size = new System.Drawing.Size(70, 20);
            this.copiesUpDown.TabIndex = 1;
            this.copiesUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(24, 48);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 25);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(110, 48);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 25);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // SelectCopies
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(210, 85);
            this.ControlBox = false;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.copiesUpDown);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectCopies";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Copies";
            this.VisibleChanged += new System.EventHandler(this.SelectCopies_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.copiesUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private void SelectCopies_VisibleChanged(object sender, EventArgs e)
        {
            // The form is shown again for every print, so it starts from the profile each time.
            if (!Visible)
                return;
            cancelPressed = false;
            nCopies = Reg.RegGetProfileCopies(profile);
            // Clamps the stored count to the control's 1–999 range: a stored 0 shows as 1, and
            // 1500 shows as 999. nCopies keeps the unclamped stored value unless OK replaces it.
            copiesUpDown.Value = Math.Max(copiesUpDown.Minimum, Math.Min(copiesUpDown.Maximum, nCopies));
            // Selects the whole number so that typing replaces it instead of appending to it.
            copiesUpDown.Select(0, copiesUpDown.Text.Length);
            copiesUpDown.Focus();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // The control's Minimum and Maximum keep this value between 1 and 999.
            nCopies = (int)copiesUpDown.Value;
            if (Reg.RegGetProfileRememberCopies(profile) == "Y")
                Reg.RegSetProfileCopies(profile, nCopies);
            Hide();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            cancelPressed = true;
            Hide();
        }
    }
}
