using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xunit;

// Mono's static state is shared by all forms: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BigPrint.Tests
{
  /// <summary>
  /// Starts the main window as Program.Main does (licence check first, then the form and its
  /// Load), from a clean slate, and closes it again.
  /// </summary>
  sealed class Window : IDisposable
  {
    public readonly MainForm Form;

    public Window(string file = null)
    {
      Reset();
      Verify.CheckSignature();
      // No window manager activates the window under Xvfb; the message is off for sure.
      Verify.Licensee.ShowMessage = false;
      Form = new MainForm(file);
      Form.Show();
      Application.DoEvents();
    }

    /// <summary>No saved settings, and the shared state as a new process has it.</summary>
    public static void Reset()
    {
      File.Delete(Path.Combine(Application.UserAppDataPath, "config.xml"));
      MainForm.GridSize = default(GridSize_t);
      MainForm.MonitorSize = default(MonitorSize_t);
      MainForm.MonitorCmPerPix = 0;
      Loaded.Calstate = Loaded.CalState.Uncald;
      Program.UserUnitsCurrent = UnitType.Cm;
      PrintSetup.printsettings = default(PrintSetup.PrintSettings);
      PrintSetup.CurrentPrintSettings = null;
      PrintSetup.prevPageSettings = null;
      typeof(PrintSetup).GetField("myPageSettings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, default(PrintSetup.myPageSettings_t));
      ColorBalance.AdjustCurrent = default(ColorAdjustParameters_t);
      inksaver.InkSaverCurrent = inksaver.InkSaverCustom = default(InkSaverParameters_t);
      Loaded.StateToRestore = default(Loaded.ImageSaveState_t);
      Loaded.CalDistCm = Loaded.CalDistPx = 0;
      Loaded.SelectPoints = default(Loaded.SelPoints_t);
    }

    /// <summary>The menu item down the path, each step matched by the start of its text.</summary>
    public ToolStripMenuItem Item(params string[] menuPath)
    {
      ToolStripItemCollection items = Form.MainMenuStrip.Items;
      ToolStripMenuItem item = null;
      foreach (string text in menuPath)
      {
        item = items.OfType<ToolStripMenuItem>().First(i => i.Text.Replace("&", "").StartsWith(text, StringComparison.Ordinal));
        items = item.DropDownItems;
      }
      return item;
    }

    /// <summary>The text of the status bar item of that name.</summary>
    public string Status(string name)
    {
      return Form.Controls.OfType<StatusStrip>().Single().Items[name].Text;
    }

    public void Click(params string[] menuPath)
    {
      Item(menuPath).PerformClick();
      Application.DoEvents();
    }

    public void Key(char c)
    {
      Call(Form, "MainForm_KeyPress", null, new KeyPressEventArgs(c));
    }

    public static PageEdgesPx Pages
    {
      get { return (PageEdgesPx)typeof(MainForm).GetField("PageEdges", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
    }

    public void Dispose()
    {
      foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != Form).ToArray())
        f.Close();
      if (!Form.IsDisposed)
        Form.Close();
      Form.Dispose();
      Application.DoEvents();
    }

    public static T Get<T>(object o, string name)
    {
      return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    public static void Set(object o, string name, object value)
    {
      o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
    }

    public static object Call(object o, string name, params object[] args)
    {
      return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
    }
  }

  static class Dialogs
  {
    /// <summary>
    /// Runs the action while a timer answers each modal window that opens: message boxes are
    /// closed and their texts returned; any other window goes to the answer.
    /// </summary>
    public static List<string> Answer(Action action, Action<Form> answer = null)
    {
      var said = new List<string>();
      var timer = new Timer { Interval = 50 };
      timer.Tick += (s, e) =>
      {
        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
        {
          if (f.GetType().Name == "MessageBoxForm")
          {
            said.Add(f.Text + ": " + f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
            f.Close();
          }
          else if (answer != null)
            answer(f);
          else
            f.Close();
        }
      };
      timer.Start();
      try { action(); }
      finally { timer.Dispose(); }
      return said;
    }

    /// <summary>Types the text into the number dialog, picks the unit and presses OK.</summary>
    public static Action<Form> Number(string text, string unit)
    {
      return f =>
      {
        f.Controls.Find("Distance", true)[0].Text = text;
        ((RadioButton)f.Controls.Find(unit, true)[0]).Checked = true;
        ((Button)f.Controls.Find("Ok", true)[0]).PerformClick();
      };
    }
  }

  static class Images
  {
    /// <summary>Writes a PNG of the given size and resolution, white with the drawing on it.</summary>
    public static string Png(int w, int h, float dpi, Action<Graphics> draw = null, string name = null)
    {
      string path = Path.Combine(Path.GetTempPath(), name ?? ("bigprint-" + Guid.NewGuid().ToString("N") + ".png"));
      using (var b = new Bitmap(w, h, PixelFormat.Format32bppRgb))
      {
        b.SetResolution(dpi, dpi);
        using (Graphics g = Graphics.FromImage(b))
        {
          g.Clear(Color.White);
          if (draw != null) draw(g);
        }
        b.Save(path, ImageFormat.Png);
      }
      // Mono writes no resolution into a PNG: a pHYs chunk goes in after the header.
      byte[] png = File.ReadAllBytes(path);
      int ppm = (int)Math.Round(dpi / 0.0254);
      var chunk = new byte[21];
      Put(chunk, 0, 9);
      System.Text.Encoding.ASCII.GetBytes("pHYs").CopyTo(chunk, 4);
      Put(chunk, 8, ppm);
      Put(chunk, 12, ppm);
      chunk[16] = 1;
      Put(chunk, 17, (int)Crc(chunk, 4, 13));
      File.WriteAllBytes(path, png.Take(33).Concat(chunk).Concat(png.Skip(33)).ToArray());
      return path;
    }

    static void Put(byte[] b, int at, int v)
    {
      for (int k = 0; k < 4; k++)
        b[at + k] = (byte)(v >> (24 - 8 * k));
    }

    static uint Crc(byte[] b, int from, int count)
    {
      uint c = 0xffffffff;
      for (int i = from; i < from + count; i++)
      {
        c ^= b[i];
        for (int k = 0; k < 8; k++)
          c = (c & 1) != 0 ? 0xedb88320 ^ (c >> 1) : c >> 1;
      }
      return ~c;
    }

    /// <summary>
    /// A project file: a 400 x 300 image with a mid-red block at 50,50 (200 x 150), then its
    /// settings (crop 10,20 200 x 150, Lighten more, grid, inches, landscape).
    /// </summary>
    public static string Project()
    {
      byte[] png = File.ReadAllBytes(Png(400, 300, 100, g => g.FillRectangle(new SolidBrush(Color.FromArgb(200, 30, 30)), 50, 50, 200, 150)));
      var project = new Loaded.Settings();
      project.Grid = new GridSize_t { ShowGrid = true, SpacingCm = 7.5 };
      project.Units = UnitType.Inch;
      project.InkSaver = new InkSaverParameters_t { Mode = InkSaveMode.More, Gamma = 1.2f };
      project.PrintSettings = new PrintSetup.PrintSettings { IsLandscape = true, HorizOverlap = 1.5 };
      project.Image = new Loaded.ImageSaveState_t { CurrentCropping = new Rectangle(10, 20, 200, 150), CalCmPerPix = 0.04, CalDistCm = 12, Point0 = new PointF(20, 30), Point1 = new PointF(200, 270), Valid = true };
      string file = Path.Combine(Path.GetTempPath(), "bigprint-project.bpf");
      using (var s = new FileStream(file, FileMode.Create))
      {
        s.Write(png, 0, png.Length);
        s.Write(new byte[] { 13, 10, 13, 10 }, 0, 4);
        int at = (int)s.Position;
        new XmlSerializer(typeof(Loaded.Settings)).Serialize(s, project);
        s.Write(new byte[] { (byte)'B', (byte)'i', (byte)'g', (byte)'r', (byte)at, (byte)(at >> 8), (byte)(at >> 16), (byte)(at >> 24) }, 0, 8);
      }
      return file;
    }

    /// <summary>Four colour quarters: red, green on top, blue, yellow below.</summary>
    public static void Quarters(Graphics g, int w, int h)
    {
      g.FillRectangle(Brushes.Red, 0, 0, w / 2, h / 2);
      g.FillRectangle(Brushes.Lime, w / 2, 0, w - w / 2, h / 2);
      g.FillRectangle(Brushes.Blue, 0, h / 2, w / 2, h - h / 2);
      g.FillRectangle(Brushes.Yellow, w / 2, h / 2, w - w / 2, h - h / 2);
    }

    public static Bitmap Read(string path)
    {
      using (var s = new MemoryStream(File.ReadAllBytes(path)))
        return new Bitmap(s);
    }
  }
}
