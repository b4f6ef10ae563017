/*
 * A modal dialog that collects a page range for printing one profile's Main or Extra tray, or
 * checks a given range through ValidateMe without being shown. The caller sets profile and type
 * first. setFirstPage reads that tray's first-pages setting from Reg. A value of 1 allows the
 * extended syntax, which is copied into fullRange as typed. Any other value sends the text through
 * ValidateSimple, which parses it, normalizes it and fills selX and selY. The buttons hide the
 * form rather than close it, so the caller reads result, fullRange, selX and selY afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;
using Word = Microsoft.Office.Interop.Word;

namespace BeltaLix
{
  public class SelectPageRange : System.Windows.Forms.Form
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button printButton;
    private System.Windows.Forms.Button Cancel;
    private System.Windows.Forms.Label label1;


    public enum SelectPageRangeResult { PrintClicked, CancelClicked };
    public enum SelectPageRangeType { Main, Extra };

    public SelectPageRange.SelectPageRangeResult result;
    public SelectPageRange.SelectPageRangeType type;

    /// <summary>
    /// First and last page of a simple range; selY 0 means open-ended, as in "3-". Failure or
    /// Cancel leaves selX at -2.
    /// </summary>
    public int selX;
    public int selY;
    public int sectionNumber;
    public int numSections;

    public int profile;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox pageRangeText;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label lFullRange;

    /// <summary>
    /// Cached first-pages settings for the Main and Extra trays, filled by setFirstPage; 1 enables
    /// the extended syntax, any other value limits input to simple ranges.
    /// </summary>
    protected int firstPages;
    protected int firstPagesExtra;

    /// <summary>
    /// Section count of Word's active document at load, or 0 when it cannot be read.
    /// </summary>
    protected int nSections;
    private System.Windows.Forms.Label currentSelLabel;

    /// <summary>
    /// Static, so they are set on the first load and reused by every later instance in the process.
    /// </summary>
    private static Word.Application wordApp;
    private static Word.Document doc;

    /// <summary>
    /// Range text handed back to the caller: the raw text under the extended syntax, a normalized
    /// "x-y" or "x-" form, "c" or "l" as typed, or empty for all pages.
    /// </summary>
    public string fullRange = "";

    public SelectPageRange()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      // Fixes the window at its designed size.
      MaximumSize = MinimumSize = Size;

      // Event handlers
      pageRangeText.KeyPress += new KeyPressEventHandler(this.pageRangeText_KeyPress);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>pageRangeText KeyPress event handler</summary>
    private void pageRangeText_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
        // With the first pages of this dialog's tray equal to 1 the full syntax letters l, p, s
        // and the comma are also allowed. Otherwise only digits, backspace, '-' and 'c' get through.
        if ((type == SelectPageRangeType.Main ? firstPages : firstPagesExtra) != 1)
        {
          // Only typed keys are filtered; pasted text still reaches the box, which is why
          // ValidateSimple checks the text again. Keys.Back cast to char is the backspace
          // character, so deleting keeps working.
          e.Handled = !char.IsDigit(e.KeyChar) && e.KeyChar != (char)Keys.Back && e.KeyChar != '-' && e.KeyChar != 'c';	
        }
        else
        {
          e.Handled = !char.IsDigit(e.KeyChar) && e.KeyChar != (char)Keys.Back && e.KeyChar != '-' && e.KeyChar != 'c' && e.KeyChar != 'l' && e.KeyChar != ',' && e.KeyChar != 'p' && e.KeyChar != 's';

		}
    }

    /// <summary>
    /// Must run before validation because printButton_Click and ValidateMe branch on the cached
    /// value; it also shows the extended-syntax hint labels only when that value is 1.
    /// </summary>
    private void setFirstPage()
    {
      if (type == SelectPageRangeType.Main)
      {
        firstPages = Reg.RegGetFirstPages(profile);
        if (firstPages != 1)
        {
          lFullRange.Visible = false;
          currentSelLabel.Visible = false;
        }
        else
        {
          lFullRange.Visible = true;
          currentSelLabel.Visible = true;
        }
      }
      else
      {
        firstPagesExtra = Reg.RegGetFirstPagesExtra(profile);
        if (firstPagesExtra != 1)
        {
          lFullRange.Visible = false;
          currentSelLabel.Visible = false;
        }
        else
        {
          lFullRange.Visible = true;
          currentSelLabel.Visible = true;
        }
      }
    }

    private void SelectPageRange_Load(object sender, System.EventArgs e)
    {      
      // Only the first load fetches the Word instance from the add-in and its active document;
      // later loads keep these static references.
      if (wordApp == null)
        wordApp = (Word.Application)JalreLor.AddinModule.CurrentInstance.WordApp;
      if (doc == null)
        doc = wordApp.ActiveDocument;

      pageRangeText.Focus();

      setFirstPage();

      try
      {
        // Read from wordApp.ActiveDocument rather than the cached doc, so it counts whichever
        // document is active now.
        nSections = wordApp.ActiveDocument.Sections.Count;
      }
      catch (Exception err)
      {
        nSections = 0;
        Logging.WriteLog("Can't get number of sections from active document " + err.Message);
      }


    }

    private Boolean IsNumeric(string s)
    {
      // Matches one or more digits and nothing else: "12" matches, while "", "1a" and "-3" do not.
      Regex pat = new Regex(@"^\d+$");
      return pat.IsMatch(s);
    }

    private void ValidateSimple()
    {
      try
      {
        // The single-letter shortcuts "c" and "l", in either case, are kept as typed and leave
        // selX and selY unchanged.
        if (pageRangeText.Text.ToLower() == "c" || pageRangeText.Text.ToLower() == "l")
        {
          fullRange = pageRangeText.Text;
          return;
        }

        // Traces: "5" gives selX = selY = 5 and "5-5"; "3-" gives selX 3, selY 0 and "3-"; "3-0"
        // also gives "3-". "7-3", "-5" and "3-5-7" raise BadRange, the last because "5-7" after
        // the first dash is not numeric.
        int i = pageRangeText.Text.IndexOf('-');
        if (i == -1)
        {
          if (IsNumeric(pageRangeText.Text) == false)
          {
            throw new Exception("BadRange");
          }

          selX = selY = int.Parse(pageRangeText.Text);
          fullRange = selX.ToString() + "-" + selY.ToString();
        }
        else
        {
          string s1 = pageRangeText.Text.Substring(0, i);
          string s2 = pageRangeText.Text.Substring(i + 1);

          if (IsNumeric(s1) == false) throw new Exception("BadRange");
          selX = int.Parse(s1);

          if (s2 == "")
          {
            selY = 0;
            fullRange = selX.ToString() + "-";
            return;
          }

          if (IsNumeric(s2) == false) throw new Exception("BadRange");
          selY = int.Parse(s2);
          // A zero end passes this check and is treated as open-ended below.
          if (selY < selX && selY != 0) throw new Exception("BadRange");
          fullRange = selX.ToString() + "-" + (selY == 0 ? "" : selY.ToString());

        }
      }
      catch (Exception err)
      {
        // "BadRange", or int.Parse overflowing on a long digit string, resets the fields.
        if (err.Message == "BadRange" || err is OverflowException)
        {
          // Failure marks the outcome as cancelled, replacing the PrintClicked set by
          // printButton_Click, and leaves selX -2 and selY -1 as markers.
          MessageBox.Show("You must supply a page range e.g. 2-3, c or 3- or leave blank for all pages\r\n" +
            "A simple page range selection is only allowed as there is more than one page selected for printing to the first tray for this profile.");
          pageRangeText.Text = "";
          pageRangeText.Focus();
          selY = -1;
          selX = -2;
          fullRange = "";
          result = SelectPageRangeResult.CancelClicked;
        }
      }

    }

    /// <summary>
    /// No checks are made, and selX and selY keep their previous values.
    /// </summary>
    private void ValidateFullRange()
    {
      this.fullRange = pageRangeText.Text;
    }


    private void printButton_Click(object sender, System.EventArgs e)
    {
      // Set first so that a failed ValidateSimple can replace it with CancelClicked.
      result = SelectPageRangeResult.PrintClicked;

      // Empty input means all pages and skips validation.
      if (pageRangeText.Text == "")
      {
        fullRange = "";
        Hide();
        return;
      }

      if (type == SelectPageRangeType.Main)  // Main tray selected
      {
        if (firstPages != 1)
        {
          ValidateSimple();
        }
        else
          ValidateFullRange();
      }
      else
      {
        if (firstPagesExtra != 1)
        {
          ValidateSimple();
        }
        else
        {
          ValidateFullRange();
        }
      }

      // Hiding ends the dialog but keeps the instance, so its fields can still be read.
      Hide();
    }


    /// <summary>
    /// Checks r without showing the dialog, branching the same way as printButton_Click. It
    /// refreshes the tray setting first because the cached value may not be loaded yet. Assigning
    /// the text raises pageRangeText_TextChanged, so fullRange holds r until validation replaces
    /// it. result changes only when ValidateSimple fails, which also shows its message box.
    /// </summary>
    public void ValidateMe(string r)
    {
      pageRangeText.Text = r;
      setFirstPage();

      if (pageRangeText.Text == "")
      {
        fullRange = "";
        return;
      }

      if (type == SelectPageRangeType.Main)  // Main tray selected
      {
        if (firstPages != 1)
        {
          ValidateSimple();
        }
        else
          ValidateFullRange();
      }
      else
      {
        if (firstPagesExtra != 1)
        {
          ValidateSimple();
        }
        else
        {
          ValidateFullRange();
        }
      }

     
    }


    /// <summary>
    /// selX -2 marks a cancel, the same value a failed ValidateSimple leaves; selY keeps its
    /// previous value.
    /// </summary>
    private void Cancel_Click(object sender, System.EventArgs e)
    {
      this.selX = -2;
      this.fullRange = "";
      result = SelectPageRangeResult.CancelClicked;
      Hide();

    }

    /// <summary>
    /// Keeps fullRange equal to the raw text on every edit, including the clearing done after a
    /// failed ValidateSimple.
    /// </summary>
    private void pageRangeText_TextChanged(object sender, System.EventArgs e)
    {
      fullRange = pageRangeText.Text;
    }


    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.printButton = new System.Windows.Forms.Button();
      this.Cancel = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.pageRangeText = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.lFullRange = new System.Windows.Forms.Label();
      this.currentSelLabel = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // printButton
      // 
      this.printButton.Location = new System.Drawing.Point(35, 121);
      this.printButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.printButton.Name = "printButton";
      this.printButton.Size = new System.Drawing.Size(103, 41);
      this.printButton.TabIndex = 4;
      this.printButton.Text = "Print";
      this.printButton.UseVisualStyleBackColor = true;
      this.printButton.Click += new System.EventHandler(this.printButton_Click);
      // 
      // Cancel
      // 
      this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.Cancel.Location = new System.Drawing.Point(157, 121);
      this.Cancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.Cancel.Name = "Cancel";
      this.Cancel.Size = new System.Drawing.Size(103, 41);
      this.Cancel.TabIndex = 5;
      this.Cancel.Text = "Cancel";
      this.Cancel.UseVisualStyleBackColor = true;
      this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(1, 16);
      this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(91, 17);
      this.label1.TabIndex = 0;
      this.label1.Text = "Page Range:";
      // 
      // pageRangeText
      // 
      this.pageRangeText.Location = new System.Drawing.Point(91, 12);
      this.pageRangeText.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.pageRangeText.Name = "pageRangeText";
      this.pageRangeText.Size = new System.Drawing.Size(201, 22);
      this.pageRangeText.TabIndex = 3;
      this.pageRangeText.TextChanged += new System.EventHandler(this.pageRangeText_TextChanged);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(1, 41);
      this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(97, 17);
      this.label2.TabIndex = 0;
      this.label2.Text = "e.g. 3-7,  3-, c";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(1, 58);
      this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(170, 34);
      this.label3.TabIndex = 0;
      this.label3.Text = "leave blank for all pages. \r\n\'c\' or \'x\' for current page";
      // 
      // lFullRange
      // 
      this.lFullRange.AutoSize = true;
      this.lFullRange.Location = new System.Drawing.Point(100, 41);
      this.lFullRange.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.lFullRange.Name = "lFullRange";
      this.lFullRange.Size = new System.Drawing.Size(191, 17);
      this.lFullRange.TabIndex = 0;
      this.lFullRange.Text = "or s2s3 or p3s1-p7s3,12, or l";
      // 
      // currentSelLabel
      // 
      this.currentSelLabel.AutoSize = true;
      this.currentSelLabel.Location = new System.Drawing.Point(2, 92);
      this.currentSelLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.currentSelLabel.Name = "currentSelLabel";
      this.currentSelLabel.Size = new System.Drawing.Size(147, 17);
      this.currentSelLabel.TabIndex = 6;
      this.currentSelLabel.Text = "\'l\' for current selection";
      // 
      // SelectPageRange
      // 
      this.AcceptButton = this.printButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.Cancel;
      this.ClientSize = new System.Drawing.Size(309, 164);
      this.ControlBox = false;
      this.Controls.Add(this.currentSelLabel);
      this.Controls.Add(this.lFullRange);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.pageRangeText);
      this.Controls.Add(this.Cancel);
      this.Controls.Add(this.printButton);
      this.Controls.Add(this.label1);
      this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SelectPageRange";
      this.ShowIcon = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Select Pages";
      this.Load += new System.EventHandler(this.SelectPageRange_Load);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

  }
}
