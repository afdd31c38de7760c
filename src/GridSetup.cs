/*
 * Provides a small fixed dialog for editing the shared grid settings held in MainForm.GridSize.
 * UpdateForm copies those settings into the controls, converting the stored centimetre spacing
 * into the user's current unit. Control events flow back through ParametersChanged, which writes
 * every control value into MainForm.GridSize and calls MainForm.NewGridParms. UnitCheckChanged
 * changes the unit and then redisplays the spacing. The UpdatingForm flag stops handlers from
 * writing back while UpdateForm is setting the controls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Xml.Serialization;
using System.Drawing.Imaging;

namespace BigPrint
{
    public class GridSetup : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.NumericUpDown GridSize;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton Mm;
        private System.Windows.Forms.RadioButton Inch;
        private System.Windows.Forms.RadioButton Cm;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox ShowGridHV;
        private System.Windows.Forms.CheckBox ShowGridDiag;
        private System.Windows.Forms.CheckBox GridPastBitmap;
        private System.Windows.Forms.RadioButton GridAlignPix;
        private System.Windows.Forms.RadioButton GridAlignPage;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox GridBehind;
        /// <summary>
        /// Centimetres per user unit, taken from Program.UnitSize for the current unit. The grid
        /// spacing is stored in cm, so the displayed value is SpacingCm / UUSize and the saved
        /// value is Value * UUSize.
        /// </summary>
        private double UUSize;
        /// <summary>
        /// Set only while UpdateForm is assigning control values, so the Checked and ValueChanged
        /// events this raises don't feed half-updated values back into MainForm.GridSize.
        /// </summary>
        private bool UpdatingForm;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The two alignment radio buttons sit inside panel1, so they form a radio group separate
        /// from the cm/mm/inch buttons. They are wired to Click rather than CheckedChanged, so
        /// setting Checked from code doesn't raise their handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.GridSize = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.Mm = new System.Windows.Forms.RadioButton();
            this.Inch = new System.Windows.Forms.RadioButton();
            this.Cm = new System.Windows.Forms.RadioButton();
            this.label7 = new System.Windows.Forms.Label();
            this.ShowGridHV = new System.Windows.Forms.CheckBox();
            this.ShowGridDiag = new System.Windows.Forms.CheckBox();
            this.GridPastBitmap = new System.Windows.Forms.CheckBox();
            this.GridAlignPix = new System.Windows.Forms.RadioButton();
            this.GridAlignPage = new System.Windows.Forms.RadioButton();
            this.button1 = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.GridBehind = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.GridSize)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // GridSize
            // 
            this.GridSize.DecimalPlaces = 2;
            this.GridSize.Location = new System.Drawing.Point(105, 12);
            this.GridSize.Name = "GridSize";
            this.GridSize.Size = new System.Drawing.Size(60, 20);
            this.GridSize.TabIndex = 10;
            this.GridSize.ValueChanged += new System.EventHandler(ParametersChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Grid size";
            // 
            // Mm
            // 
            this.Mm.AutoSize = true;
            this.Mm.Location = new System.Drawing.Point(94, 39);
            this.Mm.Name = "Mm";
            this.Mm.Size = new System.Drawing.Size(41, 17);
            this.Mm.TabIndex = 12;
            this.Mm.Text = "mm";
            this.Mm.UseVisualStyleBackColor = true;
            this.Mm.CheckedChanged += new System.EventHandler(UnitCheckChanged);
            // 
            // Inch
            // 
            this.Inch.AutoSize = true;
            this.Inch.Location = new System.Drawing.Point(142, 39);
            this.Inch.Name = "Inch";
            this.Inch.Size = new System.Drawing.Size(45, 17);
            this.Inch.TabIndex = 13;
            this.Inch.Text = "inch";
            this.Inch.UseVisualStyleBackColor = true;
            this.Inch.CheckedChanged += new System.EventHandler(UnitCheckChanged);
            // 
            // Cm
            // 
            this.Cm.AutoSize = true;
            this.Cm.Location = new System.Drawing.Point(48, 39);
            this.Cm.Name = "Cm";
            this.Cm.Size = new System.Drawing.Size(39, 17);
            this.Cm.TabIndex = 11;
            this.Cm.Text = "cm";
            this.Cm.UseVisualStyleBackColor = true;
            this.Cm.CheckedChanged += new System.EventHandler(UnitCheckChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 39);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(34, 13);
            this.label7.TabIndex = 11;
            this.label7.Text = "Units:";
            // 
            // ShowGridHV
            // 
            this.ShowGridHV.AutoSize = true;
            this.ShowGridHV.Location = new System.Drawing.Point(11, 72);
            this.ShowGridHV.Name = "ShowGridHV";
            this.ShowGridHV.Size = new System.Drawing.Size(73, 17);
            this.ShowGridHV.TabIndex = 20;
            this.ShowGridHV.Text = "Show grid";
            this.ShowGridHV.UseVisualStyleBackColor = true;
            this.ShowGridHV.CheckedChanged += new System.EventHandler(ParametersChanged);
            // 
            // ShowGridDiag
            // 
            this.ShowGridDiag.AutoSize = true;
            this.ShowGridDiag.Location = new System.Drawing.Point(90, 72);
            this.ShowGridDiag.Name = "ShowGridDiag";
            this.ShowGridDiag.Size = new System.Drawing.Size(121, 17);
            this.ShowGridDiag.TabIndex = 21;
            this.ShowGridDiag.Text = "Show grid diagonals";
            this.ShowGridDiag.UseVisualStyleBackColor = true;
            this.ShowGridDiag.CheckedChanged += new System.EventHandler(ParametersChanged);
            // 
            // GridPastBitmap
            // 
            this.GridPastBitmap.AutoSize = true;
            this.GridPastBitmap.Location = new System.Drawing.Point(11, 95);
            this.GridPastBitmap.Name = "GridPastBitmap";
            this.GridPastBitmap.Size = new System.Drawing.Size(139, 17);
            this.GridPastBitmap.TabIndex = 22;
            this.GridPastBitmap.Text = "Grid extends past image";
            this.GridPastBitmap.UseVisualStyleBackColor = true;
            this.GridPastBitmap.CheckedChanged += new System.EventHandler(ParametersChanged);
            // 
            // GridAlignPix
            // 
            this.GridAlignPix.AutoSize = true;
            this.GridAlignPix.Location = new System.Drawing.Point(3, 4);
            this.GridAlignPix.Name = "GridAlignPix";
            this.GridAlignPix.Size = new System.Drawing.Size(170, 17);
            this.GridAlignPix.TabIndex = 24;
            this.GridAlignPix.TabStop = true;
            this.GridAlignPix.Text = "Grid aligns to top/left of picture";
            this.GridAlignPix.UseVisualStyleBackColor = true;
            this.GridAlignPix.Click += new System.EventHandler(ParametersChanged);
            // 
            // GridAlignPage
            // 
            this.GridAlignPage.AutoSize = true;
            this.GridAlignPage.Location = new System.Drawing.Point(3, 27);
            this.GridAlignPage.Name = "GridAlignPage";
            this.GridAlignPage.Size = new System.Drawing.Size(177, 17);
            this.GridAlignPage.TabIndex = 25;
            this.GridAlignPage.TabStop = true;
            this.GridAlignPage.Text = "Grid aligns to top/left page edge";
            this.GridAlignPage.UseVisualStyleBackColor = true;
            this.GridAlignPage.Click += new System.EventHandler(ParametersChanged);
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.Location = new System.Drawing.Point(136, 192);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 30;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(Ok_Clicked);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.GridAlignPage);
            this.panel1.Controls.Add(this.GridAlignPix);
            this.panel1.Location = new System.Drawing.Point(11, 136);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(204, 50);
            this.panel1.TabIndex = 18;
            // 
            // GridBehind
            // 
            this.GridBehind.AutoSize = true;
            this.GridBehind.Location = new System.Drawing.Point(11, 117);
            this.GridBehind.Name = "GridBehind";
            this.GridBehind.Size = new System.Drawing.Size(115, 17);
            this.GridBehind.TabIndex = 23;
            this.GridBehind.Text = "No grid over image";
            this.GridBehind.UseVisualStyleBackColor = true;
            this.GridBehind.CheckedChanged += new System.EventHandler(ParametersChanged);
            // 
            // GridSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(217, 219);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.GridBehind);
            this.Controls.Add(this.GridPastBitmap);
            this.Controls.Add(this.ShowGridDiag);
            this.Controls.Add(this.ShowGridHV);
            this.Controls.Add(this.Mm);
            this.Controls.Add(this.Inch);
            this.Controls.Add(this.Cm);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.GridSize);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GridSetup";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "GridSetup";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.GridSize)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        
        public GridSetup()
        {            
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Fills the controls from the current shared settings before the dialog is shown.
            UpdateForm();
        }

        public void UpdateForm()
        {
            UpdatingForm = true;
            switch (Program.UserUnitsCurrent)
            {
                case UnitType.Mm:
                    Mm.Checked = true;
                    break;
                case UnitType.Inch:
                    Inch.Checked = true;
                    break;
                case UnitType.Cm:
                default:
                    Cm.Checked = true;
                    break;
            }
            // Re-read on every update so a unit change takes effect at once: with 2.54 cm per
            // unit, a 5.08 cm spacing displays as 2.00.
            UUSize = Program.UnitSize(Program.UserUnitsCurrent);
            decimal Spacing = (decimal)(MainForm.GridSize.SpacingCm / UUSize);
            // GridSize has no Minimum or Maximum set, so its defaults of 0 and 100 apply and an
            // out-of-range Value would throw. Clamping keeps it at 0.05 to 100 user units, so 0.01
            // shows as 0.05.
            if (Spacing > 100)
            {
                Spacing = 100;
            }
            if (Spacing < .05M)
            {
                Spacing = .05M;
            }
            GridSize.Value = Spacing;
            ShowGridHV.Checked = MainForm.GridSize.ShowGrid;
            ShowGridDiag.Checked = MainForm.GridSize.ShowDiagonals;
            GridPastBitmap.Checked = MainForm.GridSize.ExtendPastImage;
            GridBehind.Checked = MainForm.GridSize.GridBehindImage;
            // The page/picture alignment and behind-image options only apply when the grid extends
            // past the image, so they are greyed out otherwise.
            GridAlignPage.Enabled = MainForm.GridSize.ExtendPastImage;
            GridAlignPix.Enabled = MainForm.GridSize.ExtendPastImage;
            GridBehind.Enabled = MainForm.GridSize.ExtendPastImage;

            if (MainForm.GridSize.AlignToPage)
            {
                GridAlignPage.Checked = true;
            }
            else
            {
                GridAlignPix.Checked = true;
            }
            UpdatingForm = false;
        }

        /// <summary>
        /// Runs for the button being cleared as well as the one being set, so it reads all three
        /// buttons rather than the sender to find the current choice, falling back to cm.
        /// </summary>
        private void UnitCheckChanged(object sender, System.EventArgs e)
        {
            if (UpdatingForm)
            {
                return;
            }
            UnitType Selection = UnitType.Cm;
            if (Cm.Checked)
            {
                Selection = UnitType.Cm;
            }
            if (Mm.Checked)
            {
                Selection = UnitType.Mm;
            }
            if (Inch.Checked)
            {
                Selection = UnitType.Inch;
            }
            Program.UserUnitsCurrent = Selection;
            // Only the unit changes here; SpacingCm is kept, so the grid keeps its physical size
            // and the box shows it in the new unit.
            UpdateForm();
        }

        private void Ok_Clicked(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Copies every control back at once, whichever one changed, then has the main form redraw
        /// with the new grid through NewGridParms.
        /// </summary>
        private void ParametersChanged(object sender, System.EventArgs e)
        {
            if (UpdatingForm)
            {
                return;
            }
            MainForm.GridSize.ShowGrid = ShowGridHV.Checked;
            MainForm.GridSize.ShowDiagonals = ShowGridDiag.Checked;
            MainForm.GridSize.ExtendPastImage = GridPastBitmap.Checked;
            MainForm.GridSize.AlignToPage = GridAlignPage.Checked;
            // Converts the displayed value back to centimetres: 2.00 with UUSize 2.54 stores 5.08
            // cm.
            MainForm.GridSize.SpacingCm = ((double)GridSize.Value) * UUSize;
            MainForm.GridSize.GridBehindImage = GridBehind.Checked;
            GridAlignPage.Enabled = MainForm.GridSize.ExtendPastImage;
            GridAlignPix.Enabled = MainForm.GridSize.ExtendPastImage;
            GridBehind.Enabled = MainForm.GridSize.ExtendPastImage;
            MainForm.NewGridParms();
        }
    }
}
