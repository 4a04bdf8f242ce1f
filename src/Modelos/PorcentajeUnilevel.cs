/*
 * Wraps one double porcentaje; nothing limits its range.
 */
namespace Modelos
{
    public class PorcentajeUnilevel
    {
        public double porcentaje { get; set; }
    }
}
