namespace Modelos
{
    public class PeriodoComision
    {
    }
}
