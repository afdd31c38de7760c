using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace BigPrint
{
    public partial class inksaver : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// This holds the only open instance. It is null while no window is shown and is reset when
        /// the form closes.
        /// </summary>
        static private inksaver Window = null;
        /// <summary>
        /// These are the settings the preview is processed with. Every control in this window reads
        /// them and writes them.
        /// </summary>
        public static InkSaverParameters_t InkSaverCurrent;
        /// <summary>
        /// This holds the last values set by hand, so that choosing Custom again brings them back.
        /// </summary>
        public static InkSaverParameters_t InkSaverCustom;

        /// <summary>
        /// This is true while the code itself sets control values. Those assignments raise the same
        /// change events as user input, and the handlers must ignore them.
        /// </summary>
        bool UpdatingForm;
        UnitType SelectedUnitType;
        /// <summary>
        /// This is filled from the current user units each time the form refreshes.
        /// </summary>
        double UUSize;

        protected override void Dispose(bool disposing)
        {
            if (disposing) {
              if (components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.AreaFadeOn = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.AreaFadeTrack = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.GammaTrackbar = new System.Windows.Forms.TrackBar();
            this.label3 = new System.Windows.Forms.Label();
            this.BrightnessTrackbar = new System.Windows.Forms.TrackBar();
            this.BrightnessNumeric = new System.Windows.Forms.NumericUpDown();
            this.GammaNumeric = new System.Windows.Forms.NumericUpDown();
            this.Mode_NormalColors = new System.Windows.Forms.RadioButton();
            this.Mode_Custom = new System.Windows.Forms.RadioButton();
            this.Mode_Some = new System.Windows.Forms.RadioButton();
            this.Mode_More = new System.Windows.Forms.RadioButton();
            this.EdgeSensitivity = new System.Windows.Forms.TrackBar();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.FewereEdgesLabel = new System.Windows.Forms.Label();
            this.DiscreteFadingLevels = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.AreaFadeTrack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GammaTrackbar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BrightnessTrackbar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BrightnessNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GammaNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.EdgeSensitivity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DiscreteFadingLevels)).BeginInit();
            this.SuspendLayout();
            // 
            // AreaFadeOn
            // 
            this.AreaFadeOn.AutoSize = true;
            this.AreaFadeOn.Location = new System.Drawing.Point(17, 199);
            this.AreaFadeOn.Name = "AreaFadeOn";
            this.AreaFadeOn.Size = new System.Drawing.Size(118, 17);
            this.AreaFadeOn.TabIndex = 30;
            this.AreaFadeOn.Text = "Fade around edges";
            this.AreaFadeOn.UseVisualStyleBackColor = true;
            this.AreaFadeOn.CheckedChanged += new System.EventHandler(this.SliderMoved);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(9, 133);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(74, 13);
            this.label12.TabIndex = 16;
            this.label12.Text = "Gamma adjust";
            // 
            // AreaFadeTrack
            // 
            this.AreaFadeTrack.LargeChange = 10;
            this.AreaFadeTrack.Location = new System.Drawing.Point(12, 228);
            this.AreaFadeTrack.Maximum = 100;
            this.AreaFadeTrack.Name = "AreaFadeTrack";
            this.AreaFadeTrack.Size = new System.Drawing.Size(199, 48);
            this.AreaFadeTrack.TabIndex = 31;
            this.AreaFadeTrack.TickFrequency = 10;
            this.AreaFadeTrack.Value = 1;
            this.AreaFadeTrack.Scroll += new System.EventHandler(this.SliderMoved);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 257);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 21;
            this.label1.Text = "Narrow";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(179, 257);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 13);
            this.label2.TabIndex = 21;
            this.label2.Text = "Wide";
            // 
            // GammaTrackbar
            // 
            this.GammaTrackbar.Location = new System.Drawing.Point(12, 151);
            this.GammaTrackbar.Maximum = 300;
            this.GammaTrackbar.Name = "GammaTrackbar";
            this.GammaTrackbar.Size = new System.Drawing.Size(164, 48);
            this.GammaTrackbar.SmallChange = 10;
            this.GammaTrackbar.TabIndex = 25;
            this.GammaTrackbar.TickFrequency = 50;
            this.GammaTrackbar.Value = 100;
            this.GammaTrackbar.Scroll += new System.EventHandler(this.SliderMoved);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 66);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(85, 13);
            this.label3.TabIndex = 16;
            this.label3.Text = "Brightness offset";
            // 
            // BrightnessTrackbar
            // 
            this.BrightnessTrackbar.LargeChange = 25;
            this.BrightnessTrackbar.Location = new System.Drawing.Point(12, 82);
            this.BrightnessTrackbar.Maximum = 100;
            this.BrightnessTrackbar.Minimum = -100;
            this.BrightnessTrackbar.Name = "BrightnessTrackbar";
            this.BrightnessTrackbar.Size = new System.Drawing.Size(164, 48);
            this.BrightnessTrackbar.TabIndex = 20;
            this.BrightnessTrackbar.TickFrequency = 50;
            this.BrightnessTrackbar.Scroll += new System.EventHandler(this.SliderMoved);
            // 
            // BrightnessNumeric
            // 
            this.BrightnessNumeric.Location = new System.Drawing.Point(182, 82);
            this.BrightnessNumeric.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.BrightnessNumeric.Name = "BrightnessNumeric";
            this.BrightnessNumeric.Size = new System.Drawing.Size(49, 20);
            this.BrightnessNumeric.TabIndex = 21;
            this.BrightnessNumeric.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
            // 
            // GammaNumeric
            // 
            this.GammaNumeric.DecimalPlaces = 2;
            this.GammaNumeric.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.GammaNumeric.Location = new System.Drawing.Point(182, 151);
            this.GammaNumeric.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.GammaNumeric.Name = "GammaNumeric";
            this.GammaNumeric.Size = new System.Drawing.Size(49, 20);
            this.GammaNumeric.TabIndex = 26;
            this.GammaNumeric.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
            // 
            // Mode_NormalColors
            // 
            this.Mode_NormalColors.AutoSize = true;
            this.Mode_NormalColors.Location = new System.Drawing.Point(17, 13);
            this.Mode_NormalColors.Name = "Mode_NormalColors";
            this.Mode_NormalColors.Size = new System.Drawing.Size(89, 17);
            this.Mode_NormalColors.TabIndex = 10;
            this.Mode_NormalColors.TabStop = true;
            this.Mode_NormalColors.Text = "Normal colors";
            this.Mode_NormalColors.UseVisualStyleBackColor = true;
            this.Mode_NormalColors.CheckedChanged += new System.EventHandler(this.InkSaveModeRbtn_CheckedChanged);
            // 
            // Mode_Custom
            // 
            this.Mode_Custom.AutoSize = true;
            this.Mode_Custom.Location = new System.Drawing.Point(17, 36);
            this.Mode_Custom.Name = "Mode_Custom";
            this.Mode_Custom.Size = new System.Drawing.Size(60, 17);
            this.Mode_Custom.TabIndex = 12;
            this.Mode_Custom.TabStop = true;
            this.Mode_Custom.Text = "Custom";
            this.Mode_Custom.UseVisualStyleBackColor = true;
            this.Mode_Custom.CheckedChanged += new System.EventHandler(this.InkSaveModeRbtn_CheckedChanged);
            // 
            // Mode_Some
            // 
            this.Mode_Some.AutoSize = true;
            this.Mode_Some.Location = new System.Drawing.Point(133, 13);
            this.Mode_Some.Name = "Mode_Some";
            this.Mode_Some.Size = new System.Drawing.Size(88, 17);
            this.Mode_Some.TabIndex = 11;
            this.Mode_Some.TabStop = true;
            this.Mode_Some.Text = "Lighten some";
            this.Mode_Some.UseVisualStyleBackColor = true;
            this.Mode_Some.CheckedChanged += new System.EventHandler(this.InkSaveModeRbtn_CheckedChanged);
            // 
            // Mode_More
            // 
            this.Mode_More.AutoSize = true;
            this.Mode_More.Location = new System.Drawing.Point(133, 36);
            this.Mode_More.Name = "Mode_More";
            this.Mode_More.Size = new System.Drawing.Size(86, 17);
            this.Mode_More.TabIndex = 13;
            this.Mode_More.TabStop = true;
            this.Mode_More.Text = "Lighten more";
            this.Mode_More.UseVisualStyleBackColor = true;
            this.Mode_More.CheckedChanged += new System.EventHandler(this.InkSaveModeRbtn_CheckedChanged);
            // 
            // EdgeSensitivity
            // 
            this.EdgeSensitivity.Location = new System.Drawing.Point(12, 302);
            this.EdgeSensitivity.Maximum = 50;
            this.EdgeSensitivity.Name = "EdgeSensitivity";
            this.EdgeSensitivity.Size = new System.Drawing.Size(199, 48);
            this.EdgeSensitivity.TabIndex = 35;
            this.EdgeSensitivity.TickFrequency = 10;
            this.EdgeSensitivity.Value = 2;
            this.EdgeSensitivity.Scroll += new System.EventHandler(this.SliderMoved);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 286);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(79, 13);
            this.label4.TabIndex = 16;
            this.label4.Text = "Edge detection";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 340);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(63, 13);
            this.label5.TabIndex = 21;
            this.label5.Text = "More edges";
            // 
            // FewereEdgesLabel
            // 
            this.FewereEdgesLabel.AutoSize = true;
            this.FewereEdgesLabel.Location = new System.Drawing.Point(143, 340);
            this.FewereEdgesLabel.Name = "FewereEdgesLabel";
            this.FewereEdgesLabel.Size = new System.Drawing.Size(68, 13);
            this.FewereEdgesLabel.TabIndex = 21;
            this.FewereEdgesLabel.Text = "Fewer edges";
            // 
            // DiscreteFadingLevels
            // 
            this.DiscreteFadingLevels.Location = new System.Drawing.Point(125, 373);
            this.DiscreteFadingLevels.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.DiscreteFadingLevels.Name = "DiscreteFadingLevels";
            this.DiscreteFadingLevels.Size = new System.Drawing.Size(49, 20);
            this.DiscreteFadingLevels.TabIndex = 21;
            this.DiscreteFadingLevels.ValueChanged += new System.EventHandler(this.DiscreteFadingLevels_ValueChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(14, 375);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(103, 13);
            this.label13.TabIndex = 37;
            this.label13.Text = "Discrete fade levels:";
            // 
            // inksaver
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(240, 401);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.Mode_Custom);
            this.Controls.Add(this.Mode_More);
            this.Controls.Add(this.Mode_Some);
            this.Controls.Add(this.Mode_NormalColors);
            this.Controls.Add(this.GammaNumeric);
            this.Controls.Add(this.DiscreteFadingLevels);
            this.Controls.Add(this.BrightnessNumeric);
            this.Controls.Add(this.FewereEdgesLabel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.BrightnessTrackbar);
            this.Controls.Add(this.GammaTrackbar);
            this.Controls.Add(this.EdgeSensitivity);
            this.Controls.Add(this.AreaFadeTrack);
            this.Controls.Add(this.AreaFadeOn);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label12);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "inksaver";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Ink Saver";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.inksaver_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.AreaFadeTrack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GammaTrackbar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BrightnessTrackbar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BrightnessNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GammaNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.EdgeSensitivity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DiscreteFadingLevels)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.CheckBox AreaFadeOn;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TrackBar AreaFadeTrack;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TrackBar GammaTrackbar;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TrackBar BrightnessTrackbar;
        private System.Windows.Forms.NumericUpDown BrightnessNumeric;
        private System.Windows.Forms.NumericUpDown GammaNumeric;
        private System.Windows.Forms.RadioButton Mode_NormalColors;
        private System.Windows.Forms.RadioButton Mode_Custom;
        private System.Windows.Forms.RadioButton Mode_Some;
        private System.Windows.Forms.RadioButton Mode_More;
        private System.Windows.Forms.TrackBar EdgeSensitivity;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label FewereEdgesLabel;
        private System.Windows.Forms.NumericUpDown DiscreteFadingLevels;
        private System.Windows.Forms.Label label13;
    }
}
