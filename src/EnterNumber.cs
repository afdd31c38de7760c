/*
 * Asks for one nonzero number with a unit (cm, mm or inch), for a calibration distance, pixels per
 * unit, monitor diagonal or pixel pitch. Distance_KeyPress filters each keystroke, updating
 * CalDistValue and HaveNumber and turning typed unit letters into a radio-button choice. Enter and
 * Ok both call Finish, which converts the number with Program.UnitSize into CalDistEntered and
 * closes with OK. Cancel, or closing any other way, leaves CalDistEntered at zero.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BigPrint
{
  public class EnterNumber : Form
  {
    /// <summary>
    /// Number last parsed from the box, in the selected unit, before any conversion.
    /// </summary>
    public double CalDistValue;
    /// <summary>
    /// CalDistValue times Program.UnitSize of UnitsUsed; zero unless Finish accepted the entry.
    /// </summary>
    public double CalDistEntered;
    public UnitType UnitsUsed;
    NumEnter EnterWhat;
    /// <summary>
    /// True while the box holds text that parsed as a number; unit letters and Finish both depend
    /// on it.
    /// </summary>
    bool HaveNumber;
    double ParsedNum;
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.Ok = new System.Windows.Forms.Button();
      this.Cancel = new System.Windows.Forms.Button();
      this.Distance = new System.Windows.Forms.TextBox();
      this.Cm = new System.Windows.Forms.RadioButton();
      this.Inch = new System.Windows.Forms.RadioButton();
      this.Mm = new System.Windows.Forms.RadioButton();
      this.labelEntry = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // Ok
      // 
      this.Ok.Location = new System.Drawing.Point(145, 69);
      this.Ok.Name = "Ok";
      this.Ok.Size = new System.Drawing.Size(68, 25);
      this.Ok.TabIndex = 24;
      this.Ok.Text = "Ok";
      this.Ok.UseVisualStyleBackColor = true;
      this.Ok.Click += new System.EventHandler(this.Ok_Click);
      // 
      // Cancel
      // 
      this.Cancel.Location = new System.Drawing.Point(38, 69);
      this.Cancel.Name = "Cancel";
      this.Cancel.Size = new System.Drawing.Size(68, 25);
      this.Cancel.TabIndex = 23;
      this.Cancel.Text = "Cancel";
      this.Cancel.UseVisualStyleBackColor = true;
      this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
      // 
      // Distance
      // 
      this.Distance.Location = new System.Drawing.Point(12, 12);
      this.Distance.Name = "Distance";
      this.Distance.Size = new System.Drawing.Size(76, 20);
      this.Distance.TabIndex = 10;
      this.Distance.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Distance_KeyPress);
      // 
      // Cm
      // 
      this.Cm.AutoSize = true;
      this.Cm.Checked = true;
      this.Cm.Location = new System.Drawing.Point(14, 43);
      this.Cm.Name = "cm";
      this.Cm.Size = new System.Drawing.Size(40, 17);
      this.Cm.TabIndex = 20;
      this.Cm.TabStop = true;
      this.Cm.Text = "cm";
      this.Cm.UseVisualStyleBackColor = true;
      // 
      // Inch
      // 
      this.Inch.AutoSize = true;
      this.Inch.Location = new System.Drawing.Point(108, 43);
      this.Inch.Name = "Inch";
      this.Inch.Size = new System.Drawing.Size(46, 17);
      this.Inch.TabIndex = 22;
      this.Inch.Text = "Inch";
      this.Inch.UseVisualStyleBackColor = true;
      // 
      // Mm
      // 
      this.Mm.AutoSize = true;
      this.Mm.Location = new System.Drawing.Point(60, 43);
      this.Mm.Name = "mm";
      this.Mm.Size = new System.Drawing.Size(42, 17);
      this.Mm.TabIndex = 21;
      this.Mm.Text = "mm";
      this.Mm.UseVisualStyleBackColor = true;
      // 
      // labelEntry
      // 
      this.labelEntry.AutoSize = true;
      this.labelEntry.Location = new System.Drawing.Point(94, 15);
      this.labelEntry.Name = "labelEntry";
      this.labelEntry.Size = new System.Drawing.Size(124, 13);
      this.labelEntry.TabIndex = 4;
      this.labelEntry.Text = "Distance between marks";
      // 
      // EnterNumber
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(253, 100);
      this.Controls.Add(this.labelEntry);
      this.Controls.Add(this.Mm);
      this.Controls.Add(this.Inch);
      this.Controls.Add(this.Cm);
      this.Controls.Add(this.Distance);
      this.Controls.Add(this.Cancel);
      this.Controls.Add(this.Ok);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "EnterNumber";
      this.ShowIcon = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Enter calibration distance";
      this.TopMost = true;
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button Ok;
    private System.Windows.Forms.Button Cancel;
    private System.Windows.Forms.TextBox Distance;
    private System.Windows.Forms.RadioButton Cm;
    private System.Windows.Forms.RadioButton Inch;
    private System.Windows.Forms.RadioButton Mm;
    private System.Windows.Forms.Label labelEntry;
    #endregion


    public EnterNumber(NumEnter EnterWhat)
    {
      InitializeComponent();
      CalDistEntered = 0;
      UnitsUsed = Program.UserUnitsCurrent;
      this.EnterWhat = EnterWhat;
      if (EnterWhat == NumEnter.MonitorSize)
      {
        // Monitor diagonals always start in inches, and Finish leaves the shared unit choice alone
        // for them.
        UnitsUsed = UnitType.Inch;
      }
      // Unknown matches no case, leaving the designer's default Cm button checked.
      switch (UnitsUsed)
      {
        case UnitType.Cm: Cm.Checked = true; break;
        case UnitType.Inch: Inch.Checked = true; break;
        case UnitType.Mm: Mm.Checked = true; break;
      }

      // Caldist has no case and keeps the designer's title and label.
      switch (EnterWhat)
      {
        case NumEnter.DPI:
          this.Text = "Enter pixels per unit";
          labelEntry.Text = "Image pixels per cm, mm or Inch";
          break;
        case NumEnter.MonitorSize:
          this.Text = "Enter monitor diagonal size";
          labelEntry.Text = "Inches, cm or mm";
          break;
        case NumEnter.PixelPitch:
          this.Text = "Enter pixel pitch";
          labelEntry.Text = "Inch, cm or mm";
          break;
      }
    }


    private void Cancel_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }


    void Finish()
    {
      // An empty box, or a number that is zero, leaves the dialog open and sets no result. A
      // number followed by unit letters keeps the value its digits gave.
      if (double.TryParse(Distance.Text, out ParsedNum))
      {
        HaveNumber = true;
        CalDistValue = ParsedNum;
      }
      else if (Distance.Text == "") HaveNumber = false;
      // The radio buttons are exclusive, so one assignment wins; e.g. 2.5 with Inch checked gives
      // CalDistEntered = 2.5 * UnitSize(Inch).
      if (HaveNumber && CalDistValue != 0)
      {
        DialogResult = DialogResult.OK;
        if (Cm.Checked) UnitsUsed = UnitType.Cm;
        if (Mm.Checked) UnitsUsed = UnitType.Mm;
        if (Inch.Checked) UnitsUsed = UnitType.Inch;

        CalDistEntered = CalDistValue * Program.UnitSize(UnitsUsed);
        if (EnterWhat != NumEnter.MonitorSize) Program.UserUnitsCurrent = UnitsUsed;
        Close();
      }
    }

    private void Ok_Click(object sender, EventArgs e)
    {
      Finish();
    }

    private void Distance_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Once the box is empty, or a backspace is about to empty it, unit letters are refused
      // until a digit parses again.
      if (Distance.Text.Length == 0 || (Distance.Text.Length == 1 && e.KeyChar == 8)) HaveNumber = false;

      switch (e.KeyChar)
      {
        case '\r':
          Finish();
          e.Handled = true;
          break;

        case '"':
        case 'm':
        case 'c':
        case 'i':
          if(HaveNumber)
          {
            System.Diagnostics.Debug.Print("accept unit char");
            // A double quote or i picks inches and c picks cm; m picks mm only after another m, so
            // typing mm selects mm while the m of cm leaves Cm. HaveNumber is false on an empty
            // box, so a previous character exists here.
            if (e.KeyChar == '"' || e.KeyChar == 'i')
            {
              Inch.Checked = true;
            }
            else if (e.KeyChar == 'c')
            {
              Cm.Checked = true;
            }
            else if (e.KeyChar == 'm' && Distance.Text[Distance.Text.Length - 1] == 'm')
            {
              Mm.Checked = true;
            }
            e.Handled = false;
          }
          else e.Handled = true;
          break;
        default:
          // A lone separator cannot parse, so it is let through on an empty box to allow entries
          // such as .5.
          if ((e.KeyChar == '.' || e.KeyChar == ',') && Distance.Text == "")
          {
            e.Handled = false;
            break;
          }
          if (e.KeyChar == 8)
          {
            e.Handled = false;
            break;
          }
          // Any other key is kept only if the text with it appended still parses; e.g. 1.2 plus x
          // is dropped, while 1.2 plus 5 sets CalDistValue to 1.25.
          bool IsNumber = double.TryParse(Distance.Text + e.KeyChar.ToString(), out ParsedNum);
          e.Handled = !IsNumber;
          if (IsNumber)
          {
            CalDistValue = ParsedNum;
            HaveNumber = true;
          }
          break;
      }
    }
  }
}
