using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;
using System.Windows.Forms;

namespace BigPrint
{
  public class FileAssociation
    {
    [DllImport("Kernel32.dll")]
    static extern uint GetShortPathName(string lpszLongPath,  [Out]  StringBuilder lpszShortPath, uint cchBuffer);


    /// <summary>
    /// Links .bpf files to the BigPrint type, and points its icon and open command at short paths.
    /// Any registry error is swallowed, so the association is left unchanged.
    /// </summary>
    static void DoAssociate(string icon, string application)  //doas actual shell association
      {
      try
        {
        using (RegistryKey association = Registry.ClassesRoot.CreateSubKey(".bpf"))
          association.SetValue("", "BigPrint");
        RegistryKey filetype;

        using (filetype = Registry.ClassesRoot.CreateSubKey("BigPrint"))
          {
          filetype.SetValue("", "BigPrint Program");
          using (RegistryKey icon2 = filetype.CreateSubKey("DefaultIcon"))
            icon2.SetValue("", ToShortPathName(icon));
          // The short path has no spaces, which lets OldPath recover it by splitting on the first
          // space.
          using (RegistryKey open = filetype.CreateSubKey(@"Shell\Open\Command"))
            open.SetValue("", ToShortPathName(application) + " \"%1\"");
          }
        }
      catch
        {
        Debug.Print("could not associate");
        }
      }

    //returns path of the existing association
    static string OldPath()
      {
      RegistryKey filetype = Registry.ClassesRoot.OpenSubKey("BigPrint", false);
      if (filetype == null)
        return (null);

      using (RegistryKey programkey = filetype)
        filetype = programkey.OpenSubKey(@"Shell\Open\Command");
      if (filetype == null)
        return (null);
      string oldcommand;
      using (filetype)
        oldcommand = (string)filetype.GetValue("");
      if (oldcommand == null)
        return (null);
      return (oldcommand.Split(' ')[0]);
      }

    static string ToShortPathName(string longName)
      {
     StringBuilder shortNameB = new StringBuilder(1000);
     // The result is ignored. On failure the buffer stays empty and an empty string is returned.
     uint result = GetShortPathName(longName, shortNameB, (uint)shortNameB.Capacity);
     return(shortNameB.ToString());
      }

    //we only associate if the paths changes and only if running from C:
    public static void AssociateIfAppropriate()
      {

      if (!Verify.Licensee.IsFullVersion)     //only associate registered copies
        return;
      string ExecutablePath = Application.ExecutablePath;

      //if executable path contains temp in it, dont attempt association
      //likewise ,dont attempt if we arent on C:

      if (ExecutablePath.Contains("Temporary"))
        return;
      if (!ExecutablePath.StartsWith("C:"))
        return;


      string existingPath = OldPath();
      if (existingPath != null)
        {
        // Normalising lets the comparison below match the executable's short path, the form
        // DoAssociate writes.
        existingPath = Path.GetFullPath(existingPath); //remove any ../ ./  etc stuff
        if (!File.Exists(existingPath)) //was the shell association bogus?
          existingPath = null;
        }

      string IconPath = Path.GetDirectoryName(ExecutablePath) + "\\help\\bigprint.ico";
      if (existingPath != ToShortPathName(ExecutablePath))   //do this stuff if the path has changed
        {
        if (existingPath != null)
          {
          //path to the existing icon . . . if it exists, and this version doesnt have one,leave it alone
          string oldIconPath = Path.GetDirectoryName(existingPath) + "\\help\\bigprint.ico";
          // An existing association that has an icon is not replaced by a copy without one.
          if (File.Exists(oldIconPath) && !File.Exists(IconPath))
            return;                //original version had an icon, this version doesnt, don't touch  association)
          }
        if (File.Exists(IconPath))  //we have both icon and path, use em
          {
          DoAssociate(IconPath, ExecutablePath);
          }
        else      //not sure we have an icon
          {
          DoAssociate(null, ExecutablePath);
          }
        }

      }
    }
}
