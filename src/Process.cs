/*
 * Prepares and renders images: ProcessBitmap maps each pixel through per-channel lookup tables
 * built from brightness, gamma and colour multipliers, can blacken dark and neighbouring pixels,
 * and with fade-out on lightens pixels by their distance from detected edges. PrepareDistMap
 * builds that distance map: EdgeDetectPreprocess writes each pixel's brightest neighbour to a
 * scratch bitmap, EdgeDetect marks sharp changes in it, DistanceMap turns the marks into
 * distances, and PunchThruLines zeroes distances where a neighbour is much brighter. The methods
 * share the static size, locked data and maps, and each public method resets them from its own
 * bitmap. AverageValues and AutoCrop are separate measurements over a rectangle.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Media;

namespace BigPrint
{
  class Process
  {
    /// <summary>
    /// Locked pixels of the bitmap being read; each method locks it at entry and unlocks it before
    /// returning.
    /// </summary>
    static BitmapData SrcBmp;
    static Int32 SrcWidth;         // Source image width
    static Int32 SrcHeight;        // Source image height
    static UInt16[,] EdgeMap;      // Map of white (zero) pixels where an edge is detected
    static UInt16[,] EdgeDistMap;  // Distance map giving the Manhattan distance to the nearest edge pixel.
    /// <summary>
    /// EdgeThreshold that the current EdgeMap and EdgeDistMap were built with; starts at 0.
    /// </summary>
    static Int32 LastThreshold = 0; // last calculated threshold


    /// <summary>
    /// Writes to DstBmp, for each pixel, the pixel among its eight neighbours whose weighted level
    /// (green * 3 + red byte) is highest. The pixel itself is only the starting value and is
    /// replaced only by a strictly higher neighbour. Three row buffers rotate so each source row is
    /// summed once.
    /// </summary>
    unsafe static void EdgeDetectPreprocess(BitmapData DstBmp)
    {
      Int32[] Asum = new Int32[SrcWidth + 1];
      Int32[] Bsum = new Int32[SrcWidth + 1];
      Int32[] Csum = new Int32[SrcWidth + 1];

      // Starting at y = -1 lets the first pass fill only the row below. After the rotation Asum is
      // row y-1, Bsum row y and Csum row y+1; rows outside the image stay zero, and since a
      // neighbour replaces the pick only when strictly greater, a zero row is never chosen and its
      // pointer never read.
      for (int y = -1; y < SrcHeight; y++)
      {
        Int32[] Asum1, Bsum1, Csum1;
        Asum1 = Asum;
        Bsum1 = Bsum;
        Csum1 = Csum;
        Asum = Bsum1;               // integrated over XY square over next line.
        Bsum = Csum1;               // integrated over segment of next line (Y + 2)
        Csum = Asum1;               // Y+1 line.

        byte* p = (byte*)(void*)SrcBmp.Scan0 + ((y + 1) * SrcBmp.Stride);

        for (int x = 0; x < SrcWidth; x++)
        {
          if (y < SrcHeight - 1)
          {
            int a = x * 4;
            // Level = 3 * green + red (bytes 1 and 2 of the BGR-ordered pixel), 0 to 1020; blue is
            // ignored.
            Csum[x] = p[a + 1] * 3 + p[a + 2];
          }
          else
          {
            Csum[x] = 0;
          }
        }
        Csum[SrcWidth] = 0;         // Prevent some conditional tests

        if (y >= 0)
        {
          byte* src = (byte*)(void*)SrcBmp.Scan0 + (y * SrcBmp.Stride);
          byte* dst = (byte*)(void*)DstBmp.Scan0 + (y * DstBmp.Stride);

          for (int x = 0; x < SrcWidth; x++)
          {
            Int32 a = x * 4;
            byte* srcN = src;
            Int32 n = Bsum[x];
            if (x > 0)
            {
              if (Asum[x - 1] > n)        // Look at surrounding pixels to locate the most
              {                           // brightest.       Also find at corrosponding pixel
                n = Asum[x - 1];          // in original unmodified image and substitute
                srcN = src - 4 - SrcBmp.Stride;  // the new pixel in the current pixel to "punch"
              }                           // holes where we have found the brightest pixel
              if (Bsum[x - 1] > n)        // at a one pixel distance
              {
                n = Bsum[x - 1];
                srcN = src - 4;
              }
              if (Csum[x - 1] > n)
              {
                n = Csum[x - 1];
                srcN = src - 4 + SrcBmp.Stride;
              }
            }
            if (Asum[x] > n)
            {
              n = Asum[x];
              srcN = src - SrcBmp.Stride;
            }
            if (Csum[x] > n)
            {
              n = Csum[x];
              srcN = src + SrcBmp.Stride;
            }
            if (Asum[x + 1] > n)
            {
              n = Asum[x + 1];
              srcN = src + 4 - SrcBmp.Stride;
            }
            if (Bsum[x + 1] > n)
            {
              n = Bsum[x + 1];
              srcN = src + 4;
            }
            if (Csum[x + 1] > n)
            {
              n = Csum[x + 1];
              srcN = src + 4 + SrcBmp.Stride;
            }

            // srcN was moved by 4 bytes and by Stride toward the winning neighbour, so indexing it
            // with a copies that pixel; e.g. level 90 here and 300 below copies the pixel below.
            dst[a] = srcN[a];
            dst[a + 1] = srcN[a + 1];
            dst[a + 2] = srcN[a + 2];
          }
        }

      }

    }


    /// <summary>
    /// Marks EdgeMap[i, j] = 1 where the brightest-neighbour image changes, to the right or
    /// downward, by more than four times EdgeThreshold, measured as abs(dB) + 2 * abs(dG) +
    /// abs(dR). With threshold 20 (limit 80), blue 100 beside 150 and green 100 beside 120 give 50
    /// + 40 = 90, an edge. The last row and column are never tested and stay 0.
    /// </summary>
    unsafe static void EdgeDetect(BitmapData DetectBmpData)
    {
      byte* DetectBmp;
      Int32 i, j;
      Int32 ChangePix1, ChangePix2;

      EdgeMap = new UInt16[SrcHeight, SrcWidth];
      Int32 Threshold = inksaver.InkSaverCurrent.EdgeThreshold * 4;

      for (i = 0; i < SrcHeight - 1; i++)
      {
        DetectBmp = (byte*)(void*)DetectBmpData.Scan0 + (i * DetectBmpData.Stride);
        byte* DetectBmpNextLine = (byte*)(void*)DetectBmpData.Scan0 + ((i + 1) * DetectBmpData.Stride);
        for (j = 0; j < SrcWidth - 1; j++)
        {
          ChangePix1 = Math.Abs(
            DetectBmp[(j * 4)    ] - DetectBmp[(j * 4) + 4    ]) +
            Math.Abs(DetectBmp[(j * 4) + 1] - DetectBmp[(j * 4) + 1 + 4]) * 2 +
            Math.Abs(DetectBmp[(j * 4) + 2] - DetectBmp[(j * 4) + 2 + 4]);
          ChangePix2 = Math.Abs(
            DetectBmp[(j * 4)    ] - DetectBmpNextLine[(j * 4)    ]) +
            Math.Abs(DetectBmp[(j * 4) + 1] - DetectBmpNextLine[(j * 4) + 1]) * 2 +
            Math.Abs(DetectBmp[(j * 4) + 2] - DetectBmpNextLine[(j * 4) + 2]);
          if (ChangePix1 > Threshold || ChangePix2 > Threshold)
          {
            EdgeMap[i, j] = 1;
          }
          else
          {
            EdgeMap[i, j] = 0;
          }
        }
      }
      LastThreshold = inksaver.InkSaverCurrent.EdgeThreshold;
    }


    /// <summary>
    /// Forces distance 0 where the brightest neighbour's level (red + 3 * green) exceeds the
    /// original pixel's by more than four times EdgeThreshold, so ProcessBitmap leaves those pixels
    /// unfaded. BrightBits reads the first argument, the original image. It must run after
    /// CalcDistMap, which creates EdgeDistMap afresh.
    /// </summary>
    unsafe static void PunchThruLines(BitmapData SrcImageBits, BitmapData BrightestNeighbours)
    {
      Int32 NeighbourPix, OriginalPix;
      Int32 Threshold = inksaver.InkSaverCurrent.EdgeThreshold * 4;

      for (Int32 y = 0; y < SrcHeight; y++)
      {
        byte* BrightBits = (byte*)(void*)SrcImageBits.Scan0 + (y * SrcImageBits.Stride);
        byte* NeighbourBits = (byte*)(void*)BrightestNeighbours.Scan0 + (y * BrightestNeighbours.Stride);

        for (Int32 x = 0; x < SrcWidth; x++)
        {
          Int32 p = x * 4;

          // Calculate Y values of the original and the modified pixel
          OriginalPix = BrightBits[p + 2] + (BrightBits[p + 1] * 3);
          NeighbourPix = NeighbourBits[p + 2] + (NeighbourBits[p + 1] * 3);
          if (NeighbourPix - OriginalPix > Threshold)
          {
            // Punch this hole
            EdgeDistMap[y, x] = 0;
          }
        }

      }

    }


    // "draw" the distance map
    public static void PrepareDistMap(Bitmap SourceBitmap)
    {
      SrcWidth = SourceBitmap.Width;
      SrcHeight = SourceBitmap.Height;
      Rectangle work = new Rectangle(0, 0, SrcWidth, SrcHeight);

      // Format32bppRgb gives four bytes per pixel, which the x * 4 indexing in every step relies
      // on; both bitmaps stay locked through all four steps.
      SrcBmp = SourceBitmap.LockBits(work, ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);
      Bitmap DetectBmp = new Bitmap(SrcWidth, SrcHeight, PixelFormat.Format32bppRgb);
      BitmapData DetectBmpData = DetectBmp.LockBits(work, ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);

      // Generate the image containing the "brightest" neighbour pixels
      EdgeDetectPreprocess(DetectBmpData);

      // Generate the edge map
      EdgeDetect(DetectBmpData);

      // Generate the "distance map"
      DistanceMap MapMaker = new DistanceMap();
      // Needs EdgeMap from EdgeDetect, and must precede PunchThruLines, which edits the map
      // returned here.
      EdgeDistMap = MapMaker.CalcDistMap(EdgeMap, SrcWidth, SrcHeight);

      // Punch thru lines in the non-white areas of the image
      PunchThruLines(SrcBmp, DetectBmpData);

      SourceBitmap.UnlockBits(SrcBmp);
      DetectBmp.UnlockBits(DetectBmpData);
      DetectBmp.Dispose();
    }


    /// <summary>
    /// Clamping to 0..0.999 before scaling by 256 keeps the result within 0..255; e.g. 0.5 gives
    /// 128 and 1.2 gives 255.
    /// </summary>
    static byte v_to_byte(Double v)
    {
      if (v < 0) v = 0;
      if (v > 0.999) v = 0.999;
      return (byte)(v * 256);
    }



    // Higher level process for On-Screen
    unsafe public static void ProcessBitmap(out Bitmap OutBitmap, Bitmap SourceBitmap, Rectangle CropRect)
    {
      SrcWidth = SourceBitmap.Width;
      SrcHeight = SourceBitmap.Height;

      // The map is rebuilt only when fade-out is on and EdgeThreshold differs from the one it was
      // built with; otherwise EdgeDistMap is reused as it stands.
      if (inksaver.InkSaverCurrent.FadeOutEnabled &&
        LastThreshold != inksaver.InkSaverCurrent.EdgeThreshold)
      {
        PrepareDistMap(SourceBitmap);
      }

      SrcBmp = SourceBitmap.LockBits(new Rectangle(0, 0, SrcWidth, SrcHeight), ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);
      // The output has the size of CropRect, whose Left and Top offset every source read, so the
      // rectangle is expected to lie inside the source.
      OutBitmap = new Bitmap(CropRect.Width, CropRect.Height, PixelFormat.Format32bppRgb);
      BitmapData OutBmp = OutBitmap.LockBits(new Rectangle(0, 0, CropRect.Width, CropRect.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);

      // Value to byte conversions
      int i;
      Byte[] ByteConvR = new Byte[256], ByteConvG = new Byte[256], ByteConvB = new Byte[256];
      // Byte i becomes i/256 plus BrightOffset percent, raised to 1/Gamma, times the channel
      // multiplier; e.g. i = 128, offset 10, Gamma 2, multiplier 1 gives 0.6, square root 0.775,
      // byte 198.
      for (i = 0; i < 256; i++)
      {
        Double IntensityOriginal = i / 256.0;
        Double Intensity;

        // Add brightness
        Intensity = IntensityOriginal + inksaver.InkSaverCurrent.BrightOffset / 100.0;
        // The floor keeps the power away from zero or negative input after a negative brightness
        // offset.
        if (Intensity < 0.00001) Intensity = 0.00001;

        // Raise to gamma
        Intensity = Math.Pow(Intensity, 1.0 / inksaver.InkSaverCurrent.Gamma);

        // Multiply by RGB and convert to byte
        ByteConvR[i] = v_to_byte(Intensity * ColorBalance.AdjustCurrent.RedMult);
        ByteConvG[i] = v_to_byte(Intensity * ColorBalance.AdjustCurrent.GreenMult);
        ByteConvB[i] = v_to_byte(Intensity * ColorBalance.AdjustCurrent.BlueMult);
      }

      // Bring in the lookup table for distance to intensity
      double[] Mult = new double[1];

      if (inksaver.InkSaverCurrent.FadeOutEnabled)
      {
        Mult = new double[1000];
        Single w = inksaver.InkSaverCurrent.FadeoutPix;
        double BlankLimit = 0.8;

        for (i = 0; i < 1000; i++)
        {
          if (inksaver.InkSaverCurrent.FadeOutEnabled)
          {
            // Mult[d] = (1 - exp(-(0.83 d / w)^2)) * 0.8: zero at an edge, nearing 0.8 far away,
            // so at most 80% of a pixel turns white. e.g. w = 10, d = 12 gives m = 0.371 and Mult
            // 0.50; with four levels m rounds to 0.25 and Mult is 0.60.
            double m = Math.Exp(-Math.Pow(i * 0.83 / w, 2));
            int DFL = inksaver.InkSaverCurrent.DiscreteFadingLevels;
            if (DFL >= 2)
            {
              m = (int)((m * DFL) + 0.5) / (double)DFL;
            }
            Mult[i] = (1 - m) * BlankLimit;
          }
          else
          {
            Mult[i] = 0;
          }
        }
      }

      // Thicken text - make it darker around dark pixels,
      // and fill in small white holes.
      Int32[] EdgeNext = new Int32[CropRect.Width + 1];
      // Dark flags for the previous row (Edge) and this row (EdgeNext), shifted one slot so slot x
      // + 1 is column x and slot 0 stays 0 at the left border.
      Int32[] Edge = new Int32[CropRect.Width + 1];
      Int32 p1, p2, p3, Y;

      for (int y = 0; y < CropRect.Height; y++)
      {
        byte* SrcPixels = (byte*)(void*)SrcBmp.Scan0 + ((y + CropRect.Top) * SrcBmp.Stride);
        byte* DstPixels = (byte*)(void*)OutBmp.Scan0 + (y * OutBmp.Stride);

        for (int x = 0; x < CropRect.Width; x++)
        {
          Int32 pixoutpos = x * 4;
          Int32 pixinpos = (x + CropRect.Left) * 4;
          p1 = SrcPixels[pixinpos];
          p2 = SrcPixels[(pixinpos + 1)];
          p3 = SrcPixels[(pixinpos + 2)];

          // Y = 3 * green + red, 0 to 1020; the thresholds are multiplied by four to reach that
          // scale.
          Y = p2 * 2 + p3 + p2;

          if (Program.TestFeatures)
          {
            if (Y < ColorBalance.AdjustCurrent.FattenThreshold * 4)
            {
              EdgeNext[x + 1] = 1;
            }
            else
            {
              EdgeNext[x + 1] = 0;
            }

            // Blackens the pixel when the one to its left, above or above-left is darker than
            // FattenThreshold * 4, spreading dark strokes right and down by one pixel; flags use
            // the unmodified Y.
            if (Edge[x] + Edge[x + 1] + EdgeNext[x] >= 1)
            {
              p1 = p2 = p3 = 0;        //Make this pixel black
            }

            // thresholding
            if (Y < ColorBalance.AdjustCurrent.BlakingThreshold * 4)
            {
              p1 = p2 = p3 = 0;
            }
          }

          if (inksaver.InkSaverCurrent.FadeOutEnabled)
          {
            Int32 dist = EdgeDistMap[y + CropRect.Top, x + CropRect.Left];
            // Map values reach 10000, so anything from 1000 on uses the last table entry.
            if (dist >= 1000) dist = 999;

            // whiteout by edge map?
            double FadeOut = Mult[dist];
            // Blends toward white: value * (1 - F) + 255 * F; e.g. F = 0.5 turns 40 into 147.
            double FadeBase = (1 - FadeOut);
            double FillIn = FadeOut * 255;
            DstPixels[pixoutpos + 0] = (byte)(ByteConvB[p1] * FadeBase + FillIn);
            DstPixels[pixoutpos + 1] = (byte)(ByteConvG[p2] * FadeBase + FillIn);
            DstPixels[pixoutpos + 2] = (byte)(ByteConvR[p3] * FadeBase + FillIn);
          }
          else
          {
            DstPixels[pixoutpos + 0] = ByteConvB[p1];
            DstPixels[pixoutpos + 1] = ByteConvG[p2];
            DstPixels[pixoutpos + 2] = ByteConvR[p3];
          }
        }

        // Swap lines
        Int32[] Temp = Edge; Edge = EdgeNext; EdgeNext = Temp;
      }
      SourceBitmap.UnlockBits(SrcBmp);
      OutBitmap.UnlockBits(OutBmp);
    }


    /// <summary>
    /// Returns the root-mean-square of each channel over AreaMeasure, not the plain mean, so bright
    /// pixels weigh more; e.g. red values 0 and 200 give sqrt(40000 / 2) = 141.
    /// </summary>
    unsafe public static Color AverageValues(Bitmap SourceBitmap, Rectangle AreaMeasure)
    {
      SrcWidth = SourceBitmap.Width;
      SrcHeight = SourceBitmap.Height;

      SrcBmp = SourceBitmap.LockBits(new Rectangle(0, 0, SrcWidth, SrcHeight), ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);
      double SumR = 0, SumG = 0, SumB = 0;

      for (int y = 0; y < AreaMeasure.Height; y++)
      {
        byte* SrcPixels = (byte*)(void*)SrcBmp.Scan0 + ((y + AreaMeasure.Top) * SrcBmp.Stride);

        for (int x = 0; x < AreaMeasure.Width; x++)
        {
          Int32 xx = (x + AreaMeasure.Left) * 4;

          Int32 p1 = SrcPixels[xx];
          Int32 p2 = SrcPixels[xx + 1];
          Int32 p3 = SrcPixels[xx + 2];

          SumR += p3 * p3;
          SumG += p2 * p2;
          SumB += p1 * p1;
        }
      }

      SourceBitmap.UnlockBits(SrcBmp);
      double Area = AreaMeasure.Height * AreaMeasure.Width;
      SumR /= Area;
      SumG /= Area;
      SumB /= Area;

      return Color.FromArgb((int)Math.Sqrt(SumR), (int)Math.Sqrt(SumG), (int)Math.Sqrt(SumB));
    }



    /// <summary>
    /// Shrinks CropRect by trimming, from each side, rows or columns identical to their inner
    /// neighbour. Each scan stores the found bound in its own loop limit, which ends the loop at
    /// the first difference.
    /// </summary>
    unsafe public static Rectangle AutoCrop(Bitmap SourceBitmap, Rectangle CropRect)
    {
      Rectangle CropRectModified = CropRect;
      SrcWidth = SourceBitmap.Width;
      SrcHeight = SourceBitmap.Height;

      SrcBmp = SourceBitmap.LockBits(new Rectangle(0, 0, SrcWidth, SrcHeight), ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);

      int limit = CropRectModified.Bottom - 2;

      // TOP
      for (int y = CropRectModified.Y; y < limit; y++)
      {
        UInt32* row1 = (UInt32*)((byte*)SrcBmp.Scan0 + (y + 0) * SrcBmp.Stride);
        UInt32* row2 = (UInt32*)((byte*)SrcBmp.Scan0 + (y + 1) * SrcBmp.Stride);

        for (int x = CropRectModified.X; x < CropRectModified.Right; x++)
        {
          if (row1[x + 0] != row2[x + 0])
          {
            // e.g. rows 0 to 4 equal and row 5 different: the difference at y = 4 sets the top to
            // 5. A difference already at row 0 keeps row 0.
            limit = (y <= 0) ? 0 : (y + 1);
          }
        }
      }
      CropRectModified.Y = limit;
      CropRectModified.Height = CropRect.Bottom - limit;

      // BOTTOM
      int limitTop = CropRectModified.Top + 1;
      for (int y = CropRect.Bottom - 1; y > limitTop; y--)
      {
        UInt32* row1 = (UInt32*)((byte*)SrcBmp.Scan0 + (y + 0) * SrcBmp.Stride);
        UInt32* row2 = (UInt32*)((byte*)SrcBmp.Scan0 + (y - 1) * SrcBmp.Stride);

        for (int x = CropRectModified.X; x < CropRectModified.Right; x++)
        {
          if (row1[x + 0] != row2[x + 0])
          {
            // The first row, scanning up, that differs from the row above becomes the exclusive
            // bottom.
            limitTop = y;
          }
        }
      }

      CropRectModified.Height = limitTop - CropRectModified.Top;

      // LEFT
      int limitRight = CropRectModified.Right;
      for (int x = CropRect.Left; x < limitRight; x++)
      {
        // col1 points at column x of row 0; col1[y * Stride / 4] is pixel (x, y) and the + 1 entry
        // is (x + 1, y), so the column is compared with its right neighbour.
        UInt32* col1 = (UInt32*)((byte*)SrcBmp.Scan0 + (x + 0) * 4);

        for (int y = CropRectModified.Top; y < CropRectModified.Bottom; y++)
        {
          if (col1[(y * SrcBmp.Stride / 4) + 0] != col1[(y * SrcBmp.Stride / 4) + 1])
          {
            limitRight = (x <= 0) ? 0 : (x + 1);
          }
        }
      }
      CropRectModified.X = limitRight;
      CropRectModified.Width = CropRect.Right - limitRight;

      // RIGHT
      int limitLeft = CropRectModified.Left + 1;
      for (int x = CropRect.Right - 1; x > limitLeft; x--)
      {
        UInt32* col1 = (UInt32*)((byte*)SrcBmp.Scan0 + x * 4);
        for (int y = CropRectModified.Top; y < CropRectModified.Bottom; y++)
        {
          // As in the bottom scan but on columns: the - 1 entry is the pixel to the left, and the
          // first differing column becomes the exclusive right edge.
          if (col1[(y * SrcBmp.Stride / 4) + 0] != col1[(y * SrcBmp.Stride / 4) - 1])
          {
            limitLeft = x;
          }
        }
      }

      CropRectModified.Width = limitLeft - CropRectModified.X;

      SourceBitmap.UnlockBits(SrcBmp);

      return CropRectModified;
    }

  }

}
