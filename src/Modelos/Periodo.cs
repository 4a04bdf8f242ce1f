namespace Modelos
{
    public class Periodo
    {
    }
}
