/*
 * A small always-on-top window of trackbars that edits the shared static AdjustCurrent colour
 * parameters and calls MainForm.ReprocessBitmap after each change. Colour sliders are logarithmic:
 * slider value s means multiplier 2^(s/100), so the -200..200 range covers 0.25..4.0.
 * UpdateSliders copies the parameters into the controls and labels. The reset, neutral and
 * shift-drag paths first rewrite the multipliers, then refresh the sliders and reprocess.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace BigPrint
{
    public class ColorBalance : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button ResetColors;
        private System.Windows.Forms.TrackBar BlueMult;
        private System.Windows.Forms.TrackBar GreenMult;
        private System.Windows.Forms.TrackBar RedMult;
        private System.Windows.Forms.TrackBar BlackingThrshold;
        private System.Windows.Forms.TrackBar FatThrshold;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label RedMNum;
        private System.Windows.Forms.Label GreenMNum;
        private System.Windows.Forms.Label BlueMNum;
        private System.Windows.Forms.Button Sel2Neutral;

        /// <summary>
        /// Set while UpdateSliders writes the controls; SliderMoved returns at once while it is
        /// true.
        /// </summary>
        bool UpdatingForm;


        /// <summary>
        /// One static set of parameters, read and written by every instance and by the static
        /// SetNeutral.
        /// </summary>
        public static ColorAdjustParameters_t AdjustCurrent;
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
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.ResetColors = new System.Windows.Forms.Button();
            this.BlueMult = new System.Windows.Forms.TrackBar();
            this.GreenMult = new System.Windows.Forms.TrackBar();
            this.RedMult = new System.Windows.Forms.TrackBar();
            this.BlackingThrshold = new System.Windows.Forms.TrackBar();
            this.FatThrshold = new System.Windows.Forms.TrackBar();
            this.label6 = new System.Windows.Forms.Label();
            this.RedMNum = new System.Windows.Forms.Label();
            this.GreenMNum = new System.Windows.Forms.Label();
            this.BlueMNum = new System.Windows.Forms.Label();
            this.Sel2Neutral = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.BlueMult)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GreenMult)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RedMult)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BlackingThrshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FatThrshold)).BeginInit();
            this.SuspendLayout();
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(35, 191);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(48, 13);
            this.label11.TabIndex = 50;
            this.label11.Text = "Blacking";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(30, 153);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(68, 13);
            this.label10.TabIndex = 51;
            this.label10.Text = "Fat threshold";
            // 
            // ResetColors
            // 
            this.ResetColors.Location = new System.Drawing.Point(12, 35);
            this.ResetColors.Name = "ResetColors";
            this.ResetColors.Size = new System.Drawing.Size(55, 25);
            this.ResetColors.TabIndex = 48;
            this.ResetColors.Text = "Reset";
            this.ResetColors.UseVisualStyleBackColor = true;
            this.ResetColors.Click += new System.EventHandler(this.ResetColors_Click);
            // 
            // BlueMult
            // 
            this.BlueMult.BackColor = System.Drawing.Color.Blue;
            this.BlueMult.LargeChange = 50;
            this.BlueMult.Location = new System.Drawing.Point(86, 94);
            this.BlueMult.Maximum = 200;
            this.BlueMult.Minimum = -200;
            this.BlueMult.Name = "BlueMult";
            this.BlueMult.Size = new System.Drawing.Size(185, 42);
            this.BlueMult.TabIndex = 46;
            this.BlueMult.TickFrequency = 50;
            this.BlueMult.Scroll += new System.EventHandler(this.SliderMoved);
            // 
            // GreenMult
            // 
            this.GreenMult.BackColor = System.Drawing.Color.Lime;
            this.GreenMult.LargeChange = 50;
            this.GreenMult.Location = new System.Drawing.Point(86, 48);
            this.GreenMult.Maximum = 200;
            this.GreenMult.Minimum = -200;
            this.GreenMult.Name = "GreenMult";
            this.GreenMult.Size = new System.Drawing.Size(185, 42);
            this.GreenMult.TabIndex = 47;
            this.GreenMult.TickFrequency = 50;
            this.GreenMult.Scroll += new System.EventHandler(this.SliderMoved);
            // 
            // RedMult
            // 
            this.RedMult.BackColor = System.Drawing.Color.Red;
            this.RedMult.LargeChange = 50;
            this.RedMult.Location = new System.Drawing.Point(86, 3);
            this.RedMult.Maximum = 200;
            this.RedMult.Minimum = -200;
            this.RedMult.Name = "RedMult";
            this.RedMult.Size = new System.Drawing.Size(185, 42);
            this.RedMult.TabIndex = 45;
            this.RedMult.TickFrequency = 50;
            this.RedMult.Scroll += new System.EventHandler(this.SliderMoved);
            // 
            // BlackingThrshold
            // 
            this.BlackingThrshold.LargeChange = 32;
            this.BlackingThrshold.Location = new System.Drawing.Point(99, 184);
            this.BlackingThrshold.Maximum = 255;
            this.BlackingThrshold.Name = "BlackingThrshold";
            this.BlackingThrshold.Size = new System.Drawing.Size(164, 42);
            this.BlackingThrshold.SmallChange = 10;
            this.BlackingThrshold.TabIndex = 43;
            this.BlackingThrshold.TickFrequency = 32;
            this.BlackingThrshold.Value = 100;
            this.BlackingThrshold.Scroll += new System.EventHandler(this.SliderMoved);
            // 
            // FatThrshold
            // 
            this.FatThrshold.LargeChange = 32;
            this.FatThrshold.Location = new System.Drawing.Point(99, 146);
            this.FatThrshold.Maximum = 255;
            this.FatThrshold.Name = "FatThrshold";
            this.FatThrshold.Size = new System.Drawing.Size(164, 42);
            this.FatThrshold.SmallChange = 10;
            this.FatThrshold.TabIndex = 44;
            this.FatThrshold.TickFrequency = 32;
            this.FatThrshold.Value = 100;
            this.FatThrshold.Scroll += new System.EventHandler(this.SliderMoved);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(9, 18);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(62, 13);
            this.label6.TabIndex = 40;
            this.label6.Text = "Color adjust";
            // 
            // RedMNum
            // 
            this.RedMNum.AutoSize = true;
            this.RedMNum.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RedMNum.Location = new System.Drawing.Point(277, 18);
            this.RedMNum.Name = "RedMNum";
            this.RedMNum.Size = new System.Drawing.Size(32, 13);
            this.RedMNum.TabIndex = 52;
            this.RedMNum.Text = "1.00";
            // 
            // GreenMNum
            // 
            this.GreenMNum.AutoSize = true;
            this.GreenMNum.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GreenMNum.Location = new System.Drawing.Point(277, 60);
            this.GreenMNum.Name = "GreenMNum";
            this.GreenMNum.Size = new System.Drawing.Size(32, 13);
            this.GreenMNum.TabIndex = 52;
            this.GreenMNum.Text = "1.00";
            // 
            // BlueMNum
            // 
            this.BlueMNum.AutoSize = true;
            this.BlueMNum.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BlueMNum.Location = new System.Drawing.Point(277, 103);
            this.BlueMNum.Name = "BlueMNum";
            this.BlueMNum.Size = new System.Drawing.Size(32, 13);
            this.BlueMNum.TabIndex = 52;
            this.BlueMNum.Text = "1.00";
            // 
            // Sel2Neutral
            // 
            this.Sel2Neutral.Location = new System.Drawing.Point(12, 76);
            this.Sel2Neutral.Name = "Sel2Neutral";
            this.Sel2Neutral.Size = new System.Drawing.Size(55, 40);
            this.Sel2Neutral.TabIndex = 48;
            this.Sel2Neutral.Text = "Set to Neutral";
            this.Sel2Neutral.UseVisualStyleBackColor = true;
            this.Sel2Neutral.Click += new System.EventHandler(this.Sel2Neutral_Click);
            // 
            // ColorBalance
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(321, 238);
            this.Controls.Add(this.BlueMNum);
            this.Controls.Add(this.GreenMNum);
            this.Controls.Add(this.RedMNum);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.Sel2Neutral);
            this.Controls.Add(this.ResetColors);
            this.Controls.Add(this.BlueMult);
            this.Controls.Add(this.GreenMult);
            this.Controls.Add(this.RedMult);
            this.Controls.Add(this.BlackingThrshold);
            this.Controls.Add(this.FatThrshold);
            this.Controls.Add(this.label6);
            this.MaximizeBox = false;
            this.Name = "ColorBalance";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "ColorBalanace";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.BlueMult)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GreenMult)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RedMult)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BlackingThrshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FatThrshold)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        float SliderToMult(int Slider)
        {
            // Example: slider 100 gives 2.0, 0 gives 1.0, -200 gives 0.25.
            return (float)Math.Pow(2, (Slider / 100.0f));
        }
        int MultToSlider(float mult)
        {
            int rval;
            // Log of zero is undefined, so a zero multiplier maps to slider 0, the position for
            // 1.0.
            if (mult == 0)
            {
                return 0;
            }
            // Inverse of SliderToMult, truncated toward zero: 1.5 gives 100 * 0.585 = 58. The
            // result is then clamped to the trackbar range so assigning Value cannot go out of
            // bounds.
            rval = (int)(100 * Math.Log(mult) / Math.Log(2));
            if (rval > 200)
            {
                rval = 200;
            }
            if (rval < -200)
            {
                rval = -200;
            }
            return (rval);
        }

        public ColorBalance()
        {
            InitializeComponent();
            UpdateSliders();
        }
        void UpdateSliders()
        {
            UpdatingForm = true;
            RedMult.Value = MultToSlider(AdjustCurrent.RedMult);
            GreenMult.Value = MultToSlider(AdjustCurrent.GreenMult);
            BlueMult.Value = MultToSlider(AdjustCurrent.BlueMult);
            BlackingThrshold.Value = Program.RangeLimit(AdjustCurrent.BlakingThreshold, 0, 256);
            FatThrshold.Value = Program.RangeLimit(AdjustCurrent.FattenThreshold, 0, 256);
            UpdateNumbers();
            UpdatingForm = false;
        }
        void UpdateNumbers()
        {
            RedMNum.Text = string.Format("{0:0.00}", AdjustCurrent.RedMult);
            GreenMNum.Text = string.Format("{0:0.00}", AdjustCurrent.GreenMult);
            BlueMNum.Text = string.Format("{0:0.00}", AdjustCurrent.BlueMult);
        }
        void SliderMoved(object sender, EventArgs e)
        {
            float adjust = 0;
            if (UpdatingForm)
            {
                return;
            }
            // Only Shift with no other modifier enables linked mode. The moved slider's new-to-old
            // ratio scales all three channels together, keeping their balance. Example: red at 1.0
            // dragged to slider 100 gives adjust 2, so a green of 0.5 becomes 1.0. Each channel is
            // clamped separately, so ratios can shift at the limits.
            if (ModifierKeys == Keys.Shift)
            {
                // In Shift mode, if we are the one that moved Adjust 

                if (sender == RedMult) adjust = SliderToMult(RedMult.Value) / AdjustCurrent.RedMult;
                if (sender == GreenMult) adjust = SliderToMult(GreenMult.Value) / AdjustCurrent.GreenMult;
                if (sender == BlueMult) adjust = SliderToMult(BlueMult.Value) / AdjustCurrent.BlueMult;
                // adjust stays 0 when the sender is a threshold slider, and then the plain path
                // below runs instead.
                if (adjust > 0)
                {
                    UpdatingForm = true;
                    AdjustCurrent.RedMult = InSliderRange(AdjustCurrent.RedMult * adjust);
                    AdjustCurrent.GreenMult = InSliderRange(AdjustCurrent.GreenMult * adjust);
                    AdjustCurrent.BlueMult = InSliderRange(AdjustCurrent.BlueMult * adjust);
                    UpdateSliders();
                    UpdatingForm = false;
                }
            }

            // Plain path: every channel and both thresholds are read straight from their sliders.
            if (adjust == 0)
            {
                AdjustCurrent.RedMult = SliderToMult(RedMult.Value);
                AdjustCurrent.GreenMult = SliderToMult(GreenMult.Value);
                AdjustCurrent.BlueMult = SliderToMult(BlueMult.Value);
                AdjustCurrent.FattenThreshold = FatThrshold.Value;
                AdjustCurrent.BlakingThreshold = BlackingThrshold.Value;
            }
            UpdateNumbers();
            MainForm.ReprocessBitmap();
        }

        private void ResetColors_Click(object sender, EventArgs e)
        {
            AdjustCurrent.RedMult = 1;
            AdjustCurrent.GreenMult = 1;
            AdjustCurrent.BlueMult = 1;
            UpdateSliders();
            MainForm.ReprocessBitmap();
        }

        private void Sel2Neutral_Click(object sender, EventArgs e)
        {
            // Uses the average colour reported by the main form, makes it grey, then shows and
            // applies the result.
            SetNeutral(MainForm.MainFormS.getAverageColor());
            UpdateSliders();
            MainForm.ReprocessBitmap();
        }

        /// <summary>
        /// Sets the multipliers that turn the given average colour grey.
        /// </summary>
        public static void SetNeutral(Color color)
        {
            float target;
            Debug.Print("rgb: {0} {1} {2}", color.R, color.G, color.B);
            // The channels are integers, so the sum is divided before becoming a float, with green
            // weighted twice. Example: (200 + 2*100 + 40) / 4 = 110, giving red 0.55, green 1.1
            // and blue 2.75.
            target = (color.R + (color.G * 2) + color.B) / 4;
            AdjustCurrent.RedMult = InSliderRange(target / color.R);
            AdjustCurrent.GreenMult = InSliderRange(target / color.G);
            AdjustCurrent.BlueMult = InSliderRange(target / color.B);
        }

        /// <summary>
        /// Keeps a multiplier inside the sliders' 0.25..4.0. A channel that averages zero gives
        /// infinity and so 4.0; a black average (0 / 0) leaves the multiplier at 1.
        /// </summary>
        static float InSliderRange(float mult)
        {
            if (float.IsNaN(mult)) return 1;
            return Math.Max(0.25f, Math.Min(4f, mult));
        }
    }
}
