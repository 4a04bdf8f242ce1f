/*
 * Declares a class with a single settable string, UPLINE, that is null until assigned.
 */
namespace Modelos
{
    public class CalculoPuntos
    {
        public string UPLINE { get; set; }
    }
}
