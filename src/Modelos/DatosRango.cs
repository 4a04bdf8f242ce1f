/*
 * Flat set of integer fields plus a Nombre string and a double VQ; the three Eval fields sit
 * beside three IDRANGO_EVAL fields paired with them by number.
 */
namespace Modelos
{
    public class DatosRango
    {
        public int IdRango { get; set; }
        public int PP { get; set; }
        public int PuntajeRango { get; set; }
        public int PML { get; set; }
        public int Num_Calificada { get; set; }
        public int Eval_1 { get; set; }
        public int Eval_2 { get; set; }
        public int Eval_3 { get; set; }
        public int IDRANGO_EVAL1 { get; set; }
        public int IDRANGO_EVAL2 { get; set; }
        public int IDRANGO_EVAL3 { get; set; }
        public string Nombre { get; set; }
        public double VQ { get; set; }
    }
}
