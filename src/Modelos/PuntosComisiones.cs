namespace Modelos
{
    public class PuntosComisiones
    {
    }
}
