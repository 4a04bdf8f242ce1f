namespace Datos.Properties
{
    // Settings of the library, in the form of generated code. The connection string is read from
    // the program's config, connectionStrings entry "Datos.Properties.Settings.CanvasDataLevel1ConnectionString".
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        public string CanvasDataLevel1ConnectionString
        {
            get
            {
                return ((string)(this["CanvasDataLevel1ConnectionString"]));
            }
        }
    }
}
