/*
 * Runs xUnit tests against the main form through the Window harness: each test opens a window on a
 * generated PNG, clicks menus or sends keys, answers any dialogs with Dialogs.Answer, and reads
 * form fields by name with Window.Get, Set and Call. Results are checked on the static state in
 * Loaded, Program and MainForm. That state persists between tests, so a test that changes the unit
 * has to reset it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BigPrint.Tests
{
  public class ViewTests
  {
    /// <summary>
    /// DisplayScale is the zoom factor that the zoom and actual-size checks compare against.
    /// </summary>
    static float Scale(Window w)
    {
      return Window.Get<float>(w.Form, "DisplayScale");
    }

    [Fact]
    public void ZoomStaysBetweenItsLimits()
    {
      using (var w = new Window(Images.Png(400, 300, 100)))
      {
        Assert.True(w.Item("View", "Fit to screen").Checked);
        var fit = Window.Pages;
        var area = w.Form.Controls.Find("myDispArea", true)[0];
        // The fit zoom is the smaller of two ratios, display area size less 2 pixels over the
        // total page pixel size, so all pages fit in both directions.
        Assert.Equal(Math.Min((area.Width - 2) / fit.PixTotPagesWidth, (area.Height - 2) / fit.PixTotPagesHeight), Scale(w), 4);
        for (int i = 0; i < 40; i++)
          w.Click("View", "Zoom in");
        // Forty zoom-in steps would pass the cap, so this shows the scale stops at 32.
        Assert.Equal(32f, Scale(w));
        for (int i = 0; i < 80; i++)
          w.Key('-');
        // Eighty '-' presses likewise stop at the lower limit of 0.02.
        Assert.Equal(0.02f, Scale(w));
        w.Key('3');
        Assert.Equal(3f, Scale(w));
        w.Key('+');
        // '+' from 3 multiplies by 1.25, giving 3.75.
        Assert.Equal(3.75f, Scale(w), 4);
        Window.Call(w.Form, "myDisplay_MouseWheel", null, new MouseEventArgs(MouseButtons.None, 0, 0, 0, -120));
        // One wheel notch down (delta -120) scales by 380/500, so 3.75 becomes 2.85.
        Assert.Equal(3.75f * 380 / 500, Scale(w), 4);
        w.Click("View", "1:1");
        Assert.Equal(1f, Scale(w));
      }
    }

    [Fact]
    public void ActualSizeNeedsTheMonitorSize()
    {
      using (var w = new Window(Images.Png(400, 300, 100)))
      {
        Assert.Contains(Dialogs.Answer(() => w.Click("View", "Actual size")), m => m.Contains("you must enter the monitor size"));
        // With no monitor size entered, the scale falls back to 0.03 cm per screen pixel. At
        // 2.54/100 cm per image pixel that is about 0.847.
        Assert.Equal((float)(Loaded.CalCmPerPix / 0.03), Scale(w), 4);

        Dialogs.Answer(() => w.Click("View", "Enter monitor size"), Dialogs.Number("24", "Inch"));
        Rectangle screen = Screen.PrimaryScreen.Bounds;
        // The 24 inch diagonal is 60.96 cm, spread over the screen's diagonal in pixels. A
        // 1920x1080 screen gives about 0.0277 cm per pixel.
        Assert.Equal(24 * 2.54 / Math.Sqrt(screen.Width * screen.Width + screen.Height * screen.Height), MainForm.MonitorCmPerPix, 9);
        Assert.Equal("Enter monitor size (current 24\")", w.Item("View", "Enter monitor size").Text);
        // Entering the monitor size in inches leaves the user unit at Cm, unlike the image
        // resolution dialog.
        Assert.Equal(UnitType.Cm, Program.UserUnitsCurrent);

        Assert.Empty(Dialogs.Answer(() => w.Click("View", "Actual size")));
        Assert.Equal((float)(Loaded.CalCmPerPix / MainForm.MonitorCmPerPix), Scale(w), 4);
      }
    }

    [Fact]
    public void DistancesShowInTheChosenUnit()
    {
      // 30.48 cm is exactly 12 inches. Each unit has a long and a shorter, rounded form, and
      // Unknown prints "???".
      var expected = new[]
      {
        new { Unit = UnitType.Cm, Long = "30.48cm", Short = "30.5cm" },
        new { Unit = UnitType.Mm, Long = "304.8mm", Short = "305mm" },
        new { Unit = UnitType.Inch, Long = "12.000 inch", Short = "12.00\"" },
        new { Unit = UnitType.Unknown, Long = "???", Short = "???" },
      };
      foreach (var e in expected)
      {
        Program.UserUnitsCurrent = e.Unit;
        Assert.Equal(e.Long, Program.FormatDist(30.48));
        Assert.Equal(e.Short, Program.FormatDistShort(30.48));
      }
      // UserUnitsCurrent is static, so it is reset for the other tests.
      Program.UserUnitsCurrent = UnitType.Cm;
    }

    [Fact]
    public void UnitsMenuChangesTheStatusTexts()
    {
      using (var w = new Window(Images.Png(400, 300, 100)))
      {
        w.Click("View", "Units", "Inches");
        Assert.Equal(UnitType.Inch, Program.UserUnitsCurrent);
        // This image is calibrated at 100 pixels per inch, so its 400x300 pixels show as 4x3
        // inches.
        Assert.Equal("100.0px = 1.000 inch", w.Status("StatusBar_Cal"));
        Assert.Equal("Image: 4.000 inch x 3.000 inch  ", w.Status("StatusBar_selection"));
      }
    }

    /// <summary>
    /// Sets both calibration points and sets DraggingCalPoint to 1, so the next MouseUp call
    /// completes the calibration as if the mouse were released.
    /// </summary>
    static void PlacePoints(Window w, PointF a, PointF b)
    {
      Loaded.CalPoint[0] = a;
      Loaded.CalPoint[1] = b;
      Window.Set(w.Form, "DraggingCalPoint", 1);
    }

    [Fact]
    public void CalibrationByDistanceAndItsRefusals()
    {
      // Long and thin: 180 cm over 300 pixels makes it 1200 cm long but only 14400 cm² in area.
      using (var w = new Window(Images.Png(2000, 20, 100)))
      {
        w.Click("Image", "Calibrate scale by distance");
        PlacePoints(w, new PointF(10, 10), new PointF(310, 10));
        Dialogs.Answer(() => Window.Call(w.Form, "myDisplay_MouseUp", null, null), Dialogs.Number("10", "cm"));
        // 10 cm over 300 pixels is about 0.0333 cm per pixel.
        Assert.Equal(10.0 / 300, Loaded.CalCmPerPix, 9);
        Assert.Equal(Loaded.CalState.Calibrated_dist, Loaded.Calstate);

        w.Click("Image", "Calibrate scale by distance");
        PlacePoints(w, new PointF(20, 15), new PointF(320, 15));
        var said = Dialogs.Answer(() => Window.Call(w.Form, "myDisplay_MouseUp", null, null), Dialogs.Number("180", "cm"));
        // 180 cm over 300 pixels is 0.6 cm per pixel, which makes the image too large to print. It
        // is refused, and the scale, status text and first point stay as they were.
        Assert.Single(said, m => m.Contains("too many pages"));
        Assert.Equal(10.0 / 300, Loaded.CalCmPerPix, 9);
        Assert.Equal("300.0px = 10.00cm", w.Status("StatusBar_Cal"));
        Assert.Equal(new PointF(10, 10), Loaded.CalPoint[0]);
        // The accepted distance came back with its points, so a drag rescales from it.
        Loaded.CalPoint[1] = new PointF(210, 10);
        Window.Set(w.Form, "DraggingCalPoint", 1);
        Window.Call(w.Form, "myDisplay_MouseUp", null, null);
        // The 10 cm distance now covers 200 pixels, giving 0.05 cm per pixel.
        Assert.Equal(10.0 / 200, Loaded.CalCmPerPix, 9);
        Assert.Equal(10.0, Loaded.CalDistCm, 9);

        w.Click("Image", "Calibrate scale by distance");
        PlacePoints(w, new PointF(10, 10), new PointF(310, 10));
        // A distance dialog answered with no values leaves the form in measure mode, with its menu
        // item checked until clicked again.
        Dialogs.Answer(() => Window.Call(w.Form, "myDisplay_MouseUp", null, null));
        Assert.True(Loaded.MeasureMode);
        Assert.True(w.Item("Image", "Measure image").Checked);
        w.Click("Image", "Measure image");
        Assert.False(Loaded.MeasureMode);

        w.Click("Image", "Calibrate scale by distance");
        PlacePoints(w, new PointF(10, 10), new PointF(30, 10));
        // Points 20 pixels apart are refused. The distance is marked invalid, but the earlier
        // scale is kept.
        said = Dialogs.Answer(() => Window.Call(w.Form, "myDisplay_MouseUp", null, null));
        Assert.Contains(said, m => m.Contains("Not enough distance between points"));
        Assert.False(Loaded.CalDistValid);
        Assert.Equal(10.0 / 200, Loaded.CalCmPerPix, 9);
      }
    }

    [Fact]
    public void ResolutionAndPixelPitchAreEnteredPerUnit()
    {
      using (var w = new Window(Images.Png(400, 300, 100)))
      {
        string title = null;
        Dialogs.Answer(() => w.Click("Image", "Enter image resolution"), f => { title = f.Text; Dialogs.Number("50", "Inch")(f); });
        Assert.Equal("Enter pixels per unit", title);
        // 50 pixels per inch is 2.54/50 = 0.0508 cm per pixel, and the user unit switches to the
        // unit chosen in the dialog.
        Assert.Equal(2.54 / 50, Loaded.CalCmPerPix, 9);
        Assert.Equal(UnitType.Inch, Program.UserUnitsCurrent);

        Dialogs.Answer(() => w.Click("Image", "Enter pixel pitch"), f => { title = f.Text; Dialogs.Number("0.5", "mm")(f); });
        Assert.Equal("Enter pixel pitch", title);
        // A 0.5 mm pitch is 0.05 cm per pixel. This entry and the resolution entry both end in the
        // Calibrated_dpi state.
        Assert.Equal(0.05, Loaded.CalCmPerPix, 9);
        Assert.Equal(UnitType.Mm, Program.UserUnitsCurrent);
        Assert.Equal(Loaded.CalState.Calibrated_dpi, Loaded.Calstate);
      }
    }

    [Fact]
    public void CropAndUndoMoveTheCalibrationPointsAlong()
    {
      using (var w = new Window(Images.Png(400, 300, 100)))
      {
        Assert.Contains(Dialogs.Answer(() => w.Click("Image", "Crop")), m => m.Contains("You must select an area before cropping"));
        Loaded.CalPoint[0] = new PointF(100, 100);
        Loaded.CalPoint[1] = new PointF(300, 200);
        // The corners are given in reverse order, and the crop normalizes them to (50,40) with
        // size 200x100. The first point moves by (-50,-40) to (50,60).
        Loaded.SelectPoints = new Loaded.SelPoints_t { x1 = 250, y1 = 140, x2 = 50, y2 = 40, Active = true };
        w.Click("Image", "Crop");
        Assert.Equal(new Rectangle(50, 40, 200, 100), Loaded.CurrentCropping);
        Assert.Equal(new Size(200, 100), Loaded.Processed.Size);
        Assert.Equal(new PointF(50, 60), Loaded.CalPoint[0]);

        Loaded.SelectPoints = new Loaded.SelPoints_t { x1 = 10, y1 = 10, x2 = 110, y2 = 60, Active = true };
        w.Click("Image", "Crop");
        // The second crop is measured inside the first, so its offset (10,10) becomes (60,50) in
        // the original image, and the point moves to (40,50).
        Assert.Equal(new Rectangle(60, 50, 100, 50), Loaded.CurrentCropping);
        Assert.Equal(new PointF(40, 50), Loaded.CalPoint[0]);

        // Each undo restores the previous crop and its points, one level at a time. After the last
        // undo the menu item is disabled.
        w.Click("Image", "Undo crop");
        Assert.Equal(new Rectangle(50, 40, 200, 100), Loaded.CurrentCropping);
        Assert.Equal(new PointF(50, 60), Loaded.CalPoint[0]);
        w.Click("Image", "Undo crop");
        Assert.Equal(new Rectangle(0, 0, 400, 300), Loaded.CurrentCropping);
        Assert.Equal(new PointF(300, 200), Loaded.CalPoint[1]);
        Assert.False(w.Item("Image", "Undo crop").Enabled);

        Loaded.SelectPoints = new Loaded.SelPoints_t { x1 = 10, y1 = 10, x2 = 110, y2 = 60, Active = true };
        // Setting SelectPoints directly doesn't refresh the status bar, so the refresh is called
        // here.
        Window.Call(w.Form, "UpdateSelectionStatusBar");
        Assert.StartsWith("Selected: ", w.Status("StatusBar_selection"));
        // Escape (27) drops the selection, and the status bar goes back to describing the whole
        // image.
        w.Key((char)27);
        Assert.False(Loaded.SelectPoints.Active);
        Assert.StartsWith("Image: ", w.Status("StatusBar_selection"));
      }
    }
  }
}
