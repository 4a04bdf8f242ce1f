/*
 * Holds records about files, images and documents as auto-implemented get/set properties only,
 * with no logic, validation or links between fields. The nested classes use ArchivosPDF only as a
 * name scope, written as ArchivosPDF.ImagenesBanners and so on. An ArchivosPDF instance has no
 * property of any nested type, and creating one creates none of them. Each type keeps its own copy
 * of shared names such as Nombre and Archivo.
 */
namespace Modelos
{
    public class ArchivosPDF
    {
        public int ID_DATOS { get; set; }
        public string Nombre { get; set; }
        public string Vigencia { get; set; }
        public string Archivo { get; set; }
        public string Pais { get; set; }
        public string CodPais { get; set; }

        public class ImagenesBanners
        {
            public int ID_DATOS { get; set; }
            public string Nombre { get; set; }
            public string Archivo { get; set; }
            public string CodPais { get; set; }
            public string Pais { get; set; }
            public string TipoPagina { get; set; }
            /// <summary>
            /// The four flags are independent bools that default to false. An unset instance
            /// therefore reads as matching none of them, and nothing here stops several of them
            /// from being true at once.
            /// </summary>
            public bool Socio { get; set; }
            public bool Inteligente { get; set; }
            public bool Consultor { get; set; }
            public bool ConsultorMLM { get; set; }
        }

        public class DocumentosInformacion
        {
            public int ID_DATOS { get; set; }
            public string Nombre { get; set; }
            public string Archivo { get; set; }
            public string TipoArchivo { get; set; }
            public string CodigoClass { get; set; }
            public string Pais { get; set; }
            public string CodPais { get; set; }
        }

        public class DocumentosMarketing
        {
            public int ID_DATOS { get; set; }
            public string Nombre { get; set; }
            public string Archivo { get; set; }
            public string TipoArchivo { get; set; }
            public string CodigoClass { get; set; }
            /// <summary>
            /// These twelve bool flags are separate auto-properties with no grouping or count. A
            /// check across them has to read each one by name, and a new flag added here is not
            /// seen by code that lists the existing ones.
            /// </summary>
            public bool Paq_Basico { get; set; }
            public bool Paq_Profesional { get; set; }
            public bool Paq_Empresarial { get; set; }
            public bool Paq_Millonario { get; set; }
            public bool Paq_Imperial { get; set; }
            public bool Paq_Consultor { get; set; }
            public bool Paq_C_Inteligente { get; set; }
            public bool Paq_20 { get; set; }
            public bool Paq_25 { get; set; }
            public bool Paq_30 { get; set; }
            public bool Paq_ConsultorMLM { get; set; }
            public bool Paq_Networker { get; set; }
        }

        public class ArchivosRecaudo
        {
            public int ID { get; set; }
            public string Nombre { get; set; }
            /// <summary>
            /// Fecha is a string, so no date format is checked. Sorting by it compares text:
            /// "10/02" orders before "9/02".
            /// </summary>
            public string Fecha { get; set; }
            public string Accion { get; set; }
            public string Pais { get; set; }
            public string Estado { get; set; }
            public string Banco { get; set; }
        }

        public class ImagenesPopup
        {
            public int ID_DATOS { get; set; }
            public string Nombre { get; set; }
            public string Archivo { get; set; }
            public string Pais { get; set; }
            public string CodPais { get; set; }
            /// <summary>
            /// Estado is a bool here, where other types in this namespace use string or int for a
            /// field of the same name.
            /// </summary>
            public bool Estado { get; set; }
        }
    }
}
