/*
 * Exercises Autentificacion's login check, password transform, query helpers and server clock
 * reads against the shared test SQL server, matching each query by a fragment of its text.
 */
using Xunit;

namespace Datos.Tests
{
    public class AutentificacionTests
    {
        [Fact]
        public void Autentica_con_la_clave_correcta_y_rechaza_la_incorrecta()
        {
            var s = Servidor.Nuevo();
            // A count of 1 from the Usuario query means the credentials match.
            s.Responder("FROM Usuario").Tabla(Ayuda.Tabla(new { n = 1 }));
            Assert.True(Autentificacion.Autenticar("ana", "clave"));
            var l = s.Ultima("FROM Usuario");
            Assert.Equal(new object[] { "ana", "clave" }, new[] { l["@user"], l["@pass"] });

            // Registering the same fragment again replaces the earlier answer, so a count of 0 now
            // makes the same check fail.
            s.Responder("FROM Usuario").Tabla(Ayuda.Tabla(new { n = 0 }));
            Assert.False(Autentificacion.Autenticar("ana", "otra"));
            Assert.Equal("otra", s.Ultima("FROM Usuario")["@pass"]);
        }

        [Fact]
        public void Cifra_la_clave_en_mayusculas_desplazando_cada_letra()
        {
            // Outer spaces are dropped and the result is upper case: " ab " gives "CF", and input
            // of only spaces gives an empty string.
            Assert.Equal("CF", Autentificacion.cifrar_clave(" ab "));
            Assert.Equal("", Autentificacion.cifrar_clave("  "));
        }

        [Fact]
        public void Ejecuta_la_consulta_del_llamador()
        {
            var s = Servidor.Nuevo();
            // Both answers match by fragment: every query below containing "from estudiante" gets
            // the student row, and the count query gets 4.
            s.Responder("from estudiante").Tabla(Ayuda.Tabla(new { est_codigo = 8, est_nombre1 = "ANA" }));
            s.Responder("select count").Tabla(Ayuda.Tabla(new { n = 4 }));

            var ds = Autentificacion.consultar_do("select est_codigo, est_nombre1 from estudiante where est_cedula=@cedula and est_clave=@password", "0102", "x", "est");
            Assert.Equal("ANA", ds.Tables["est"].Rows[0]["est_nombre1"]);
            Assert.Equal(new object[] { "0102", "x" }, new[] { s.Ultima("from estudiante")["@cedula"], s.Ultima("from estudiante")["@password"] });
            Assert.Equal(8, Autentificacion.consultar_ds("select * from estudiante", "materias").Tables["materias"].Rows[0]["est_codigo"]);
            Assert.Equal(1, Autentificacion.consultar_dt("select * from estudiante").Rows.Count);
            // The count comes back as a short, so 4 must be compared as (short)4.
            Assert.Equal((short)4, Autentificacion.consultar_int("select count(*) from materia"));
            using (var dr = Autentificacion.consultar_dr("select * from estudiante"))
            {
                Assert.True(dr.Read());
                Assert.Equal("ANA", dr["est_nombre1"]);
            }
        }

        [Fact]
        public void Lee_la_hora_y_la_fecha_del_servidor()
        {
            var s = Servidor.Nuevo();
            // The format codes 108 and 103 in the fragments tell the two clock queries apart; both
            // answer in a column named hora.
            s.Responder("getdate(),108)").Tabla(Ayuda.Tabla(new { hora = "18:30:05" }));
            s.Responder("getdate(),103)").Tabla(Ayuda.Tabla(new { hora = "05/03/2025" }));

            Assert.Equal("18:30:05", Autentificacion.Hora());
            Assert.Equal("05/03/2025", Autentificacion.Fecha());
        }
    }
}
