/*
 * Stores user preferences in config.xml in the per-user application data folder. LoadSettings
 * reads the XML into SettingsStruct and copies each part into the static state of MainForm,
 * inksaver, ColorBalance and PrintSetup, then puts defaults in place of zero or out-of-range
 * values. SaveSettings gathers the same state back and writes it. LoadSettings sets
 * ConfigFileName, which SaveSettings writes to, and both use MainForm.MainFormS, so the main form
 * has to exist first.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace BigPrint
{
  public class settings
    {
    /// <summary>
    /// XmlSerializer reads and writes these public fields, so a renamed field stops matching older
    /// config files.
    /// </summary>
    public struct Settings
      {
      public GridSize_t Grid;
      public InkSaverParameters_t InkSaver;
      public ColorAdjustParameters_t ColorAdjust;
      public Point WindowPos;
      public Size WindowSize;
      public UnitType Units;
      public MonitorSize_t MonitorSize;
      public PrintSetup.PrintSettings PrintSettings;
      public PrintSetup.myPageSettings_t[] PrintScaleCals;
      }

  public static Settings SettingsStruct;

  private static string ConfigFileName;

  public static void LoadSettings()
    {

    StreamReader sr=null;
    // This default is replaced by the loaded value if reading succeeds.
    SettingsStruct.Grid.SpacingCm = 12;   //start out with 12cm spacing, most people use 12, maybe 15 ruler
    try
      {
      XmlSerializer ser = new XmlSerializer(typeof(Settings));
      // The path is set before the file is opened, so SaveSettings has a target even when the file
      // is missing.
      ConfigFileName = Application.UserAppDataPath + "\\config.xml";
      sr = new StreamReader(ConfigFileName, false);
      SettingsStruct = (Settings)ser.Deserialize(sr);
      MainForm.GridSize = SettingsStruct.Grid;
      // SaveSettings writes -1 for a window the user never touched, and this X >= 0 test then
      // leaves such a window at its default place.
      if (SettingsStruct.WindowSize.Width > 0 && SettingsStruct.WindowPos.X >= 0)
        {
        MainForm.MainFormS.Location = SettingsStruct.WindowPos;
        MainForm.MainFormS.Size = SettingsStruct.WindowSize;
        }
      Program.UserUnitsCurrent = SettingsStruct.Units;
      // The loaded colour multipliers are used only if all three are nonzero.
      if (SettingsStruct.ColorAdjust.RedMult!=0 && SettingsStruct.ColorAdjust.GreenMult!=0 && SettingsStruct.ColorAdjust.BlueMult!=0)
        ColorBalance.AdjustCurrent = SettingsStruct.ColorAdjust;
      // The custom record takes the stored parameters, while only the stored mode moves to the
      // current settings. The custom record's own mode is then forced back to Custom.
      inksaver.InkSaverCustom = SettingsStruct.InkSaver;
      inksaver.InkSaverCurrent.Mode = SettingsStruct.InkSaver.Mode;
      inksaver.InkSaverCustom.Mode = InkSaveMode.Custom;
      MainForm.MonitorSize = SettingsStruct.MonitorSize;
      PrintSetup.printsettings = SettingsStruct.PrintSettings;
      PrintSetup.prevPageSettings = SettingsStruct.PrintScaleCals;
      inksaver.NewInkSaveMode(inksaver.InkSaverCurrent.Mode);
      MainForm.MainFormS.UpdateGridMenuChecks();  //update menu and grid on main image
      MainForm.MainFormS.UpdateMonitorSizeMenu();
      }
    catch (Exception)
      {
      //config is not a big deal, dont complain
      }
    finally
      {
      if (sr != null)
        sr.Close();
      }
    // These fallbacks run after both a successful and a failed load. A failure part way through
    // keeps whatever was assigned before the exception.
    if (MainForm.GridSize.SpacingCm == 0)
      MainForm.GridSize.SpacingCm = 12;
    if (MainForm.MonitorCmPerPix == 0)
      MainForm.MonitorCmPerPix = 0.03;
    if (inksaver.InkSaverCurrent.Gamma==0)
      inksaver.InkSaverCurrent.Gamma = 1;
    if (inksaver.InkSaverCurrent.FadeoutPix == 0)
      inksaver.InkSaverCurrent.FadeoutPix = 20;
    if (inksaver.InkSaverCustom.Gamma == 0)
      inksaver.InkSaverCustom.Gamma = 1;
    // Any multiplier that is zero or above 10, or test features being on, resets colour balance to
    // neutral factors of 1 with both thresholds at -1.
    if (ColorBalance.AdjustCurrent.RedMult == 0 || ColorBalance.AdjustCurrent.RedMult > 10 || ColorBalance.AdjustCurrent.GreenMult == 0 || ColorBalance.AdjustCurrent.GreenMult > 10 || ColorBalance.AdjustCurrent.BlueMult == 0 || ColorBalance.AdjustCurrent.BlueMult > 10 || Program.TestFeatures)
      {
      ColorBalance.AdjustCurrent.RedMult = 1;
      ColorBalance.AdjustCurrent.GreenMult = 1;     //keep from overwriting from previous version
      ColorBalance.AdjustCurrent.BlueMult = 1;
      ColorBalance.AdjustCurrent.BlakingThreshold = -1;
      ColorBalance.AdjustCurrent.FattenThreshold = -1;
      }
    }


  public static void SaveSettings()
    {
    SettingsStruct.Grid = MainForm.GridSize;
    SettingsStruct.InkSaver = inksaver.InkSaverCustom;
    // This mirrors LoadSettings, which reads the current mode from this field.
    SettingsStruct.InkSaver.Mode = inksaver.InkSaverCurrent.Mode;
    SettingsStruct.ColorAdjust = ColorBalance.AdjustCurrent;
    SettingsStruct.WindowPos = MainForm.MainFormS.Location;
    // Size is stored only when the window is Normal, so a minimised or maximised window keeps the
    // size that was loaded.
    if (MainForm.MainFormS.WindowState == FormWindowState.Normal)
      {
      SettingsStruct.WindowSize = MainForm.MainFormS.Size;
      SettingsStruct.WindowPos = MainForm.MainFormS.Location;
      if (!MainForm.MainFormS.InteractedWith)  //did the  user move it? if not, don't store position
        {
        SettingsStruct.WindowPos.X = -1;
        SettingsStruct.WindowPos.Y = -1;
        }
      }
    SettingsStruct.Units = Program.UserUnitsCurrent;
    SettingsStruct.MonitorSize = MainForm.MonitorSize;
    SettingsStruct.PrintSettings = PrintSetup.printsettings;
    SettingsStruct.PrintScaleCals = PrintSetup.prevPageSettings;

    StreamWriter sw = null;
    try
      {
      XmlSerializer ser = new XmlSerializer(typeof(Settings));
      // Overwrites the whole file. Unlike loading, a failure here is shown to the user.
      sw = new StreamWriter(ConfigFileName, false);
      ser.Serialize(sw, SettingsStruct);
      }
    catch (Exception e)
      {
      MessageBox.Show(e.Message);
      }
    finally
      {
      if (sw != null)
        sw.Close();      //NEED to close or it hangs !
      }
    }
  }
}
