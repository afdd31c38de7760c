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
      return controller.GetPreviewPageInfo().Select(p => (Bitmap)p.Image).ToArray();
    }

    static void IsNear(Color want, Color got)
    {
      Assert.True(Math.Abs(want.R - got.R) + Math.Abs(want.G - got.G) + Math.Abs(want.B - got.B) < 60, want + " != " + got);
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
      using (var w = new Window(Images.Png(1100, 800, 100)))
      {
        Assert.Equal(2, Window.Pages.PagesWide);
        Assert.Equal(1, Window.Pages.PagesHigh);
        Assert.True(Window.Pages.PixPerPageWidth < Window.Pages.PixPerPageHeight);

        w.Click("Print", "Landscape");
        Assert.Equal(1, Window.Pages.PagesWide);
        Assert.True(Window.Pages.PixPerPageWidth > Window.Pages.PixPerPageHeight);
        Assert.True(PrintSetup.NewDocument().DefaultPageSettings.Landscape);

        w.Key('l');
        Assert.Equal(2, Window.Pages.PagesWide);
        Assert.False(PrintSetup.NewDocument().DefaultPageSettings.Landscape);
      }
    }

    [Fact]
    public void OverlapAndPrinterCalibrationChangeThePageCount()
    {
      using (var w = new Window(Images.Png(1600, 1200, 100)))
      {
        PrintSetup setup = Settings(w);
        Assert.Equal("2 pages across", setup.PagesAcross.Text);
        Control<NumericUpDown>(setup, "PageHorizOverlap").Value = 2;
        Assert.Equal(2, PrintSetup.printsettings.HorizOverlap, 6);
        Assert.Equal("3 pages across", setup.PagesAcross.Text);
        Assert.Equal(3, Window.Pages.PagesWide);
        Control<NumericUpDown>(setup, "PrinterCalNarrow").Value = 45;
        Assert.Equal("1 pages across", setup.PagesAcross.Text);
        Assert.Equal("2 pages high", Control<Label>(setup, "PagesDown").Text);
      }
    }

    [Fact]
    public void PreviewDrawsEachPageItsPartWithTheStamp()
    {
      using (var w = new Window(Images.Png(1600, 1200, 100, g => Images.Quarters(g, 1600, 1200))))
      {
        Bitmap[] pages = Preview();
        Assert.Equal(4, pages.Length);
        for (int i = 0; i < 4; i++)
        {
          IsNear(Corners[i], pages[i].GetPixel(pages[i].Width / 100, pages[i].Height / 100));
          IsNear(Color.LightBlue, pages[i].GetPixel(pages[i].Width / 2, pages[i].Height / 2 + pages[i].Height / 8));
        }
      }
    }

    [Fact]
    public void PrintGivesOneUprightSheetPerPage()
    {
      string outDir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
      Directory.CreateDirectory(outDir);
      foreach (string old in Directory.GetFiles(outDir, "*.pdf"))
        File.Delete(old);
      using (var w = new Window(Images.Png(1600, 1200, 100, g => Images.Quarters(g, 1600, 1200))))
      {
        PrintSetup.PrintNow();
        string pdf = null;
        for (int t = 0; t < 600 && pdf == null; t++)
        {
          Thread.Sleep(100);
          pdf = Directory.GetFiles(outDir, "*.pdf").FirstOrDefault(Complete);
        }
        Assert.NotNull(pdf);
        string prefix = Path.Combine(Path.GetTempPath(), "bigprint-sheet");
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftoppm", "-r 10 -png \"" + pdf + "\" " + prefix) { UseShellExecute = false }).WaitForExit();
        string[] sheets = Directory.GetFiles(Path.GetTempPath(), "bigprint-sheet-*.png").OrderBy(f => f).ToArray();
        Assert.Equal(4, sheets.Length);
        for (int i = 0; i < 4; i++)
          using (Bitmap sheet = Images.Read(sheets[i]))
          {
            Assert.True(sheet.Width < sheet.Height);
            IsNear(Corners[i], sheet.GetPixel(1, 1));
            IsNear(Color.LightBlue, sheet.GetPixel(sheet.Width / 2, sheet.Height / 2 + sheet.Height / 8));
            File.Delete(sheets[i]);
          }
      }
    }

    static bool Complete(string pdf)
    {
      return System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(pdf)).TrimEnd().EndsWith("%%EOF", StringComparison.Ordinal);
    }

    [Fact]
    public void ShowCalibrationDistanceBoxAloneChangesThePrintout()
    {
      using (var w = new Window(Images.Png(600, 400, 100)))
      {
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
        int y = with.Height * 200 / 1169;
        Assert.Contains(Enumerable.Range(0, with.Width / 2), x => with.GetPixel(x, y) != without.GetPixel(x, y));

        box.Checked = false;
        Assert.False(PrintSetup.printsettings.ShowCalDistance);
      }
    }
  }
}
