/*
 * Starts the program and holds shared unit helpers. Main checks the licence, sets up rendering,
 * may update the shell file association, then either runs command-line mode or opens the main form
 * with an optional file. The distance helpers read the shared UserUnitsCurrent, which settings
 * loading assigns.
 */
using System;
using System.Windows.Forms;
using System.IO;


namespace BigPrint
{
static class Program
  {
  static MainForm MainformInstance;

  public static string FullVersion = Application.ProductVersion;
  /// <summary>
  /// Takes the text before the first dot of the product version.
  /// </summary>
  public static string MajorVersion = Application.ProductVersion.Split('.')[0];   //first part of the number, this is the output version number

  public static bool TestFeatures = false;
  public static UnitType UserUnitsCurrent = UnitType.Cm;
  [STAThread]
  static void Main(string[] Args)
    {
    // This must come before AssociateIfAppropriate and any help call, because those read
    // Verify.Licensee.IsFullVersion, which is filled in here.
    Verify.CheckSignature();
    Application.EnableVisualStyles();
    Application.SetCompatibleTextRenderingDefault(false);
    FileAssociation.AssociateIfAppropriate();

    string filename = null;
    /* we cant stick with just one instance, some people like myltimple app instances very much */
    if (Args.Length >= 1)
      {
      // "-cl" as the first argument passes every argument to command-line mode and exits without
      // opening the main form.
      if (Args[0] == "-cl")
        {
        MainForm.CmdLineMode(Args);
        return;
        }

      filename = Args[0];
      // A bare file name with no directory part gets the current directory put in front of it.
      if (Path.GetDirectoryName(filename) == "")
        filename = Directory.GetCurrentDirectory() + "\\" + filename;     //need full path for proper icon thingy on windows
      }

    MainformInstance = new MainForm(filename);
    Application.Run(MainformInstance);
    }

  /// <summary>
  /// Gives centimetres per one unit, so Inch gives 2.54; any other value falls back to 1.0.
  /// </summary>
  public static double UnitSize(UnitType Unit)  //return cm in units
    {
    switch (Unit)
      {
      case UnitType.Cm:
        return(1.0);
      case UnitType.Mm:
        return (0.1);
      case UnitType.Inch:
        return (2.54);
      }
    return (1.0);
    }

  /// <summary>
  /// Converts from centimetres into the current unit. For example, 5.08 cm shows as "5.08cm",
  /// "50.8mm" or "2.000 inch".
  /// </summary>
  public static string FormatDist(double DistanceCm)
    {
    string output;
    switch (UserUnitsCurrent)
      {
      case UnitType.Cm:
        output = String.Format("{0:0.00}cm", DistanceCm);
        break;
      case UnitType.Mm:
        output = String.Format("{0:0.0}mm", DistanceCm*10);
        break;
      case UnitType.Inch:
        output = String.Format("{0:0.000} inch", DistanceCm/2.54);
        break;
      default:
        output = "???";
        break;
      }
    return (output);
    }

  /// <summary>
  /// Uses one fewer decimal than FormatDist and a quote mark for inches, so 5.08 cm shows as 2.00".
  /// </summary>
  public static string FormatDistShort(double DistanceCm)
    {
    string output;
    switch (UserUnitsCurrent)
      {
      case UnitType.Cm:
        output = String.Format("{0:0.0}cm", DistanceCm);
        break;
      case UnitType.Mm:
        output = String.Format("{0:0}mm", DistanceCm * 10);
        break;
      case UnitType.Inch:
        output = String.Format("{0:0.00}\"", DistanceCm / 2.54);
        break;
      default:
        output = "???";
        break;
      }
    return (output);
    }
  //range limit an integer
  public static int RangeLimit(int value, int min, int max)
    {
    // If min is greater than max, the second test wins and the result is max.
    if (value < min)
      value = min;
    if (value > max)
      value = max;
    return (value);
    }
  }
}
