/*
 * Tests the static FormularioActualizacionDatos helpers that load and update student data,
 * disability records and transport sign-ups. Most checks look at the SQL text that was sent,
 * because these helpers build literal values into their statements instead of binding parameters.
 */
using System;
using System.Data;
using Xunit;

namespace Datos.Tests
{
    public class FormularioActualizacionDatosTests
    {
        [Fact]
        public void Carga_y_actualiza_los_datos_del_estudiante()
        {
            var s = Servidor.Nuevo();
            s.Responder("from escuelaxestudiante exe,estudiante e").Tabla(Ayuda.Tabla(new { est_codigo = 5, est_sexo = "F" }));
            // An empty result with only the valor column; the test then expects an INSERT into
            // estudiante_discapacidad.
            s.Responder("from estudiante_discapacidad where").Tabla(new DataTable { Columns = { { "valor", typeof(int) } } });
            // est_actualizado is scripted as 0, and the test still expects haActualizadoDatos to
            // return true.
            s.Responder("select est_actualizado").Tabla(Ayuda.Tabla(new { est_actualizado = 0 }));

            // The row's two columns come back as the strings "5" and "F".
            Assert.Equal(new[] { "5", "F" }, FormularioActualizacionDatos.cargaDatosEstudiante("77"));
            Assert.True(FormularioActualizacionDatos.actualizarDiscapacidad("5", "SI", "2", "40", "C-1"));
            Assert.True(FormularioActualizacionDatos.haActualizadoDatos("77"));

            Assert.Contains("exe.exest_codigo = '77'", s.Ultima("from escuelaxestudiante exe,estudiante e").Texto);
            Assert.Contains("VALUES('5','2','40')", s.Ultima("INSERT INTO [estudiante_discapacidad]").Texto);
            // The carnet argument "C-1" is written into the update of estudiante.
            Assert.Contains("est_discapacidad_numero_carnet ='C-1'  where est_codigo ='5'", s.Ultima("update estudiante set").Texto);
            // cargaDiscapacidad returns the SQL text itself, not data.
            Assert.Contains("where cat_codigo = 23 and det_cat_codigo <> 1036", FormularioActualizacionDatos.cargaDiscapacidad());
        }

        [Fact]
        public void Inscribe_al_estudiante_en_el_transporte_con_su_horario()
        {
            var s = Servidor.Nuevo();
            s.Responder("select sec_tipo").Tabla(Ayuda.Tabla(new { sec_tipo = "BUS" }));
            // txest_codigo 12 becomes the key for the schedule rows inserted below.
            s.Responder("select top 1 txest_codigo").Tabla(Ayuda.Tabla(new { txest_codigo = 12 }));

            Assert.Equal("BUS", FormularioActualizacionDatos.cargartipoTransporte("4"));
            // A single pipe-separated string carries all the transport fields.
            Assert.True(FormularioActualizacionDatos.insertarHorarioTransporte("77|4|1|Av 1|Av 2|u1|u2|9|C"));
            // Six "day d hour h" entries follow the student code, and only day 1 has a non-zero
            // hour (7).
            Assert.True(FormularioActualizacionDatos.insertarHorarioIngreso("77|1d7h|2d0h|3d0h|4d0h|5d0h|6d0h"));

            // The sector is the only value here that is bound as a parameter, @sector.
            Assert.Equal("4", s.Ultima("select sec_tipo")["@sector"]);
            // The last value is the code "C" followed by today's date in yyyyMMdd form, so the
            // expected text is built from the clock when the test runs.
            Assert.Contains(",'9',getdate(),'C" + DateTime.Now.ToString("yyyyMMdd") + "')", s.Ultima("insert into estudiante_transporte").Texto);
            Assert.Contains("where exest_codigo = '77'", s.Ultima("select top 1 txest_codigo").Texto);
            // Only one schedule row is inserted, so the entries with hour 0 produce no insert.
            Assert.Single(s.Llamadas, c => c.Texto.StartsWith("insert into horario_estudiante_transporte"));
            // Inserts 12 from the lookup, then day 1 and hour 7 from "1d7h".
            Assert.Contains("values (12, 1 , '1' , '7')", s.Ultima("insert into horario_estudiante_transporte").Texto);
        }

        [Fact]
        public void Llena_una_lista_de_la_base_Config()
        {
            var s = Servidor.Nuevo();
            s.Responder("from sector").Tabla(Ayuda.Tabla(new { sec_codigo = 4, sec_nombre = "NORTE" }));

            // The caller supplies both the SQL and the database name "Config"; the result is a
            // DataSet.
            Assert.Equal("NORTE", FormularioActualizacionDatos.llenar_ddl("select sec_codigo,sec_nombre from sector", "Config").Tables[0].Rows[0]["sec_nombre"]);
        }
    }
}
