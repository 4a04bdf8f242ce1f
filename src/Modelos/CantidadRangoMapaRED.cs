/*
 * Holds twelve independent int counters, all 0 until set. Nothing in the class sums them or checks
 * them against each other.
 */
namespace Modelos
{
    public class CantidadRangoMapaRED
    {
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
    }
}
