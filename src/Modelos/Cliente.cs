namespace Modelos
{
    public class Cliente
    {
    }
}
