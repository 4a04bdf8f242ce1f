/*
 * Plain data holder for one pre-registered client; every field, including IdPaquete and IdCliente,
 * is a string, so any numeric use needs parsing by the caller.
 */
namespace Modelos
{
    public class ClientePreRegistro
    {
        public string FechaRegistro { get; set; }
        public string Documento { get; set; }
        public string Nombres { get; set; }
        public string Apellidos { get; set; }
        public string Nombres_Upline { get; set; }
        public string Paquete { get; set; }
        public string IdPaquete { get; set; }
        public string IdCliente { get; set; }
        public string CboPreregistro { get; set; }
        public string TipoCliente { get; set; }
    }
}
