/*
 * Provides one shared settings object through Default, created when the class is first used and
 * wrapped by ApplicationSettingsBase.Synchronized so that every caller gets the same thread-safe
 * instance.
 */
namespace BigPrint.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute, global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings :
        global::System.Configuration.ApplicationSettingsBase
    {

        static private Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        static public Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
    }
}
