/*
 * Exercises the list extensions: Sort by "Property direction" text, ToNonAnonymousList copying
 * anonymous objects into a named type, and Update applying actions in place. The error cases are
 * covered too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Datos;
using Xunit;

namespace Datos.Tests
{
    public class ExtensionUtilTests
    {
        class Fila { public string Nombre { get; set; } public int Orden { get; set; } }

        /// <summary>
        /// Builds a new list on each call, so Update's in-place changes in one test never reach
        /// another.
        /// </summary>
        static List<Fila> Filas() => new List<Fila> { new Fila { Nombre = "b", Orden = 2 }, new Fila { Nombre = "a", Orden = 3 }, new Fila { Nombre = "c", Orden = 1 } };

        [Fact]
        public void Sort_ordena_por_propiedad_en_ambas_direcciones()
        {
            // Lower-case "ascending" sorts the Orden values 2, 3, 1 into 1, 2, 3.
            Assert.Equal(new[] { 1, 2, 3 }, Filas().Sort("Orden ascending").Select(f => f.Orden));
            // Upper-case "DESCENDING" is accepted as well and sorts the names b, a, c into c, b,
            // a.
            Assert.Equal(new[] { "c", "b", "a" }, Filas().Sort("Nombre DESCENDING").Select(f => f.Nombre));
        }

        [Fact]
        public void Sort_rechaza_direccion_incorrecta_o_ausente()
        {
            Assert.Throws<ArgumentException>(() => Filas().Sort("Orden arriba"));
            // A property name with no direction is rejected, just like an unknown direction word.
            Assert.Throws<ArgumentException>(() => Filas().Sort("Orden"));
        }

        [Fact]
        public void ToNonAnonymousList_copia_cada_objeto_al_tipo_nombrado()
        {
            var anonimos = new[] { new { Curso = "Fisica", Cedula = "0102", Otro = 5 } }.ToList();
            // Otro has no counterpart in the target type and is not read back; Curso and Cedula
            // are copied by name.
            var lista = (List<v_Docentes_Curso_Min>)anonimos.ToNonAnonymousList(typeof(v_Docentes_Curso_Min));
            Assert.Equal("Fisica", Assert.Single(lista).Curso);
            Assert.Equal("0102", lista[0].Cedula);
        }

        [Fact]
        public void Update_aplica_cada_accion_a_cada_elemento()
        {
            var filas = Filas();
            filas.Update(f => f.Orden *= 10, f => f.Nombre += "!");
            // Orden 2, 3, 1 times 10 gives 20, 30, 10 in the original order, and the name action
            // runs on the same elements.
            Assert.Equal(new[] { 20, 30, 10 }, filas.Select(f => f.Orden));
            Assert.All(filas, f => Assert.EndsWith("!", f.Nombre));
            // A null list throws ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => ((List<Fila>)null).Update(f => { }));
        }
    }
}
