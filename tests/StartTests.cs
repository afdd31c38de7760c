/*
 * Checks how the main window starts: empty and marked as the evaluation copy, with an image
 * opened, fitted, scaled and then closed, and with the About box showing the version and licensee.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BigPrint.Tests
{
  public class StartTests
  {
    [Fact]
    public void StartsEmptyAsTheEvaluationCopy()
    {
      using (var w = new Window())
      {
        Assert.Equal("(no file opened) - BigPrint - Eval copy", w.Form.Text);
        Assert.NotNull(w.Form.Icon);
        Assert.True(Loaded.NoImageLoaded);
        Assert.False(Verify.Licensee.IsFullVersion);
        Assert.False(Program.TestFeatures);
      }
    }

    [Fact]
    public void ImageOpensFittedWithScaleAndPagesThenCloses()
    {
      string file = Images.Png(400, 300, 100);
      using (var w = new Window(file))
      {
        Assert.Equal(file + " - BigPrint - Eval copy", w.Form.Text);
        Assert.Equal(new System.Drawing.Rectangle(0, 0, 400, 300), Loaded.CurrentCropping);
        // A 100 dpi PNG opens at 2.54 / 100 cm per pixel, and the status bar shows 100 / 2.54 =
        // 39.4 px per cm.
        Assert.Equal(2.54 / 100, Loaded.CalCmPerPix, 6);
        Assert.Equal(1, Window.Pages.PagesWide);
        Assert.Equal(1, Window.Pages.PagesHigh);
        Assert.True(PrintSetup.EvalStamping);
        Assert.Equal("39.4px = 1.00cm", w.Status("StatusBar_Cal"));
        Assert.True(w.Form.Controls.Find("myDispArea", true)[0].Width > 0);

        // Closing the image leaves a 1 x 1 processed picture, not a null one, and resets the
        // title.
        w.Click("File", "Close");
        Assert.True(Loaded.NoImageLoaded);
        Assert.Equal(new System.Drawing.Size(1, 1), Loaded.Processed.Size);
        Assert.Equal("(no file opened) - BigPrint - Eval copy", w.Form.Text);
      }
      File.Delete(file);
    }

    [Fact]
    public void AboutShowsVersionAndLicensee()
    {
      using (new Window())
      using (var about = new AboutBox())
      {
        Assert.NotNull(about.Icon);
        // The About box shows Program.FullVersion, with "Eval copy" as the licensee.
        Assert.Equal(Program.FullVersion, about.Controls.Find("VersionLabel", true)[0].Text);
        Assert.Equal("Eval copy", about.Controls.Find("LicenseeName", true)[0].Text);
      }
    }
  }
}
