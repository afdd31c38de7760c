/*
 * Tests the ways the main window gets an image: over HTTP, from a project file, from a PNG with a
 * size tag added at the end, from BMPs with and without a resolution, from a file that is not an
 * image, and by pasting. It also tests that settings saved on exit are read back on the next
 * start. Each test builds its window with Window, which resets the shared static state first.
 * Results are read from static members of Loaded, PrintSetup, MainForm and inksaver.
 * Dialogs.Answer closes each message box that loading raises and returns its text for the checks.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BigPrint.Tests
{
  public class FileTests
  {
    [Fact]
    public void OpensAnImageFromAnHttpAddress()
    {
      byte[] png = File.ReadAllBytes(Images.Png(320, 200, 100));
      // Listening on port 0 lets the system pick a free port. The probe is stopped again so
      // HttpListener can take that port.
      var probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      int port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      string url = "http://127.0.0.1:" + port + "/picture.png";
      var server = new HttpListener();
      server.Prefixes.Add("http://127.0.0.1:" + port + "/");
      server.Start();
      // One request is served on its own thread, because the Window constructor blocks the test
      // thread while it loads the address.
      var serve = new Thread(() =>
      {
        HttpListenerContext c = server.GetContext();
        c.Response.ContentType = "image/png";
        c.Response.OutputStream.Write(png, 0, png.Length);
        c.Response.Close();
      });
      serve.Start();
      try
      {
        Window w = null;
        // An empty list means loading from the address raised no message box.
        Assert.Empty(Dialogs.Answer(() => w = new Window(url)));
        using (w)
        {
          // Waiting up to 10 seconds confirms that the request was really served before the loaded
          // picture is checked.
          Assert.True(serve.Join(10000));
          Assert.False(Loaded.NoImageLoaded);
          Assert.Equal(new Size(320, 200), Loaded.Bitmap.Size);
          Assert.Equal(url + " - BigPrint - Eval copy", w.Form.Text);
        }
      }
      finally { server.Close(); }
    }

    [Fact]
    public void ProjectFileRestoresItsSettingsAndDropsTheStamp()
    {
      string file = Images.Project();
      Window w = null;
      var said = Dialogs.Answer(() => w = new Window(file));
      using (w)
      {
        Assert.Contains(said, m => m.Contains("Acting as full version for this file"));
        // A project file switches the evaluation stamp off, matching the "full version for this
        // file" message.
        Assert.False(PrintSetup.EvalStamping);
        Assert.True(MainForm.GridSize.ShowGrid);
        Assert.Equal(7.5, MainForm.GridSize.SpacingCm);
        Assert.Equal(UnitType.Inch, Program.UserUnitsCurrent);
        Assert.Equal(InkSaveMode.More, inksaver.InkSaverCurrent.Mode);
        Assert.True(w.Item("Ink Saver", "Lighten more").Checked);
        // Crop pixel (140,100) is image pixel (150,120), inside the red block, so it shows the
        // project's Lighten more result.
        Assert.Equal(Color.FromArgb(245, 212, 212).ToArgb(), Loaded.Processed.GetPixel(140, 100).ToArgb());
        Assert.Equal(1.2f, inksaver.InkSaverCustom.Gamma);
        Assert.True(PrintSetup.printsettings.IsLandscape);
        Assert.Equal(1.5, PrintSetup.printsettings.HorizOverlap);
        Assert.Equal(new Rectangle(10, 20, 200, 150), Loaded.CurrentCropping);
        Assert.Equal(new Size(200, 150), Loaded.Processed.Size);
        Assert.Equal(0.04, Loaded.CalCmPerPix);
        // The project's points (20,30) and (200,270) are 180 and 240 pixels apart, which gives 300
        // px. At 0.04 cm per pixel that is 12 cm, and 12 / 2.54 = 4.724 inch, shown in the
        // project's inch units.
        Assert.Equal("300.0px = 4.724 inch", w.Status("StatusBar_Cal"));
      }
    }

    /// <summary>
    /// Adds an 8-byte trailer to a 300 x 200 PNG: four letters, then the scale in ten-thousandths
    /// of a centimetre as three little-endian bytes, then a check byte. For example, 300 gives the
    /// bytes 0x2C, 0x01, 0x00, which means 0.03 cm per pixel.
    /// </summary>
    static string Tagged(int cmPerPixTimes10000, int checkShift)
    {
      byte[] png = File.ReadAllBytes(Images.Png(300, 200, 100, null, "bigprint-tagged.png"));
      byte[] tag = { (byte)'B', (byte)'i', (byte)'g', (byte)'p', (byte)cmPerPixTimes10000, (byte)(cmPerPixTimes10000 >> 8), (byte)(cmPerPixTimes10000 >> 16), 0 };
      // The check byte comes from bytes 0, 1 and 5 of the eight that stand 58 bytes from the end.
      int at = png.Length + 8 - 58;
      // Any checkShift other than 0 makes the check byte wrong, so the test can build a corrupt
      // tag.
      tag[7] = (byte)((((png[at] + png[at + 1]) ^ (png[at + 5] + 123)) + checkShift) & 0xff);
      string file = Path.Combine(Path.GetTempPath(), "bigprint-tagged.png");
      File.WriteAllBytes(file, png.Concat(tag).ToArray());
      return file;
    }

    [Fact]
    public void SizeTaggedPngSetsTheScaleUnlessTheTagIsCorrupt()
    {
      Window w = null;
      var said = Dialogs.Answer(() => w = new Window(Tagged(300, 0)));
      using (w)
      {
        Assert.Contains(said, m => m.Contains("You can print from this image using the free eval version"));
        // A valid tag sets 300 / 10000 = 0.03 cm per pixel, marks the scale as calibrated, and
        // leaves the stamp off.
        Assert.Equal(0.03, Loaded.CalCmPerPix, 9);
        Assert.Equal(Loaded.CalState.Calibrated_dpi, Loaded.Calstate);
        Assert.False(PrintSetup.EvalStamping);
      }
      said = Dialogs.Answer(() => w = new Window(Tagged(300, 1)));
      using (w)
      {
        Assert.Empty(said);
        // A corrupt tag is ignored without a message: the scale falls back to the PNG's 100 dpi
        // (2.54 / 100 cm per pixel), and the picture stays uncalibrated and stamped.
        Assert.Equal(2.54 / 100, Loaded.CalCmPerPix, 6);
        Assert.Equal(Loaded.CalState.Uncald, Loaded.Calstate);
        Assert.True(PrintSetup.EvalStamping);
      }
    }

    [Fact]
    public void BmpOpensAtItsOwnResolutionElse96Dpi()
    {
      string bmp = Path.Combine(Path.GetTempPath(), "bigprint.bmp");
      using (Bitmap b = Images.Read(Images.Png(400, 300, 100)))
        b.Save(bmp, System.Drawing.Imaging.ImageFormat.Bmp);
      byte[] file = File.ReadAllBytes(bmp);
      // Offsets 38 and 42 hold the BMP header's horizontal and vertical pixels per metre. 3937 is
      // about 100 dpi, which gives 39.4 px per cm. A value of 0 falls back to 96 dpi, which gives
      // 37.8 px per cm.
      foreach (var c in new[] { new { Ppm = 3937, Status = "39.4px = 1.00cm" }, new { Ppm = 0, Status = "37.8px = 1.00cm" } })
      {
        BitConverter.GetBytes(c.Ppm).CopyTo(file, 38);
        BitConverter.GetBytes(c.Ppm).CopyTo(file, 42);
        File.WriteAllBytes(bmp, file);
        using (var w = new Window(bmp))
        {
          Assert.Equal(c.Status, w.Status("StatusBar_Cal"));
          // Either way, the picture opens fitted to the screen.
          Assert.True(w.Item("View", "Fit to screen").Checked);
        }
      }
    }

    [Fact]
    public void FileThatIsNoImageLeavesTheWindowEmpty()
    {
      // The .png name does not make it load. The content decides, and plain text gives the
      // no-bitmap message.
      string file = Path.Combine(Path.GetTempPath(), "bigprint-text.png");
      File.WriteAllText(file, "not an image");
      Window w = null;
      var said = Dialogs.Answer(() => w = new Window(file));
      using (w)
      {
        Assert.Contains(said, m => m.Contains("File does not cointain a bitmap image"));
        Assert.True(Loaded.NoImageLoaded);
        Assert.EndsWith("(no file opened) - BigPrint - Eval copy", w.Form.Text);
      }
    }

    [Fact]
    public void PasteShowsTheBitmapOrSaysThereIsNone()
    {
      using (var w = new Window())
      using (var bitmap = new Bitmap(120, 80))
      {
        // The paste finds no bitmap, shows its message, and leaves nothing loaded.
        Assert.Contains(Dialogs.Answer(() => w.Click("File", "Paste image")), m => m.Contains("Cipboard does not cointain a bitmap"));
        Assert.True(Loaded.NoImageLoaded);
        bitmap.SetPixel(7, 5, Color.FromArgb(255, 10, 200, 30));
        // LoadImage is called through reflection with its own DataObject, so the test does not
        // depend on the system clipboard.
        Window.Call(w.Form, "LoadImage", "<clipboard>", new DataObject(DataFormats.Bitmap, bitmap));
        Assert.Equal("<clipboard> - BigPrint - Eval copy", w.Form.Text);
        Assert.Equal(new Size(120, 80), Loaded.Processed.Size);
        Assert.Equal(Color.FromArgb(255, 10, 200, 30).ToArgb(), Loaded.Processed.GetPixel(7, 5).ToArgb());
        // After a project, a pasted bitmap comes whole, with none of the project's crop.
        Dialogs.Answer(() => Window.Call(w.Form, "LoadImage", Images.Project(), null));
        Window.Call(w.Form, "LoadImage", "<clipboard>", new DataObject(DataFormats.Bitmap, bitmap));
        Assert.Equal(new Rectangle(0, 0, 120, 80), Loaded.CurrentCropping);
        Assert.Equal(new Size(120, 80), Loaded.Processed.Size);
      }
    }

    [Fact]
    public void ExitSavesTheSettingsThatTheNextStartLoads()
    {
      // The settings file lives in the user application data folder, which Window.Reset deletes.
      string config = Path.Combine(Application.UserAppDataPath, "config.xml");
      string kept = config + ".kept";
      using (var w = new Window())
      {
        MainForm.GridSize = new GridSize_t { ShowDiagonals = true, SpacingCm = 3.5 };
        Program.UserUnitsCurrent = UnitType.Mm;
        MainForm.MonitorSize = new MonitorSize_t { ValueEntered = 24, UnitsEntered = UnitType.Inch };
        PrintSetup.printsettings.VertOverlap = 2.25;
        ColorBalance.AdjustCurrent.RedMult = 1.5f;
        inksaver.InkSaverCustom.BrightOffset = 12;
        w.Click("File", "Exit");
        Assert.True(w.Form.IsDisposed);
        // The file is copied aside here because constructing the next Window calls Reset, which
        // deletes config.xml.
        File.Copy(config, kept, true);
      }
      using (var w = new Window())
      {
        // The settings are copied back and loaded by hand, since the new window has already
        // started without them.
        File.Copy(kept, config, true);
        settings.LoadSettings();
        Assert.True(MainForm.GridSize.ShowDiagonals);
        Assert.Equal(3.5, MainForm.GridSize.SpacingCm);
        Assert.Equal(UnitType.Mm, Program.UserUnitsCurrent);
        Assert.Equal(UnitType.Inch, MainForm.MonitorSize.UnitsEntered);
        Assert.Equal(2.25, PrintSetup.printsettings.VertOverlap);
        Assert.Equal(1.5f, ColorBalance.AdjustCurrent.RedMult);
        Assert.Equal(12, inksaver.InkSaverCustom.BrightOffset);
        // The loaded monitor size also reaches the menu text, which shows the restored 24.
        Assert.StartsWith("Enter monitor size (current 24", w.Item("View", "Enter monitor size").Text);
      }
    }
  }
}
