/*
 * Commission figures for one Documento and period, all as doubles: a set of COM fields, NIVEL1 to
 * NIVEL5, UNIX1 to UNIX15, Bono_Rally and SUMATOTAL. Beside them sit the period id and name, an
 * Estado flag and idCliente.
 */
namespace Modelos
{
    public class PeriodoComision
    {
        public string Documento { get; set; }
        public double COMMERCA { get; set; }
        public int idPeriodo { get; set; }
        public string nombrePeriodo { get; set; }
        public double ComisionLinea { get; set; }
        public bool Estado { get; set; }
        public string idCliente { get; set; }
        public double COMAUTO { get; set; }
        public double COMFAMILIAR { get; set; }
        public double COMAFI { get; set; }
        public double COMUNI { get; set; }
        public double COMTIBU { get; set; }
        public double COMBRON { get; set; }
        public double COMCI { get; set; }
        public double COMCON { get; set; }
        public double COMESCO { get; set; }
        public double COMMATRI { get; set; }
        public double NIVEL1 { get; set; }
        public double NIVEL2 { get; set; }
        public double NIVEL3 { get; set; }
        public double NIVEL4 { get; set; }
        public double NIVEL5 { get; set; }
        /// <summary>
        /// UNIX1 to UNIX15 are separate properties rather than an array, so code that walks them
        /// has to name each one.
        /// </summary>
        public double UNIX1 { get; set; }
        public double UNIX2 { get; set; }
        public double UNIX3 { get; set; }
        public double UNIX4 { get; set; }
        public double UNIX5 { get; set; }
        public double UNIX6 { get; set; }
        public double UNIX7 { get; set; }
        public double UNIX8 { get; set; }
        public double UNIX9 { get; set; }
        public double UNIX10 { get; set; }
        public double UNIX11 { get; set; }
        public double UNIX12 { get; set; }
        public double UNIX13 { get; set; }
        public double UNIX14 { get; set; }
        public double UNIX15 { get; set; }
        public double Bono_Rally { get; set; }
        /// <summary>
        /// Nothing here sums the other fields; SUMATOTAL holds whatever value the filler assigns.
        /// </summary>
        public double SUMATOTAL { get; set; }
    }
}
