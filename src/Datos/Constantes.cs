/*
 * Supplies connection strings for the data layer, each property reading a named entry from the
 * application configuration on every access rather than caching it.
 */
using System.Configuration;

namespace Datos
{
    public class Constantes
    {
        public static string BDD_GENERAL
        {
            // If the named entry is absent, the indexer returns null and reading ConnectionString
            // throws a NullReferenceException.
            get { return ConfigurationManager.ConnectionStrings["connGeneral"].ConnectionString; }
        }

        public static string BDD_PUNTO_VENTA
        {
            get { return ConfigurationManager.ConnectionStrings["connPuntoVenta"].ConnectionString; }
        }

        public static string BDD_PUNTO_VENTA_WS
        {
            // Reads the same "connPuntoVenta" entry as BDD_PUNTO_VENTA, so both properties return
            // identical strings.
            get { return ConfigurationManager.ConnectionStrings["connPuntoVenta"].ConnectionString; }
        }

        public static string BDD_CONTABILIDAD
        {
            get { return ConfigurationManager.ConnectionStrings["connContabilidad"].ConnectionString; }
        }

        public static string BDD_QUIFATEX_WS
        {
            get { return ConfigurationManager.ConnectionStrings["connQuifatex"].ConnectionString; }
        }

        public static string BDD_TANQUE_WS
        {
            get { return ConfigurationManager.ConnectionStrings["connTanque"].ConnectionString; }
        }

    }
}
