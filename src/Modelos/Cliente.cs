namespace Modelos
{
    public class Cliente
    {
        public string numeroDoc { get; set; }
        public string idCliente { get; set; }
        public string idClienteUpline { get; set; }
        public string upline { get; set; }
        public string tipoCliente { get; set; }
        public string patrocinador { get; set; }
        public string usuario { get; set; }
        public string clave { get; set; }
        public string nombre { get; set; }
        public string apellidoPat { get; set; }
        public string apellidoMat { get; set; }
        public string apodo { get; set; }
        public string fechaNac { get; set; }
        public string sexo { get; set; }
        public string tipoDoc { get; set; }
        public string idtipoCliente { get; set; }
        public string idpatrocinador { get; set; }
        public string idupline { get; set; }
        public string correo { get; set; }
        public string telefono { get; set; }
        public string celular { get; set; }
        public string pais { get; set; }
        public string idpais { get; set; }
        public string departamento { get; set; }
        public string iddepartamento { get; set; }
        public string provincia { get; set; }
        public string idprovincia { get; set; }
        public string ditrito { get; set; }
        public string idditrito { get; set; }
        public string direccion { get; set; }
        public string referencia { get; set; }
        public string nroCtaDeposito { get; set; }
        public string nroCtaDetraccion { get; set; }
        public string nroCtaInterbancaria { get; set; }
        public string ruc { get; set; }
        public string nombreBanco { get; set; }
        public string tipoEstablecimiento { get; set; }
        public string idtipoEstablecimiento { get; set; }
        public string idtipoEstablecimientoPremio { get; set; }
        public string imagen { get; set; }
        public string Ubigeo { get; set; }
        public string archivo_DNI { get; set; }
        public string archivo_Direccion { get; set; }
        public string correo_encrip { get; set; }
        public string celular_encrip { get; set; }
        public string Pregunta { get; set; }
        public string Respuesta { get; set; }
        public string rango { get; set; }
        public string rangoProximo { get; set; }
        public string FechaRegistro { get; set; }
        public string CDRPremio { get; set; }
        public string regalo { get; set; }
        public string IdPeruShop { get; set; }
        public string Packete { get; set; }
        public string Establecimiento { get; set; }
        public string paisTienda { get; set; }
        public double VQ { get; set; }
        public double PP { get; set; }
        public double VP { get; set; }
        public double VG { get; set; }
        public double VIP { get; set; }
        public double VQProximo { get; set; }
        public int idRango { get; set; }
        public int EvalTibuFec { get; set; }
        public int cantRegalo { get; set; }
        public int IdPackete { get; set; }

        public class Compresion
        {
            public string IdCliente { get; set; }
            public string Documento { get; set; }
            public string TipoCliente { get; set; }

            public class Directos
            {
                public string IdCliente { get; set; }
                public string Documento { get; set; }
                public string TipoCliente { get; set; }
            }

            public class DocumentoUP
            {
                public string Upline { get; set; }
                public string Patrocinador { get; set; }
                public string FactorComision { get; set; }
                public string IdUpline { get; set; }
                public string IdPatrocinador { get; set; }
                public string IdFactorComision { get; set; }
            }
        }

        public class MensajeMasivo
        {
            public string Numero { get; set; }
            public string Mensaje { get; set; }
        }

        public class Data_For_Delivery_Calculation
        {
            public string departamento { get; set; }
            public string provincia { get; set; }
            public string distrito { get; set; }
            public string direccion { get; set; }
        }
    }
}
