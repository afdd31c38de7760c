/*
 * Runs the single ink saver window, which edits the static InkSaverCurrent parameters that
 * MainForm uses when it reprocesses the bitmap. Preset radio buttons go through NewInkSaveMode,
 * which loads fixed values, updates the menu checks, re-syncs this window and redraws. Slider and
 * numeric edits write straight into InkSaverCurrent, sync the other kind of control, switch to
 * Custom mode if needed and save the result in InkSaverCustom. Whenever code sets control values
 * it raises UpdatingForm, so the change handlers return at once.
 */
namespace BigPrint
{
    using System;
    using System.Windows.Forms;
    using System.Drawing.Drawing2D;

    public partial class inksaver : System.Windows.Forms.Form
    {
        /// <summary>
        /// UpdateForm must follow InitializeComponent, because it replaces the designer's initial
        /// control values with the current static parameters.
        /// </summary>
        public inksaver()
        {
            InitializeComponent();
            UpdateForm();
        }

        private void UpdateNumerics()
        {
            UpdatingForm = true;
            BrightnessNumeric.Value = (System.Decimal)InkSaverCurrent.BrightOffset;
            GammaNumeric.Value = (System.Decimal)InkSaverCurrent.Gamma;
            // Values below 1 are replaced with 5 so that Math.Log in UpdateSliders stays
            // non-negative; ln 5 × 20 gives track position 32.
            if(InkSaverCurrent.FadeoutPix < 1.0){
                InkSaverCurrent.FadeoutPix = 1f * 5;
            }
            UpdatingForm = false;
        }

        private void UpdateSliders()
        {
            UpdatingForm = true;
            // Each value must lie within the trackbar's designer range (brightness -100..100,
            // gamma 0..300, fade 0..100, edges 0..50), because TrackBar.Value rejects anything
            // outside it.
            BrightnessTrackbar.Value = (int)InkSaverCurrent.BrightOffset;
            GammaTrackbar.Value = (int)(InkSaverCurrent.Gamma * 100);
            // The fade track is logarithmic, the inverse of Math.Exp(value × 0.05) in SliderMoved:
            // 10 pixels gives (int)(2.303 × 20) = 46.
            AreaFadeTrack.Value = (int)(Math.Log(InkSaverCurrent.FadeoutPix) * 20);
            AreaFadeOn.Checked = InkSaverCurrent.FadeOutEnabled;
            EdgeSensitivity.Value = InkSaverCurrent.EdgeThreshold;
            SizeWindow();
            UpdatingForm = false;
        }

        private void SizeWindow()
        {
            int Y;
            if (AreaFadeOn.Checked == false){
                Y = AreaFadeOn.Bottom;
            }else if(Program.TestFeatures){
                Y = DiscreteFadingLevels.Bottom;
            }else{
                Y = FewereEdgesLabel.Bottom;
            }
            // Height minus ClientSize.Height is the frame, so the client area ends 10 pixels below
            // Y; with fade off, Y is 216 and the controls below the checkbox are cut off.
            Height = Y + 10 + Height - ClientSize.Height;
        }

        /* Called when anything on the form changes.  Updates the other
           sliders as well */
        private void UpdateForm()
        {
            UpdatingForm = true;
            SelectedUnitType = Program.UserUnitsCurrent;
            UUSize = Program.UnitSize(SelectedUnitType);

            /* Use the button set for mode */
            Mode_NormalColors.Checked = (InkSaverCurrent.Mode == InkSaveMode.Normal);
            Mode_Some.Checked = (InkSaverCurrent.Mode == InkSaveMode.Some);
            Mode_More.Checked = (InkSaverCurrent.Mode == InkSaveMode.More);
            Mode_Custom.Checked = (InkSaverCurrent.Mode == InkSaveMode.Custom);
            DiscreteFadingLevels.Value = InkSaverCurrent.DiscreteFadingLevels;
            UpdateNumerics();
            UpdateSliders();

            UpdatingForm = false;
        }

        /* Update image in response to slider.  Sliders are used for
           only sliders are used for custom mode, because we must not
           get into a loop. */
        private void SliderMoved(object sender, EventArgs e)
        {
            // AreaFadeOn's CheckedChanged also lands here, and it fires when UpdateSliders sets
            // Checked, so this guard stops the handler from re-running during form updates.
            if(UpdatingForm) return; // Avoid re-entrancy

            InkSaverCurrent.BrightOffset = BrightnessTrackbar.Value;
            InkSaverCurrent.Gamma = (float) (GammaTrackbar.Value / 100.0);
            // Track values 0..100 map to about 1..148 pixels; at track 46, exp(2.3) = 9.97, which
            // is at least 5 and so rounds to 10, while results under 5 keep their fraction.
            InkSaverCurrent.FadeoutPix = (float) Math.Exp(AreaFadeTrack.Value * 0.05);
            if(InkSaverCurrent.FadeoutPix >= 5){
                InkSaverCurrent.FadeoutPix = (int)(InkSaverCurrent.FadeoutPix + 0.5);
            }
            InkSaverCurrent.FadeOutEnabled = AreaFadeOn.Checked;
            InkSaverCurrent.EdgeThreshold = EdgeSensitivity.Value;

            UpdateNumerics();

            // A preset becomes Custom through NewInkSaveMode, which also redraws; if the mode is
            // already Custom, only the bitmap is redrawn.
            if(InkSaverCurrent.Mode != InkSaveMode.Custom){
                NewInkSaveMode(InkSaveMode.Custom);
            }else{
                MainForm.ReprocessBitmap();
            }
            // Saved so that choosing Custom later restores these values through NewInkSaveMode.
            InkSaverCustom = InkSaverCurrent;
            SizeWindow();
        }
        
        /* Update image in response to numeric control */
        private void numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if(UpdatingForm) return; // Avoid re-entrancy

            InkSaverCurrent.BrightOffset = (float)BrightnessNumeric.Value;
            InkSaverCurrent.Gamma = (float)GammaNumeric.Value;
            if(InkSaverCurrent.FadeoutPix >= 5){
                UpdatingForm = true;
                InkSaverCurrent.FadeoutPix = (int)(InkSaverCurrent.FadeoutPix + 0.5);
                UpdatingForm = false;
            }
            UpdateSliders();

            if(InkSaverCurrent.Mode != InkSaveMode.Custom){
                NewInkSaveMode(InkSaveMode.Custom);
            }else{
                MainForm.ReprocessBitmap();
            }
            InkSaverCustom = InkSaverCurrent;
        }

        /* Update image when ink saver mode is changed by a radio button */
        private void InkSaveModeRbtn_CheckedChanged(object sender, EventArgs e)
        {
            if (UpdatingForm) return;

            // Both the button being cleared and the button being set raise this event, so the
            // direction of the change is ignored; the comparison below skips the call when the
            // sender's mode is already current.
            RadioButton r = (RadioButton) sender;
            InkSaveMode NewMode = InkSaverCurrent.Mode;
            InkSaverCurrent.DiscreteFadingLevels = (int) DiscreteFadingLevels.Value;
            
            if (r == Mode_Some) NewMode = InkSaveMode.Some;
            if (r == Mode_More) NewMode = InkSaveMode.More;
            if (r == Mode_Custom) NewMode = InkSaveMode.Custom;
            if (r == Mode_NormalColors) NewMode = InkSaveMode.Normal;
            if (NewMode != InkSaverCurrent.Mode) {
                NewInkSaveMode(NewMode);
            }
        }

        /* Displays the inksaver control window */
        public static void ShowWindow() {
            // Only one window exists at a time; FormClosed clears this field so the next call
            // builds a fresh window, while the static parameters outlive it.
            if (Window == null) {
                Window =  new inksaver();
                Window.Show();
                return;
            }
            Window.Focus();
        }


        /* Called to update the state of the presets when the user manually
            changes sliders in other windows */
        public static void UpdatePresets()
        {
            if (Window != null) Window.UpdateForm();
        }

        private void inksaver_FormClosed(object sender, FormClosedEventArgs e)
        {
            Window = null;
        }

        /* This is called when the user presets the radio buttons, but also
           when the user changes to the custom mode by dragging sliders,
           in which case that button is not a choice in this window.  */
        public static void NewInkSaveMode(InkSaveMode NewMode)
        {
            // Presets differ only in fade on/off, fade width and gamma; More sets gamma 1.2, so
            // its slider sits at 120 and its fade track at 46.
            switch (NewMode) {
                case InkSaveMode.Normal:
                    InkSaverCurrent.BrightOffset = 0;
                    InkSaverCurrent.FadeOutEnabled = false;
                    InkSaverCurrent.FadeoutPix = 10f;
                    InkSaverCurrent.EdgeThreshold = 30;
                    InkSaverCurrent.Gamma = 1f;
                    break;
                case InkSaveMode.Some:
                    InkSaverCurrent.BrightOffset = 0;
                    InkSaverCurrent.FadeOutEnabled = true;
                    InkSaverCurrent.FadeoutPix = 20f;
                    InkSaverCurrent.EdgeThreshold = 30;
                    InkSaverCurrent.Gamma = 1f;
                    break;
                case InkSaveMode.More:
                    InkSaverCurrent.BrightOffset = 0;
                    InkSaverCurrent.FadeOutEnabled = true;
                    InkSaverCurrent.FadeoutPix = 10f;
                    InkSaverCurrent.EdgeThreshold = 30;
                    InkSaverCurrent.Gamma = 1.2f;
                    break;
                case InkSaveMode.Custom:
                    // Loads the saved custom parameters, then forces their Mode field to Custom.
                    InkSaverCurrent = InkSaverCustom;
                    InkSaverCurrent.Mode = InkSaveMode.Custom;
                    break;
            }
            // Presets reset the discrete fade levels to 0; only Custom keeps the saved count.
            if (NewMode != InkSaveMode.Custom) {
                InkSaverCurrent.DiscreteFadingLevels = 0;
                if (Window != null) Window.UpdateSliders();
            }
            InkSaverCurrent.Mode = NewMode;

            if (MainForm.MainFormS != null)
                MainForm.MainFormS.UpdateInkSaverMenuChecks(InkSaverCurrent.Mode);

            // UpdatePresets re-syncs the radio buttons, numerics and sliders with UpdatingForm
            // set, so none of their change events call back into this method.
            UpdatePresets();
            MainForm.ReprocessBitmap();
        }

        private void ResetColors_Click(object sender, EventArgs e)
        {
            UpdateSliders();
            MainForm.ReprocessBitmap();
        }

        private void DiscreteFadingLevels_ValueChanged(object sender, EventArgs e)
        {
            // Writes the level straight into the current parameters and redraws without changing
            // the mode.
            InkSaverCurrent.DiscreteFadingLevels = (int)DiscreteFadingLevels.Value;
            MainForm.ReprocessBitmap();
        }

    }
}
