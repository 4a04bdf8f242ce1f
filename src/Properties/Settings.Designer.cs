namespace Datos.Properties
{
    // Settings of the library, as generated code names them. Mono's settings provider does not read
    // connection-string settings from the config, so the value is read from the program's config,
    // connectionStrings entry "Datos.Properties.Settings.CanvasDataLevel1ConnectionString".
    internal sealed partial class Settings
    {
        private static Settings defaultInstance = new Settings();

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        public string CanvasDataLevel1ConnectionString
        {
            get
            {
                return global::System.Configuration.ConfigurationManager.ConnectionStrings["Datos.Properties.Settings.CanvasDataLevel1ConnectionString"].ConnectionString;
            }
        }
    }
}
