/*
 * Points and commission summary: six doubles, eight descriptive strings, two integer counts, and
 * twelve canSuperior counters whose suffixes run from B to IM. The five nested classes declare no
 * members.
 */
namespace Modelos
{
    public class PuntosComisiones
    {
        public double VolumenGeneral { get; set; }
        public double PuntosPersonales { get; set; }
        public double VQ { get; set; }
        public double VolumenPersonal { get; set; }
        public double VolumenRed { get; set; }
        /// <summary>
        /// Stored as given; nothing here derives ComisionTotal from the other fields.
        /// </summary>
        public double ComisionTotal { get; set; }
        public string dni { get; set; }
        public string NombreSocio { get; set; }
        public string RangoDefinido { get; set; }
        public string Celular { get; set; }
        public string Premio { get; set; }
        public string CDR { get; set; }
        public string NombreUpline { get; set; }
        public string NombrePatrocinador { get; set; }
        public int CanActivos { get; set; }
        public int CanDirectos { get; set; }
        /// <summary>
        /// Each canSuperior value is a separate integer, so a lookup by suffix has to be written
        /// out field by field.
        /// </summary>
        public int canSuperiorB { get; set; }
        public int canSuperiorP { get; set; }
        public int canSuperiorO { get; set; }
        public int canSuperiorZ { get; set; }
        public int canSuperiorR { get; set; }
        public int canSuperiorD { get; set; }
        public int canSuperiorDD { get; set; }
        public int canSuperiorTD { get; set; }
        public int canSuperiorDM { get; set; }
        public int canSuperiorDDM { get; set; }
        public int canSuperiorTDM { get; set; }
        public int canSuperiorIM { get; set; }

        public class ComisionNuevoPlan
        {
        }

        public class ComisionBonoAfilia
        {
        }

        public class ComisionBonoLiderazgo
        {
        }

        public class ComisionBonoGeneracion
        {
        }

        public class ComisionBonoSuperGeneracion
        {
        }
    }
}
