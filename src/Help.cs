using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;


namespace BigPrint
{
public class Help
  {
  //popup help for specific file
  public static void PopupHtml(string FileName)   //FILE is .htm file to open
    {
    string HelpFile = Application.StartupPath + "\\help\\" + FileName;  //case variations can screw up

    try
      {
      if (Verify.Licensee.IsFullVersion && File.Exists(HelpFile))
        System.Diagnostics.Process.Start(HelpFile);   //full version with help
      else
        System.Diagnostics.Process.Start("http://bigprint-home.example/bigprint/help-" + Program.MajorVersion + "/" + FileName);  //shareware or full without help
      }
    catch 
      {
      MessageBox.Show(MainForm.MainFormS, "Unable to start web browser for help", "Bigprint", MessageBoxButtons.OK, MessageBoxIcon.Stop);
      }
    }

public static void CheckUpdates()
  {
  // The licence transaction parameter and full version are passed so the update page can respond
  // to them.
  System.Diagnostics.Process.Start("http://bigprint-home.example/bigprint/update.html?" + Verify.Licensee.TxnParm + ",v=" + Program.FullVersion);
  }

  public static void Buy()
  {
  System.Diagnostics.Process.Start("http://bigprint-home.example/bigprint");
  }
  }
}
