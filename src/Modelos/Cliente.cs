namespace Modelos
{
    public class Cliente
    {
        public string numeroDoc { get; set; }
        public string rango { get; set; }
        public double PP { get; set; }
    }
}
