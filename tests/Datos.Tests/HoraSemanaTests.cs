/*
 * Checks HoraSemana's linking, equality, merging and minute arithmetic on two consecutive hour
 * slots.
 */
using System;
using Xunit;

namespace Datos.Tests
{
    public class HoraSemanaTests
    {
        [Fact]
        public void Une_una_hora_con_la_siguiente_y_la_escribe()
        {
            var hoy = DateTime.Today;
            var a = new HoraSemana(7) { HoraFin = hoy.AddHours(8) };
            a.Semana[1] = "25";
            // b is built from a row of a's week table and starts at 8:00, where a ends.
            var b = new HoraSemana(a.NewSemanaTable()[0]) { HoraInicio = hoy.AddHours(8), HoraFin = hoy.AddHours(9) };

            // a links forward to b because a's end equals b's start; the link does not hold the
            // other way round.
            Assert.True(a.ExisteEnlace(b));
            Assert.False(b.ExisteEnlace(a));
            // Equality compares the slots' contents, not their references.
            Assert.True(a == b);
            a.HoraFin = b.HoraFin;
            // Once a's end moves to 9:00, FormarHora rewrites Semana[0] as 07:00 - 09:00.
            a.FormarHora();
            Assert.Equal(new[] { "07:00 - 09:00", "25", "", "", "", "", "", "" }, a.Semana);

            b.Semana[2] = "30";
            // Changing one day column of b is enough to make the slots unequal.
            Assert.True(a != b);
            Assert.False(a.Equals(b));
            // From a's start at 7:00 to 8:00 is 60 minutes.
            Assert.Equal(60, a.MinutosInicio(hoy.AddHours(8)));
        }
    }
}
