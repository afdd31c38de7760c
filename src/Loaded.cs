/*
 * Holds the loaded image, its processed copy, cropping, selection and scale calibration as static
 * state shared across the program. LoadImageDo reads an image from a file, an http URL or the
 * clipboard into memory, and checks for two kinds of trailer at the end of the data. A "Bigr"
 * trailer points at XML-serialized Settings, which restore grid, units, colour, ink saver, print
 * and image state. A "Bigp" trailer carries a checksummed pixel size for .png files.
 * SaveAsBigPrintFormat writes the image bytes, the XML and a "Bigr" trailer, while SaveAsDo and
 * WriteAsBitmapFile render the current display into a plain image file.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Drawing.Imaging;

namespace BigPrint
{
    public class Loaded
    {
        public enum CalState
        {
            Uncald,
            Calibrated_dist,
            Calibrated_dpi
        }

        /// <summary>
        /// Marker placed in both calibration points' coordinates when an image is loaded, so
        /// callers can tell the points have not been set.
        /// </summary>
        public const float Invalid_cal = -10000;
        /// <summary>

        /// The Original Bitmapp loaded into the program
        /// </summary>
        public static Bitmap Bitmap;

        /// <summary>
        /// processed version, inverted, colors removed etc.
        /// </summary>
        public static Bitmap Processed;

        /// <summary>
        /// True for initialization, nyo image loaded
        /// </summary>
        public static bool NoImageLoaded;

        /// <summary>
        /// Cropping around active area, if no cropping then X=0,Y=0, W=W, H=H
        /// </summary>
        public static Rectangle CurrentCropping;
        /// <summary>
        /// Set to a single entry, the cropping in effect just before a restore, by
        /// RestoreImageState.
        /// </summary>
        public static Rectangle[] PreviousCroppings;

        /// <summary>
        /// The two calibration points, reset to Invalid_cal on each load and saved as Point0 and
        /// Point1.
        /// </summary>
        public static PointF[] CalPoint = new PointF[2];

        public struct SelPoints_t
        {
            public int x1, y1;
            public int x2, y2;
            public bool Active;
        }

        public static SelPoints_t SelectPoints;
        public static CalState Calstate;
        public static bool CalDistValid = false;
        public static double CalDistPx;
        public static double CalDistCm;
        /// <summary>
        /// Image scale in centimetres per pixel. It comes from the file's dpi as 2.54 / dpi (300
        /// dpi gives about 0.00847), or from a "Bigp" tag, or from restored state.
        /// </summary>
        public static double CalCmPerPix;
        public static String CurrentFileName;
        public static bool MeasureMode = false;

        /// <summary>
        /// In-memory copy of the loaded file's bytes; null for clipboard images, which makes
        /// SaveAsBigPrintFormat encode a fresh PNG instead.
        /// </summary>
        private static MemoryStream imgMemStream;
        /// <summary>
        /// Byte count of the original image inside imgMemStream, without any trailer, so re-saving
        /// writes only the image before adding a new trailer.
        /// </summary>
        private static long imgStreamLength;


        /// <summary>
        /// Valid is set true only by SaveImageState; a default instance has it false, which
        /// LoadImageDo takes as "nothing to restore".
        /// </summary>
        public struct ImageSaveState_t
        {
            public Rectangle CurrentCropping;
            public SelPoints_t SelectPoints;
            public PointF Point0;
            public PointF Point1;
            public double CalDistCm;
            public bool MeasureMode;
            public double CalCmPerPix;
            public bool CalDistValid;
            public bool Valid;
        }

        /// <summary>
        /// Filled from a "Bigr" file's Settings.Image during loading and applied after the bitmap
        /// is set up; its Valid is cleared for each load that doesn't provide one.
        /// </summary>
        public static ImageSaveState_t StateToRestore = new ImageSaveState_t();

        /// <summary>
        /// The full set of parameters serialized as XML into a .bpf file and read back by
        /// LoadImageDo.
        /// </summary>
        public struct Settings
        {
            public String BigPrintVersion;
            public GridSize_t Grid;
            public InkSaverParameters_t InkSaver;
            public PrintSetup.PrintSettings PrintSettings;
            public ColorAdjustParameters_t ColorAdjust;
            public UnitType Units;
            public ImageSaveState_t Image;
        }

        /// <summary>
        /// Captures the per-image state into a struct marked Valid, for storing as Settings.Image.
        /// </summary>
        public static ImageSaveState_t SaveImageState()
        {
            ImageSaveState_t current = new ImageSaveState_t();

            current.CurrentCropping = CurrentCropping;
            current.SelectPoints = SelectPoints;
            current.Point0 = CalPoint[0];
            current.Point1 = CalPoint[1];
            current.CalDistCm = CalDistCm;
            current.MeasureMode = MeasureMode;
            current.CalCmPerPix = CalCmPerPix;
            current.CalDistValid = CalDistValid;
            current.Valid = true;
            return (current);
        }

        public static void RestoreImageState(ImageSaveState_t State)
        {
            Rectangle OldCropping = CurrentCropping;
            // The previous cropping list is replaced by a single entry holding the cropping in
            // effect before the restore.
            PreviousCroppings = new Rectangle[1];
            PreviousCroppings[0] = OldCropping;
            CurrentCropping = State.CurrentCropping;
            CalCmPerPix = State.CalCmPerPix ;
            SelectPoints = State.SelectPoints;
            CalPoint[0] = State.Point0;
            CalPoint[1] = State.Point1;
            CalDistCm = State.CalDistCm ;
            CalDistValid = State.CalDistValid ;
            MeasureMode = State.MeasureMode ;
        }

        // load general image or clipboard image
        // processbitmap first time to get on screen

        public static bool LoadImageDo(String FileName, System.Windows.Forms.IDataObject clipboard)
        {
            // The filename is recorded before loading, so the save dialogs can offer it as a
            // starting name and folder even if loading fails.
            CurrentFileName = FileName;
            // Starts each load with eval stamping matching the license; a tagged or
            // parameter-bearing file may turn it off below.
            PrintSetup.EvalStamping = !Verify.Licensee.IsFullVersion;
            CalPoint[0].X = CalPoint[0].Y = Invalid_cal;
            CalPoint[1].X = CalPoint[1].Y = Invalid_cal;
            // With neither a filename nor clipboard data, skips to the end and installs a 1x1
            // placeholder, returning false.
            if (FileName != null || clipboard != null)
            {
                if (clipboard != null)
                {
                    // A clipboard image has no file bytes, so there is no trailer to look for and
                    // imgMemStream is cleared.
                    Image MyImage = (System.Drawing.Image)clipboard.GetData(System.Windows.Forms.DataFormats.Bitmap);
                    Bitmap = new Bitmap(MyImage);
                    imgMemStream = null;
                    StateToRestore.Valid = false;
                    CurrentCropping = new Rectangle(new Point(0, 0), Bitmap.Size);
                    Process.PrepareDistMap(Bitmap);
                    Process.ProcessBitmap(out Processed, Bitmap, CurrentCropping);
                    PrintSetup.CalcPagesAcross();
                    if (!Verify.Licensee.IsFullVersion)
                    {
                        PrintSetup.EvalStamping = true;
                    }
                }
                else
                {
                    Stream s;
                    if (FileName.StartsWith("http://", StringComparison.Ordinal))
                    {
                        HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(FileName);
                        Debug.Print("Load image from URL");
                        HttpWebResponse outres = (HttpWebResponse)wr.GetResponse();
                        s = outres.GetResponseStream();
                    }
                    else
                    {
                        try
                        {
                            s = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                        }
                        catch
                        {
                            MessageBox.Show("Could not load file:\n" + FileName, "BigPrint error");
                            // On failure the method calls itself with no source, which installs
                            // the 1x1 placeholder and returns false.
                            return (LoadImageDo(null, null));
                        }
                    }

                    // The whole source is copied into memory in 8192-byte reads so that the
                    // trailer at the end can be found by seeking and the bytes reused when saving.
                    // The source is closed even if a read throws.
                    imgMemStream = new MemoryStream();

                    byte[] inbuf = new byte[8192];
                    try
                    {
                        int count = s.Read(inbuf, 0, inbuf.Length);
                        while (count > 0)
                        {
                            imgMemStream.Write(inbuf, 0, count);
                            count = s.Read(inbuf, 0, inbuf.Length);
                        }
                    }
                    finally
                    {
                        s.Close();
                    }
                    // Starts as the whole stream; trimmed below if a trailer is found.
                    imgStreamLength = imgMemStream.Length;
                    try
                    {
                        Bitmap = new Bitmap(imgMemStream);
                        // Mono takes any data here; its first read of the image is what throws.
                        CalCmPerPix = 2.54 / FileDpi(Bitmap, imgMemStream);
                    }
                    catch
                    {
                        MessageBox.Show("File does not cointain a bitmap image");
                        return (LoadImageDo(null, null));
                    }

                    // The last 8 bytes hold any trailer: a 4-byte ASCII marker, then either a
                    // 32-bit little-endian offset ("Bigr") or 3 bytes of pixel size and 1 checksum
                    // byte ("Bigp").
                    byte[] tmpbuf = new byte[8];
                    imgMemStream.Seek(-8, SeekOrigin.End);
                    imgMemStream.Read(tmpbuf, 0, 8);
                    StateToRestore.Valid = false;
                    if (tmpbuf[0]=='B' && tmpbuf[1]=='i' && tmpbuf[2]=='g' && tmpbuf[3]=='r')
                    {
                        // Reassembles the little-endian offset of the XML. If the image ended at
                        // byte 10000, the save wrote CR LF CR LF and recorded 10004, so the image
                        // length becomes 10000 and reading starts at the XML.
                        int parmOffset=tmpbuf[4]|tmpbuf[5]<<8|tmpbuf[6]<<16|tmpbuf[7]<<24;
                        try
                        {
                            // Drops the trailer so the XML reader stops at the end of the
                            // serialized Settings.
                            imgMemStream.SetLength(imgMemStream.Length - 8);
                            imgStreamLength = parmOffset - 4;
                            imgMemStream.Seek(parmOffset, SeekOrigin.Begin);
                            XmlSerializer serializer = new XmlSerializer(typeof(Settings));
                            StreamReader reader = new StreamReader(imgMemStream, System.Text.Encoding.UTF8);
                            Settings input = (Settings)serializer.Deserialize(reader);
                            MainForm.GridSize = input.Grid;
                            Program.UserUnitsCurrent = input.Units;
                            // A colour adjustment is applied only if all three multipliers are
                            // nonzero, so the current adjustment is kept otherwise.
                            if (input.ColorAdjust.RedMult != 0.0
                                    && input.ColorAdjust.GreenMult != 0.0
                                    && input.ColorAdjust.BlueMult != 0.0)
                            {
                                ColorBalance.AdjustCurrent = input.ColorAdjust;
                            }
                            // The saved ink saver parameters become the custom set, with the saved
                            // mode copied to the active settings and the custom set's own mode
                            // forced to Custom.
                            inksaver.InkSaverCustom = input.InkSaver;
                            inksaver.InkSaverCurrent.Mode = input.InkSaver.Mode;
                            inksaver.InkSaverCustom.Mode = InkSaveMode.Custom;
                            PrintSetup.printsettings = input.PrintSettings;
                            StateToRestore = input.Image;
                            // MainFormS may still be null when loading runs at startup, so the
                            // grid menu checks are refreshed only if the form exists.
                            if (MainForm.MainFormS != null)
                                MainForm.MainFormS.UpdateGridMenuChecks();
                            if (!Verify.Licensee.IsFullVersion)
                            {
                                MessageBox.Show("Acting as full version for this file\n(no Eval stamping on printout)\n", "BigPrint");
                                PrintSetup.EvalStamping = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure while reading the parameters is reported but doesn't stop
                            // the load; the image itself was already read.
                            MessageBox.Show("bpf file parameters corrupt\n" + ex.ToString(), "BigPrint");
                        }
                    }
                    // The tag is only looked for in names ending exactly in ".png" and longer than
                    // 5 characters.
                    if (FileName.Length > 5 && FileName.Substring(FileName.Length - 4) == ".png"
                        && tmpbuf[0] == 'B' && tmpbuf[1] == 'i' && tmpbuf[2] == 'g')
                    {
                        if (tmpbuf[3] == 'p' || tmpbuf[3] == 'p')
                    {
                        imgStreamLength = imgMemStream.Length - 8;
                        // Pixel size in ten-thousandths of a centimetre, from three little-endian
                        // bytes; 254 gives 0.0254 cm per pixel.
                        uint xdpi = (uint) (tmpbuf[4] | tmpbuf[5]<<8 | tmpbuf[6]<<16);
                        int csum_should = (int) tmpbuf[7];
                        if (tmpbuf[3] == 'p' || imgMemStream.Length < 5100)
                        {
                            // Chooses where the 8 checksum bytes are read from: 58 bytes before
                            // the end when the fourth byte is 'p' or the stream is under 5100
                            // bytes, otherwise offset 5000.
                            imgMemStream.Seek(-58, SeekOrigin.End);
                        }
                        else
                        {
                            imgMemStream.Seek(5000, SeekOrigin.Begin);
                        }
                        imgMemStream.Read(tmpbuf, 0, 8);
                        // C# binds + tighter than ^, so this computes ((b0 + b1) ^ (b5 + 123))
                        // masked to 8 bits, and compares it with the stored checksum byte.
                        int csum_calced = (tmpbuf[0] + tmpbuf[1] ^ tmpbuf[5] + 123) & 0xff;
                        if (csum_should != csum_calced)
                        {
                            Debug.Print("Tag corrupt.  file cc {0} calced {1}", csum_should, csum_calced);
                        }
                        else
                        {
                            // A matching checksum replaces the dpi-derived scale and marks the
                            // image as dpi-calibrated.
                            CalCmPerPix = xdpi / 10000.0;
                            Calstate = CalState.Calibrated_dpi;
                            Debug.Print("image is tagged! {0} cm/pix", CalCmPerPix);
                            if (Verify.Licensee.IsFullVersion)
                            {
                                MessageBox.Show("This is a size calibrated image from a printshop.example\nYou do not need to set the scale for this image", "BigPrint");
                            }
                            else
                            {
                                PrintSetup.EvalStamping = false;
                                MessageBox.Show("This is a size calibrated image from a printshop.example\nYou can print from this image using the free eval version", "BigPrint");
                            }
                        }
                    }
                    }
                }
                // Common tail for file and clipboard loads: the cropping resets to the full image
                // and measure mode and selection are cleared before any saved state is restored.
                CurrentCropping = new Rectangle(new Point(0, 0), Bitmap.Size);
                NoImageLoaded = false;
                MeasureMode = false;
                SelectPoints.Active = false;
                Process.PrepareDistMap(Bitmap);
                // Restored state overrides the fresh cropping, selection and calibration just set
                // up, and sets the page orientation from the restored print settings.
                if (StateToRestore.Valid)
                {
                    Debug.Print("restore valid state");
                    RestoreImageState(StateToRestore);
                    PrintSetup.SetLandscape(PrintSetup.printsettings.IsLandscape);
                    SelectPoints = StateToRestore.SelectPoints;
                    // The project's ink saver mode is applied as LoadSettings applies the saved one;
                    // that also processes the bitmap.
                    inksaver.NewInkSaveMode(inksaver.InkSaverCurrent.Mode);
                }
                else
                {
                    // With nothing to restore, the processed image is built directly from the
                    // full-image cropping.
                    Process.ProcessBitmap(out Processed, Bitmap, CurrentCropping);
                }
                PrintSetup.CalcPagesAcross();
                return (true);
            }
            // The 1x1 placeholder images keep later drawing and size code working when no image is
            // loaded.
            Bitmap = new Bitmap(1, 1);
            Processed = new Bitmap(1, 1);
            Process.PrepareDistMap(Bitmap);
            CurrentCropping = new Rectangle(0, 0, 1, 1);
            CurrentCropping = new Rectangle(new Point(0, 0), Bitmap.Size);
            NoImageLoaded = true;
            MeasureMode = false;
            return (false);
        }

        // Mono's libgdiplus reads 0 dpi from every BMP; GDI+ gives the file's, else the screen's 96.
        private static float FileDpi(Bitmap image, MemoryStream file)
        {
            float dpi = image.HorizontalResolution;
            // The 4 bytes at offset 38 of a BMP are the header's horizontal pixels per metre;
            // times 0.0254 gives dpi, so 3780 becomes 96. The length check keeps the read inside
            // the data.
            if (dpi == 0 && image.RawFormat.Equals(ImageFormat.Bmp) && file.Length > 42)
                dpi = BitConverter.ToInt32(file.GetBuffer(), 38) * 0.0254f;
            // A result of zero or less falls back to 96 dpi, which keeps the 2.54 / dpi division
            // in LoadImageDo finite.
            return (dpi > 0 ? dpi : 96);
        }

        private static bool SaveAsBigPrintFormat(String OutName)
        {

            // Writes the .bpf layout: image bytes, CR LF CR LF, XML Settings, then the 8-byte
            // "Bigr" trailer holding the XML's start offset.
            Stream output = new FileStream(OutName, FileMode.Create);
            if (imgMemStream != null)
            {   // from a file, images can't change anyway
                // Only imgStreamLength bytes are written, so a file that already had a trailer
                // gets just its image copied before the new trailer.
                output.Write(imgMemStream.ToArray(), 0, (int)imgStreamLength);
            }
            else
            {   // this was NOT from a file, save as PNG with our tag
                // JPEG does not have enough lossless resolution to recover valid pixel sizes
                EncoderParameters myParameters = new EncoderParameters();
                myParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)90);
                ImageCodecInfo[] imageEncoders = ImageCodecInfo.GetImageEncoders();
                ImageCodecInfo pngImageEncoder = null;
                for (int k = 0; k < imageEncoders.Length; k++)
                {
                    if (imageEncoders[k].MimeType == "image/png")
                    {
                        pngImageEncoder = imageEncoders[k];
                    }
                }
                // The PNG carries the calibrated scale as its resolution: 0.0254 cm per pixel
                // becomes 100 dpi.
                float Resolution = (float)(2.54 / CalCmPerPix);
                Bitmap.SetResolution(Resolution, Resolution);
                Bitmap.Save(output, pngImageEncoder, myParameters);

            }
            Settings outparm = new Settings();
            byte[] info = new byte[] { 13, 10, 13, 10 };
            output.Write(info, 0, 4);
            // The XML starts right after the four separator bytes; this offset goes into the
            // trailer.
            long fileloc = output.Position;
            outparm.BigPrintVersion = Program.FullVersion;
            outparm.Grid = MainForm.GridSize;
            outparm.InkSaver = inksaver.InkSaverCustom;
            outparm.InkSaver.Mode = inksaver.InkSaverCurrent.Mode;
            outparm.PrintSettings = PrintSetup.printsettings;
            outparm.ColorAdjust = ColorBalance.AdjustCurrent;
            outparm.Units = Program.UserUnitsCurrent;
            outparm.Image = SaveImageState();
            XmlSerializer s;
            try
            {
                s = new XmlSerializer(typeof(Settings));
                // A serialization error is shown, but the trailer is still written and the method
                // still returns true.
                s.Serialize(output, outparm);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            // make parameter buffer
            byte[] parminfo = new byte[] { (byte)'B', (byte)'i', (byte)'g', (byte)'r', 0, 0, 0, 0 };
            // The offset is stored as its low 32 bits, least significant byte first, matching the
            // decoding in LoadImageDo.
            parminfo[4] = (byte)fileloc;
            parminfo[5] = (byte)(fileloc >> 8);
            parminfo[6] = (byte)(fileloc >> 16);
            parminfo[7] = (byte)(fileloc >> 24);
            output.Write(parminfo, 0, 8);

            output.Close();
            return true;
        }

        public static bool SaveAsBigPrintDo()
        {
            if (PrintSetup.EvalStamping)
            {
                MessageBox.Show("Saving BigPrint files only availeble in full version", "BigPrint");
            }
            SaveFileDialog MyDialog = new SaveFileDialog();
            MyDialog.CheckPathExists = true;
            MyDialog.AddExtension = true;
            MyDialog.Filter = "Bigprint file|*.bpf";

            string inext;
            try
            {
                // A null or invalid current name only skips the dialog's starting name and folder.
                inext = Path.GetExtension(CurrentFileName);
                MyDialog.FileName = Path.GetFileName(CurrentFileName);
                MyDialog.InitialDirectory = Path.GetDirectoryName(CurrentFileName);
                MyDialog.RestoreDirectory = true;
            }
            catch
            {
                Debug.Print("not valid path");
            }
            MyDialog.DefaultExt = "bpf";
            DialogResult result = MyDialog.ShowDialog();
            if (result != DialogResult.OK)
            {
                return (false);
            }
            String Path_String = MyDialog.FileName;

            return (SaveAsBigPrintFormat(Path_String));

        }

        public static bool SaveAsDo()
        {
            SaveFileDialog MyDialog = new SaveFileDialog();
            MyDialog.CheckPathExists = true;
            MyDialog.AddExtension = true;
            // The filter order sets the FilterIndex values (1-based) handled in the switch below:
            // 1 PNG, 2 to 4 JPEG at 70, 80 and 90 quality, 5 BMP.
            MyDialog.Filter = "PNG|*.png|JPeg Image (70%)|*.jpg|JPeg Image (80%)|*.jpg|JPeg Image (90%)|*.jpg|Bitmap Image|*.bmp";
            MyDialog.FilterIndex = 1;
            string outext;
            string inext="";
            try
            {
                inext = Path.GetExtension(CurrentFileName);
                MyDialog.FileName = Path.GetFileName(CurrentFileName);
                MyDialog.InitialDirectory = Path.GetDirectoryName(CurrentFileName);
                MyDialog.RestoreDirectory = true;
            }
            catch
            {
                Debug.Print("not valid path");
            }
            // A JPEG source preselects the 90% JPEG filter; anything else defaults to PNG.
            if (String.Equals(inext, ".jpg", StringComparison.CurrentCultureIgnoreCase)
                    || String.Equals(inext, ".jpeg", StringComparison.CurrentCultureIgnoreCase))
            {
                outext = "jpg";
                MyDialog.FilterIndex = 4;
            }
            else
            {
                outext = "png";
            }
            MyDialog.DefaultExt = outext;
            DialogResult result = MyDialog.ShowDialog();
            if (result != DialogResult.OK)
            {
                return (false);
            }
            String Path_String = MyDialog.FileName;

            string format = "image/png";
            int quality = 100;
            switch (MyDialog.FilterIndex)
            {
                case 1:
                    format = "image/png";
                    quality = 100;
                    break;
                case 2:
                    format = "image/jpeg";
                    quality = 70;
                    break;
                case 3:
                    format = "image/jpeg";
                    quality = 80;
                    break;
                case 4:
                    format = "image/jpeg";
                    quality = 90;
                    break;
                case 5:
                    format = "image/bmp";
                    quality = 100;
                    break;
            }

            return (WriteAsBitmapFile(Path_String, format, quality));
        }

        public static bool WriteAsBitmapFile(String OutName, String OutMime, int Quality)
        {
            EncoderParameters myParameters;
            myParameters = new EncoderParameters();
            myParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Quality);

            // Scans all encoders for the requested MIME type; the last match is used.
            ImageCodecInfo[] imageEncoders = ImageCodecInfo.GetImageEncoders();
            ImageCodecInfo Encoder = null;
            for (int k = 0; k < imageEncoders.Length; k++)
            {
                Debug.Print(imageEncoders[k].MimeType+" vs "+OutMime);
                if (imageEncoders[k].MimeType == OutMime)
                {
                    Debug.Print("found!");
                    Encoder = imageEncoders[k];
                }
            }
            int TotalW = Processed.Width;
            int TotalH = Processed.Height;
            // The output has the size of the processed image, not the original bitmap.
            Bitmap OutBitmap = new Bitmap(TotalW, TotalH, PixelFormat.Format32bppRgb);
            Graphics OutGraphic = Graphics.FromImage(OutBitmap);
            OutGraphic.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            // The current display, including whatever MainForm.DrawDisplay adds, is rendered into
            // the output bitmap rather than copying Processed directly.
            MainForm.DrawDisplay(
                OutGraphic,
                1,
                1, false, true, false);
            // Embeds the calibrated scale as the file's resolution, as 2.54 / CalCmPerPix dpi.
            float Resolution = (float)(2.54 / CalCmPerPix);
            OutGraphic.Dispose();
            OutBitmap.SetResolution(Resolution, Resolution);
            OutBitmap.Save(OutName, Encoder, myParameters);
            OutBitmap.Dispose();
            return (true);
        }
    }
}
