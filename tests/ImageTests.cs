/*
 * Checks image processing, both called directly and reached through the window's menus:
 * Process.AutoCrop and Process.AverageValues on a drawn bitmap, the ink-saver presets and custom
 * entry, how fading treats flat areas and edges, the grid lines drawn into a saved image, and the
 * grid menu. Saved writes the current picture with Loaded.WriteAsBitmapFile and reads it back, and
 * Green tests single pixels for the grid colour, so each grid option is checked by where green
 * appears.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BigPrint.Tests
{
  public class ImageTests
  {
    [Fact]
    public void AutoCropFindsTheContentAndAveragesAreRootMeanSquare()
    {
      var box = new Rectangle(30, 20, 100, 90);
      using (Bitmap b = Images.Read(Images.Png(200, 150, 100, g =>
      {
        g.FillRectangle(Brushes.Black, box.X, box.Y, box.Width / 2, box.Height);
        g.FillRectangle(new SolidBrush(Color.FromArgb(200, 100, 50)), box.X + box.Width / 2, box.Y, box.Width / 2, box.Height);
        // The small red square sits in rows 30 to 34, above the strip averaged below, so it does
        // not affect that average.
        g.FillRectangle(Brushes.Red, box.X + 10, box.Y + 10, 5, 5);
      })))
      {
        // The content is everything that is not white: the two halves and the red square together
        // span exactly the box.
        Assert.Equal(box, Process.AutoCrop(b, new Rectangle(0, 0, 200, 150)));
        Color average = Process.AverageValues(b, new Rectangle(box.X, box.Y + 20, box.Width, 10));
        // The strip is half black and half 200,100,50. A root mean square gives sqrt(200² / 2) =
        // 141.4, then 70.7 and 35.4, which round down to 141, 70 and 35. A plain mean would give
        // 100, 50 and 25.
        Assert.Equal(Color.FromArgb(141, 70, 35).ToArgb(), average.ToArgb());
      }
    }

    [Fact]
    public void InkSaverPresetsAndCustom()
    {
      using (var w = new Window(Images.Png(200, 150, 100)))
      {
        w.Click("Ink Saver", "Lighten areas");
        Assert.Equal(InkSaveMode.Some, inksaver.InkSaverCurrent.Mode);
        Assert.True(inksaver.InkSaverCurrent.FadeOutEnabled);
        Assert.Equal(20f, inksaver.InkSaverCurrent.FadeoutPix);
        Assert.Equal(1f, inksaver.InkSaverCurrent.Gamma);
        w.Click("Ink Saver", "Lighten more");
        Assert.Equal(10f, inksaver.InkSaverCurrent.FadeoutPix);
        Assert.Equal(1.2f, inksaver.InkSaverCurrent.Gamma);
        w.Click("Ink Saver", "Normal colors");
        Assert.False(inksaver.InkSaverCurrent.FadeOutEnabled);
        Assert.Equal(1f, inksaver.InkSaverCurrent.Gamma);

        // The custom parameters are set first so that choosing Custom copies them into the current
        // ones.
        inksaver.InkSaverCustom = new InkSaverParameters_t { Gamma = 2f, BrightOffset = 10, FadeoutPix = 7 };
        w.Click("Ink Saver", "Custom");
        Assert.Equal(InkSaveMode.Custom, inksaver.InkSaverCurrent.Mode);
        Assert.Equal(2f, inksaver.InkSaverCurrent.Gamma);
        Assert.Equal(10f, inksaver.InkSaverCurrent.BrightOffset);
        // Choosing Custom also opens the ink saver form.
        Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is inksaver);
      }
    }

    [Fact]
    public void FadingLightensFlatAreasButKeepsEdges()
    {
      string file = Images.Png(300, 200, 100, g =>
      {
        g.FillRectangle(Brushes.Gray, 0, 0, 300, 200);
        // A 3-pixel black bar at x 150 to 152 gives the only edge on a flat gray field.
        g.FillRectangle(Brushes.Black, 150, 0, 3, 200);
      });
      using (var w = new Window(file))
      {
        Assert.Equal(Color.Gray.ToArgb(), Loaded.Processed.GetPixel(20, 100).ToArgb());
        w.Click("Ink Saver", "Lighten areas");
        // Pixel 20 lies far from the bar, in flat gray, so Lighten areas must raise it by more
        // than 60 levels.
        Assert.True(Loaded.Processed.GetPixel(20, 100).G > Color.Gray.G + 60);
        Assert.True(Loaded.Processed.GetPixel(151, 100).G < 30);
        // Pixel 148 is two pixels from the edge, inside the 20-pixel fade distance of Lighten
        // areas, so it stays close to the original gray.
        Assert.True(Loaded.Processed.GetPixel(148, 100).G <= Color.Gray.G + 5);
      }
    }

    static Bitmap Saved()
    {
      string file = Path.Combine(Path.GetTempPath(), "bigprint-saved.png");
      // WriteAsBitmapFile returns whether the file was written. The test stops here if it was not.
      Assert.True(Loaded.WriteAsBitmapFile(file, "image/png", 100));
      return Images.Read(file);
    }

    static bool Green(Bitmap b, int x, int y)
    {
      return b.GetPixel(x, y).ToArgb() == Color.Green.ToArgb();
    }

    [Fact]
    public void SavedImageCarriesEachGridOption()
    {
      using (var w = new Window(Images.Png(200, 100, 100)))
      {
        // 0.254 cm at 100 dpi: a line every 10 pixels.
        MainForm.GridSize = new GridSize_t { ShowGrid = true, SpacingCm = 0.254 };
        using (Bitmap b = Saved())
        {
          Assert.Equal(new Size(200, 100), b.Size);
          // The lines fall at x = 10 and y = 10 and carry on to the far side, so (190,95) lies on
          // a line too.
          Assert.True(Green(b, 10, 5) && Green(b, 190, 95) && Green(b, 5, 10));
          // Pixel (15,5) lies between vertical lines, so it stays white.
          Assert.False(Green(b, 15, 5));
        }

        MainForm.GridSize = new GridSize_t { ShowDiagonals = true, SpacingCm = 0.254 };
        using (Bitmap b = Saved())
        {
          // A diagonal must cross row 50 within a pixel of x = 50, and must not cross it near x =
          // 20.
          Assert.Contains(Enumerable.Range(49, 3), x => Green(b, x, 50));
          Assert.DoesNotContain(Enumerable.Range(19, 3), x => Green(b, x, 50));
          Assert.True(Green(b, 15, 5));
          Assert.False(Green(b, 10, 5));
        }

        MainForm.GridSize = new GridSize_t { ShowGrid = true, GridBehindImage = true, SpacingCm = 0.254 };
        using (Bitmap b = Saved())
          Assert.False(Green(b, 10, 5));

        // Centred on the page grid, the lines follow the page corner instead of the image corner.
        PrintSetup.printsettings.CenterPrintout = true;
        // CalcPagesAcross recomputes the page layout, including the centring offset read on the
        // next line.
        PrintSetup.CalcPagesAcross();
        double offset = Window.Pages.CenteringOffsetX % 10;
        // An offset between 2 and 8 keeps the page-aligned lines clearly apart from lines on
        // multiples of 10.
        Assert.InRange(offset, 2, 8);
        MainForm.GridSize = new GridSize_t { ShowGrid = true, ExtendPastImage = true, AlignToPage = true, SpacingCm = 0.254 };
        using (Bitmap b = Saved())
        {
          // Lines aligned to the page shift left by the offset: an offset of 4 puts the first line
          // at x = 6, checked within one pixel.
          int x = 10 - (int)offset;
          Assert.Contains(Enumerable.Range(x - 1, 3), i => Green(b, i, 50));
          Assert.False(Green(b, 10, 50));
        }
        MainForm.GridSize.AlignToPage = false;
        using (Bitmap b = Saved())
          Assert.True(Green(b, 10, 50));
      }
    }

    [Fact]
    public void GridMenuTogglesTheLines()
    {
      using (var w = new Window(Images.Png(200, 100, 100)))
      {
        w.Click("Grid", "Horiz/Vert grid");
        w.Click("Grid", "Diagonal grid");
        Assert.True(MainForm.GridSize.ShowGrid && MainForm.GridSize.ShowDiagonals);
        w.Click("Grid", "Horiz/Vert grid");
        Assert.False(MainForm.GridSize.ShowGrid);
        w.Click("Grid", "Customize");
        GridSetup setup = Application.OpenForms.OfType<GridSetup>().Single();
        ((CheckBox)setup.Controls.Find("ShowGridHV", true)[0]).Checked = true;
        Assert.True(MainForm.GridSize.ShowGrid);
      }
    }
  }
}
