/*
 * Checks the page layout, print preview and real printing. Preview runs PrintSetup.NewDocument
 * through a PreviewPrintController and returns one image per page. Printed prints with
 * PrintSetup.PrintNow, waits for a finished PDF in $HOME/PDF, and turns it into PNG sheets with
 * pdftoppm. Colours are compared with Near because pages are scaled and rendered, so exact values
 * are not expected. Settings opens the print settings dialog and Control finds its controls by
 * name, so values can be changed as a user would.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BigPrint.Tests
{
  public class PrintTests
  {
    static Bitmap[] Preview()
    {
      PrintDocument pd = PrintSetup.NewDocument();
      var controller = new PreviewPrintController();
      pd.PrintController = controller;
      pd.Print();
      // The preview pages come back in print order, and each page's image is cast to Bitmap for
      // pixel reads.
      return controller.GetPreviewPageInfo().Select(p => (Bitmap)p.Image).ToArray();
    }

    static bool Near(Color want, Color got)
    {
      // The summed channel difference must be under 60: 255,0,0 against 230,20,10 gives 25 + 20 +
      // 10 = 55, which passes.
      return Math.Abs(want.R - got.R) + Math.Abs(want.G - got.G) + Math.Abs(want.B - got.B) < 60;
    }

    static void IsNear(Color want, Color got)
    {
      Assert.True(Near(want, got), want + " != " + got);
    }

    // The corner of each sheet of a 2 x 2 print of the quarters image holds its own quarter.
    static readonly Color[] Corners = { Color.Red, Color.Lime, Color.Blue, Color.Yellow };

    static PrintSetup Settings(Window w)
    {
      w.Click("Print", "Print settings");
      return Application.OpenForms.OfType<PrintSetup>().Single();
    }

    static T Control<T>(Form f, string name) where T : Control
    {
      return (T)f.Controls.Find(name, true)[0];
    }

    [Fact]
    public void LandscapeTurnsThePageGrid()
    {
      // At 100 dpi the picture is 11 x 8 inches: two portrait pages wide, one high.
      using (var w = new Window(Images.Png(1100, 800, 100)))
      {
        Assert.Equal(2, Window.Pages.PagesWide);
        Assert.Equal(1, Window.Pages.PagesHigh);
        Assert.True(Window.Pages.PixPerPageWidth < Window.Pages.PixPerPageHeight);

        w.Click("Print", "Landscape");
        Assert.Equal(1, Window.Pages.PagesWide);
        Assert.True(Window.Pages.PixPerPageWidth > Window.Pages.PixPerPageHeight);
        Rectangle page = PrintSetup.NewDocument().DefaultPageSettings.Bounds;
        Assert.True(page.Width > page.Height);

        // Pressing the l key switches the orientation back, so the layout is portrait again.
        w.Key('l');
        Assert.Equal(2, Window.Pages.PagesWide);
        page = PrintSetup.NewDocument().DefaultPageSettings.Bounds;
        Assert.True(page.Width < page.Height);
      }
    }

    [Fact]
    public void OverlapAndPrinterCalibrationChangeThePageCount()
    {
      // The picture is 16 x 12 inches at 100 dpi.
      using (var w = new Window(Images.Png(1600, 1200, 100)))
      {
        PrintSetup setup = Settings(w);
        Assert.Equal("2 pages across", setup.PagesAcross.Text);
        // Changing the overlap updates both the dialog's label and Window.Pages at once: 2 pages
        // across become 3.
        Control<NumericUpDown>(setup, "PageHorizOverlap").Value = 2;
        Assert.Equal(2, PrintSetup.printsettings.HorizOverlap, 6);
        Assert.Equal("3 pages across", setup.PagesAcross.Text);
        Assert.Equal(3, Window.Pages.PagesWide);
        // Changing the printer calibration alone changes the layout to 1 page across and 2 high.
        Control<NumericUpDown>(setup, "PrinterCalNarrow").Value = 45;
        Assert.Equal("1 pages across", setup.PagesAcross.Text);
        Assert.Equal("2 pages high", Control<Label>(setup, "PagesDown").Text);
      }
    }

    // A 2 x 2 print of the quarters image, in either orientation: each sheet of that shape holds
    // its own quarter in its corner, the whole of its part, and the stamp.
    static void EachSheetHoldsItsPart(Bitmap[] sheets, bool landscape)
    {
      Assert.Equal(4, sheets.Length);
      for (int i = 0; i < 4; i++)
      {
        Bitmap sheet = sheets[i];
        Assert.Equal(landscape, sheet.Width > sheet.Height);
        // A pixel 1% in from each sheet's corner must show that sheet's quarter colour, in the
        // order red, lime, blue, yellow.
        IsNear(Corners[i], sheet.GetPixel(sheet.Width / 100, sheet.Height / 100));
        // The stamp's box, beside its text, just below the middle.
        Assert.Contains(new[] { 0, 1, 2 }, k => Near(Color.LightBlue, sheet.GetPixel(sheet.Width / 2, sheet.Height / 2 + k * sheet.Height / 16)));
      }
      // The first sheet is 8 inches of red, then green to its far edge (11.69 or 8.27 inches).
      IsNear(Color.Lime, sheets[0].GetPixel(sheets[0].Width * 97 / 100, sheets[0].Height / 100));
    }

    [Fact]
    public void PreviewDrawsEachPageItsPartWithTheStamp()
    {
      // Quarters divides the 16 x 12 inch picture into four 8 x 6 inch colour blocks.
      using (var w = new Window(Images.Png(1600, 1200, 100, g => Images.Quarters(g, 1600, 1200))))
      {
        EachSheetHoldsItsPart(Preview(), false);
        w.Click("Print", "Landscape");
        EachSheetHoldsItsPart(Preview(), true);
      }
    }

    [Fact]
    public void PrintGivesOneUprightSheetPerPage()
    {
      // The finished PDFs are looked for in $HOME/PDF, and the folder is created if it is missing.
      string outDir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
      Directory.CreateDirectory(outDir);
      using (var w = new Window(Images.Png(1600, 1200, 100, g => Images.Quarters(g, 1600, 1200))))
      {
        EachSheetHoldsItsPart(Printed(outDir), false);
        w.Click("Print", "Landscape");
        EachSheetHoldsItsPart(Printed(outDir), true);
      }
    }

    /// <summary>Prints, waits for the PDF and reads its sheets back.</summary>
    static Bitmap[] Printed(string outDir)
    {
      // Old PDFs are removed first, so the wait below can only find this print's file.
      foreach (string old in Directory.GetFiles(outDir, "*.pdf"))
        File.Delete(old);
      PrintSetup.PrintNow();
      string pdf = null;
      // The loop polls every 100 ms, up to 600 times, which is about 60 seconds.
      for (int t = 0; t < 600 && pdf == null; t++)
      {
        Thread.Sleep(100);
        // Complete skips a PDF that is still being written.
        pdf = Directory.GetFiles(outDir, "*.pdf").FirstOrDefault(Complete);
      }
      Assert.NotNull(pdf);
      string prefix = Path.Combine(Path.GetTempPath(), "bigprint-sheet");
      // A resolution of 10 dpi is enough for the colour checks and keeps the sheets small.
      // pdftoppm writes one PNG per page after the prefix.
      System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftoppm", "-r 10 -png \"" + pdf + "\" " + prefix) { UseShellExecute = false }).WaitForExit();
      // Sorting by file name puts the sheets in the order of the page numbers in their names.
      string[] files = Directory.GetFiles(Path.GetTempPath(), "bigprint-sheet-*.png").OrderBy(f => f).ToArray();
      Bitmap[] sheets = files.Select(Images.Read).ToArray();
      // The sheet files are deleted so the next call cannot read these pages again.
      foreach (string f in files)
        File.Delete(f);
      return sheets;
    }

    [Fact]
    public void StampSitsOnTheMiddleOfThePrintedBand()
    {
      using (var w = new Window(Images.Png(600, 400, 100)))
      {
        PrintSetup setup = Settings(w);
        Assert.False(Control<CheckBox>(setup, "PrintOverlap").Checked);
        // Setting the vertical size per page to 10 makes the printed band 10 cm high, as the check
        // below assumes.
        Control<NumericUpDown>(setup, "PerPageVert").Value = 10;
        Bitmap page = Preview()[0];
        // The band is the middle 10 cm of the sheet: the stamp's box is centred on it.
        var box = (from y in Enumerable.Range(0, page.Height / 4)
                   from x in Enumerable.Range(0, page.Width / 4)
                   where page.GetPixel(x * 4, y * 4).ToArgb() == Color.LightBlue.ToArgb()
                   select new Point(x * 4, y * 4)).ToArray();
        // The box's centre must be within 10 pixels of the sheet's centre, both across and down.
        Assert.InRange((box.Min(p => p.X) + box.Max(p => p.X)) / 2, page.Width / 2 - 10, page.Width / 2 + 10);
        Assert.InRange((box.Min(p => p.Y) + box.Max(p => p.Y)) / 2, page.Height / 2 - 10, page.Height / 2 + 10);
      }
    }

    static bool Complete(string pdf)
    {
      // A PDF's last line is %%EOF, so a file that ends with it has been fully written.
      return System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(pdf)).TrimEnd().EndsWith("%%EOF", StringComparison.Ordinal);
    }

    [Fact]
    public void ShowCalibrationDistanceBoxAloneChangesThePrintout()
    {
      using (var w = new Window(Images.Png(600, 400, 100)))
      {
        // The two points are 400 pixels apart on row 200 and marked as 10 cm, which gives the
        // printout a distance to show.
        Loaded.CalPoint[0] = new PointF(100, 200);
        Loaded.CalPoint[1] = new PointF(500, 200);
        Loaded.CalDistValid = true;
        Loaded.CalDistCm = 10;
        PrintSetup setup = Settings(w);
        var box = Control<CheckBox>(setup, "ShowCalDist");
        Assert.False(box.Checked);
        Bitmap without = Preview()[0];

        box.Checked = true;
        Assert.True(PrintSetup.printsettings.ShowCalDistance);
        Bitmap with = Preview()[0];
        // Row 200 is scaled by the preview height over 1169 to find the row where the measured
        // line is drawn.
        int y = with.Height * 200 / 1169;
        // Some pixel in the left half of that row must differ, so the box alone has changed the
        // printout.
        Assert.Contains(Enumerable.Range(0, with.Width / 2), x => with.GetPixel(x, y) != without.GetPixel(x, y));

        box.Checked = false;
        Assert.False(PrintSetup.printsettings.ShowCalDistance);
      }
    }
  }
}
