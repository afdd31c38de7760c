/*
 * Runs the program's command-line mode in the same process and checks the pictures it writes. Run
 * resets the shared static state the way a new process has it, runs MainForm.CmdLineMode with
 * Console.Out redirected, and returns what was printed. WritesPart builds the arguments as "-cl",
 * the input, the steps and then the output, and compares the written picture pixel for pixel with
 * one rectangle of the input. The tests cover a plain copy, auto-crop, colour balance, a file that
 * holds no image, a project file, and the syntax text printed when no output is given.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using Xunit;

namespace BigPrint.Tests
{
  public class CmdLineTests
  {
    static string Run(params string[] args)
    {
      Window.Reset();
      Verify.CheckSignature();
      // Clears the form reference and the last processed image left by an earlier test, so the
      // command-line run starts from nothing loaded.
      MainForm.MainFormS = null;
      Loaded.Processed = null;
      TextWriter console = Console.Out;
      var said = new StringWriter();
      Console.SetOut(said);
      // The finally block puts the real console writer back even if the mode throws, so later
      // tests do not write into this run's buffer.
      try { MainForm.CmdLineMode(args); }
      finally { Console.SetOut(console); }
      return said.ToString();
    }

    static string Out()
    {
      // A GUID makes a new file name on each call, so one test's output never overwrites
      // another's.
      return Path.Combine(Path.GetTempPath(), "bigprint-out-" + Guid.NewGuid().ToString("N") + ".png");
    }

    // Every level of red, green and blue across the picture.
    static void Ramps(Graphics g, Rectangle r)
    {
      // The top half fades red up and green down from left to right. The bottom half fades down
      // from black. Its height is r.Height - r.Height / 2, so odd heights lose no row: 255 splits
      // into 127 and 128.
      using (var b = new LinearGradientBrush(r, Color.FromArgb(0, 255, 10), Color.FromArgb(255, 0, 245), 0f))
        g.FillRectangle(b, r.X, r.Y, r.Width, r.Height / 2);
      using (var b = new LinearGradientBrush(r, Color.Black, Color.FromArgb(200, 160, 120), 90f))
        g.FillRectangle(b, r.X, r.Y + r.Height / 2, r.Width, r.Height - r.Height / 2);
    }

    /// <summary>Runs the steps on the input; the output must be the part of it, pixel for pixel.</summary>
    static string WritesPart(string input, Rectangle part, params string[] steps)
    {
      string output = Out();
      // For example, steps "acrop" give the arguments -cl, the input, acrop and the output, in
      // that order.
      string said = Run(new[] { "-cl", input }.Concat(steps).Concat(new[] { output }).ToArray());
      using (Bitmap want = Images.Read(input), got = Images.Read(output))
      {
        Assert.Equal(part.Size, got.Size);
        for (int y = 0; y < got.Height; y++)
          for (int x = 0; x < got.Width; x++)
            Assert.Equal(want.GetPixel(x + part.X, y + part.Y).ToArgb(), got.GetPixel(x, y).ToArgb());
      }
      return said;
    }

    [Fact]
    public void WritesTheImageUnchanged()
    {
      var whole = new Rectangle(0, 0, 300, 256);
      // With no steps and the whole picture as the part, the output must be the input unchanged.
      WritesPart(Images.Png(300, 256, 100, g => Ramps(g, whole)), whole);
    }

    [Fact]
    public void AutoCropKeepsTheContentBox()
    {
      var box = new Rectangle(50, 40, 300, 220);
      // The ramps fill only the box on a white 400 x 300 picture, so auto-crop must cut exactly
      // that box, and its console text must mention the crop.
      Assert.Contains("Auto-crop", WritesPart(Images.Png(400, 300, 100, g => Ramps(g, box)), box, "acrop"));
      // The crop the mode chose is kept in the static Loaded.CurrentCropping, where the test can
      // read it after the run.
      Assert.Equal(box, Loaded.CurrentCropping);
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
      // Colour balance runs after auto-crop, so it works only on the warm gradient and not on the
      // white margin.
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
        // Each check divides the summed channel difference by the pixel count: n = 200 x 150 =
        // 30000. The average per pixel must be within 2 levels for the crop to count as neutral.
        Assert.InRange(Math.Abs(r - gr) / n, 0, 2);
        Assert.InRange(Math.Abs(gr - b) / n, 0, 2);
        Assert.InRange(Math.Abs(r - b) / n, 0, 2);
      }
      // Pure red averages zero in green and blue: their multipliers stop at the sliders' 4.0,
      // so those channels stay dark.
      Run("-cl", Images.Png(40, 30, 100, g => g.Clear(Color.Red)), "colors", output);
      using (Bitmap got = Images.Read(output))
        Assert.Equal(Color.FromArgb(63, 0, 0).ToArgb(), got.GetPixel(20, 15).ToArgb());
      Assert.Equal(4f, ColorBalance.AdjustCurrent.GreenMult);
    }

    [Fact]
    public void FileThatIsNoImageGivesTheMessageAndAnEmptyPicture()
    {
      string input = Path.Combine(Path.GetTempPath(), "bigprint-text.png"), output = Out();
      File.WriteAllText(input, "not an image");
      Assert.Contains(Dialogs.Answer(() => Run("-cl", input, output)), m => m.Contains("File does not cointain a bitmap image"));
      // Even when loading fails, an output file is still written, and it holds a 1 x 1 picture.
      using (Bitmap got = Images.Read(output))
        Assert.Equal(new Size(1, 1), got.Size);
    }

    [Fact]
    public void ProjectFileGivesItsCropWithItsInkSaving()
    {
      string output = Out();
      // The project's crop starts at 10,20, so output (140,100) is image pixel (150,120). That
      // pixel lies inside the 200,30,30 block drawn at 50,50. The expected colour is lighter
      // because the project's Lighten more ink saving has been applied.
      Assert.Contains(Dialogs.Answer(() => Run("-cl", Images.Project(), output)), m => m.Contains("Acting as full version for this file"));
      using (Bitmap got = Images.Read(output))
      {
        Assert.Equal(new Size(200, 150), got.Size);
        Assert.Equal(Color.FromArgb(245, 212, 212).ToArgb(), got.GetPixel(140, 100).ToArgb());
      }
    }

    [Fact]
    public void WithoutAnOutputItPrintsTheSyntax()
    {
      // The syntax text comes both with no arguments after -cl and with an input but no output.
      Assert.StartsWith("Syntas: bigprint -cl infile", Run("-cl"));
      string input = Images.Png(30, 20, 100);
      byte[] before = File.ReadAllBytes(input);
      Assert.StartsWith("Syntas: bigprint -cl infile", Run("-cl", input));
      // The input's bytes are compared before and after, so printing the syntax must leave the
      // input file untouched.
      Assert.Equal(before, File.ReadAllBytes(input));
    }
  }
}
