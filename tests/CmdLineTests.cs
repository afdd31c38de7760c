using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Xunit;

namespace BigPrint.Tests
{
  public class CmdLineTests
  {
    static string Run(params string[] args)
    {
      Window.Reset();
      Verify.CheckSignature();
      MainForm.MainFormS = null;
      TextWriter console = Console.Out;
      var said = new StringWriter();
      Console.SetOut(said);
      try { MainForm.CmdLineMode(args); }
      finally { Console.SetOut(console); }
      return said.ToString();
    }

    static string Out()
    {
      return Path.Combine(Path.GetTempPath(), "bigprint-out-" + Guid.NewGuid().ToString("N") + ".png");
    }

    // Every level of red, green and blue across the picture.
    static void Ramps(Graphics g, Rectangle r)
    {
      using (var b = new LinearGradientBrush(r, Color.FromArgb(0, 255, 10), Color.FromArgb(255, 0, 245), 0f))
        g.FillRectangle(b, r.X, r.Y, r.Width, r.Height / 2);
      using (var b = new LinearGradientBrush(r, Color.Black, Color.FromArgb(200, 160, 120), 90f))
        g.FillRectangle(b, r.X, r.Y + r.Height / 2, r.Width, r.Height - r.Height / 2);
    }

    static void SamePixels(Bitmap want, Point at, Bitmap got)
    {
      for (int y = 0; y < got.Height; y++)
        for (int x = 0; x < got.Width; x++)
          Assert.Equal(want.GetPixel(x + at.X, y + at.Y).ToArgb(), got.GetPixel(x, y).ToArgb());
    }

    [Fact]
    public void WritesTheImageUnchanged()
    {
      string input = Images.Png(300, 256, 100, g => Ramps(g, new Rectangle(0, 0, 300, 256))), output = Out();
      Run("-cl", input, output);
      using (Bitmap want = Images.Read(input), got = Images.Read(output))
      {
        Assert.Equal(want.Size, got.Size);
        SamePixels(want, Point.Empty, got);
      }
    }

    [Fact]
    public void AutoCropKeepsTheContentBox()
    {
      var box = new Rectangle(50, 40, 300, 220);
      string input = Images.Png(400, 300, 100, g => Ramps(g, box)), output = Out();
      Assert.Contains("Auto-crop", Run("-cl", input, "acrop", output));
      Assert.Equal(box, Loaded.CurrentCropping);
      using (Bitmap want = Images.Read(input), got = Images.Read(output))
      {
        Assert.Equal(box.Size, got.Size);
        SamePixels(want, box.Location, got);
      }
    }

    [Fact]
    public void ColorsTurnsACastNeutralOverTheCrop()
    {
      var box = new Rectangle(30, 20, 200, 150);
      string input = Images.Png(260, 190, 100, g =>
      {
        using (var b = new LinearGradientBrush(box, Color.FromArgb(60, 48, 36), Color.FromArgb(250, 200, 150), 45f))
          g.FillRectangle(b, box);
      }), output = Out();
      Run("-cl", input, "acrop", "colors", output);
      using (Bitmap got = Images.Read(output))
      {
        Assert.Equal(box.Size, got.Size);
        double r = 0, gr = 0, b = 0;
        for (int y = 0; y < got.Height; y++)
          for (int x = 0; x < got.Width; x++)
          {
            Color c = got.GetPixel(x, y);
            r += c.R; gr += c.G; b += c.B;
          }
        int n = got.Width * got.Height;
        Assert.InRange(Math.Abs(r - gr) / n, 0, 2);
        Assert.InRange(Math.Abs(gr - b) / n, 0, 2);
        Assert.InRange(Math.Abs(r - b) / n, 0, 2);
      }
    }

    [Fact]
    public void AloneItPrintsTheSyntax()
    {
      Assert.StartsWith("Syntas: bigprint -cl infile", Run("-cl"));
    }
  }
}
