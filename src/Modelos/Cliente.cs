namespace Modelos
{
    public class Cliente
    {
        public class Data_For_Delivery_Calculation
        {
            public string departamento { get; set; }
            public string provincia { get; set; }
            public string distrito { get; set; }
            public string direccion { get; set; }
            public double peso { get; set; }
        }

        public class DatosDeliveryCall
        {
            public string Ticket { get; set; }
            public string Nombres { get; set; }
            public string Apellidos { get; set; }
            public string Celular { get; set; }
            public string Correo { get; set; }
            public string Tipo_Documento { get; set; }
            public string Documento { get; set; }
            public string Direccion { get; set; }
            public string Referencia { get; set; }
            public string Latitud { get; set; }
            public string Longitud { get; set; }
            public string Doc_Comprobante { get; set; }
            public string Comprobante { get; set; }
            public string Tipo_Comprobante { get; set; }
            public string Tipo_Pago { get; set; }
            public double MontoCompra { get; set; }
        }
    }
}
