/*
 * Plain setting records and enums: colour balance, ink-saver tuning, grid layout, and the quantity
 * the number dialog asks for.
 */
namespace BigPrint
{
    public struct ColorAdjustParameters_t
    {
        public float RedMult;
        public float GreenMult;
        public float BlueMult;
        public int FattenThreshold;
        public int BlakingThreshold;
    }

    public enum InkSaveMode
    {
      Normal,
      Some,
      More,
      Custom
    }

    public struct InkSaverParameters_t
    {
        public InkSaveMode Mode;
        /// <summary>
        /// ProcessBitmap adds BrightOffset/100 to each intensity, then raises it to 1/Gamma.
        /// </summary>
        public float Gamma;
        public float BrightOffset;
        public bool FadeOutEnabled;
        public float FadeoutPix;
        public int EdgeThreshold;
        /// <summary>
        /// Two or more rounds the fade curve to that many steps.
        /// </summary>
        public int DiscreteFadingLevels;
    }

    public enum NumEnter
    {
      Caldist,
      DPI,
      MonitorSize,
      PixelPitch,
    }

    public struct GridSize_t
    {
      public double SpacingCm;
      public bool ShowGrid;
      public bool ShowDiagonals;
      public bool AlignToPage;
      public bool ExtendPastImage;
      public bool GridBehindImage;
    }

}
