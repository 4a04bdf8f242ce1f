/*
 * Holds a document and full name with twenty-one integer counters, in seven triples for Socios, CI
 * and CON, each triple marked by a prefix or suffix such as Cant, Directos, Nuevo, Red or Activos.
 * Two nested classes carry their own fields, with no link to the outer ones.
 */
namespace Modelos
{
    public class DatosSocios
    {
        public string Documento { get; set; }
        public string NombreCompleto { get; set; }
        public int CantSocios { get; set; }
        public int CantCI { get; set; }
        public int CantCON { get; set; }
        public int CantSociosDirectos { get; set; }
        public int CantCIDirectos { get; set; }
        public int CantCONDirectos { get; set; }
        public int NuevoSocios { get; set; }
        public int NuevoCI { get; set; }
        public int NuevoCON { get; set; }
        public int CantSociosRed { get; set; }
        public int CantCIRed { get; set; }
        public int CantCONRed { get; set; }
        public int CantSociosRedActivos { get; set; }
        public int CantCIRedActivos { get; set; }
        public int CantCONRedActivos { get; set; }
        public int CantNuevosSociosRed { get; set; }
        public int CantNuevosCIRed { get; set; }
        public int CantNuevosCONRed { get; set; }
        public int ActivoSocios { get; set; }
        public int ActivoCI { get; set; }
        public int ActivoCON { get; set; }

        /// <summary>
        /// All four values are strings, so any number formatting is done by whoever fills them.
        /// </summary>
        public class RangoProximo
        {
            public string PuntosPersonales { get; set; }
            public string ActivosDirectos { get; set; }
            public string LineaCalificada { get; set; }
            public string VQ_Proximo { get; set; }
        }

        /// <summary>
        /// Pairs an obtained and a qualified integer with a string reply; nothing here compares the
        /// two.
        /// </summary>
        public class TablaCalificada
        {
            public int Eval_Obtenida { get; set; }
            public int Eval_Calificada { get; set; }
            public string Respuesta { get; set; }
        }
    }
}
