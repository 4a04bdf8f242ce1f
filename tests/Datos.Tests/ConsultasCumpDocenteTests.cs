/*
 * Covers ConsultasCumpDocente, which takes pipe-separated strings, splits them into fields and
 * splices them into SQL text for teacher-compliance weeks, activities, items, payroll detail and
 * scope. Some methods run the SQL and return true or data; others only return the SQL string, so
 * the tests check text fragments. The fragments show how values are rewritten: dates converted
 * with style 103, decimal commas turned into points, and single quotes doubled.
 */
using Xunit;

namespace Datos.Tests
{
    public class ConsultasCumpDocenteTests
    {
        [Fact]
        public void Registra_una_semana_y_arma_el_calendario_del_corte()
        {
            var s = Servidor.Nuevo();

            // The seven fields go into the values list in order, and the two dates are wrapped in
            // convert(date,'...',103), which reads them as day/month/year.
            Assert.True(ConsultasCumpDocente.insertaSemana("1|42|03/03/2025|07/03/2025|1|1|2"));

            Assert.Contains("values(1,42,convert(date,'03/03/2025',103),convert(date,'07/03/2025',103),1,1,2)", s.Ultima("insert into cumplimiento_parametrizacionSemanal").Texto);
            // cargarSemanas runs nothing; it returns the SQL, filtered by period and then by cut.
            Assert.Contains("where plec_codigo = 42 and cxsem_corte = 2 order by", ConsultasCumpDocente.cargarSemanas("42", "2"));
            Assert.Contains("cd.det_cat_codigo_alterno = cp.det_cat_codigo_alterno),'SEMANA ','')", ConsultasCumpDocente.cargarSemanas("42", "2"));
        }

        [Fact]
        public void Lista_los_periodos_y_cortes_del_docente()
        {
            var s = Servidor.Nuevo();
            s.Responder("from escuelaxperiodo_lectivo ep").Tabla(Ayuda.Tabla(new { plec_codigo = 42, plec_nombre = "2025 - 1" }));
            s.Responder("inner join cumplimiento_pagoNomina").Tabla(Ayuda.Tabla(new { det_cat_codigo_alterno = 1, det_cat_nombre = "PRIMER CORTE" }));

            Assert.Equal("2025 - 1", ConsultasCumpDocente.ddl_periodoLectivo("15").Tables[0].Rows[0]["plec_nombre"]);
            // The arguments are catalog, period, teacher: ("92","42","15") map to cd.cat_codigo,
            // cp.plec_codigo and cp.doc_codigo, and only rows with cxpno_cerrado=1 are listed.
            Assert.Equal("PRIMER CORTE", ConsultasCumpDocente.ddl_catalogo_Detalle("92", "42", "15").Tables[0].Rows[0]["det_cat_nombre"]);

            Assert.Contains("cp.doc_codigo= 15", s.Ultima("from escuelaxperiodo_lectivo ep").Texto);
            Assert.Contains("where cd.cat_codigo = 92 and cp.plec_codigo =42 and cp.doc_codigo= 15 and cp.cxpno_cerrado=1", s.Ultima("inner join cumplimiento_pagoNomina").Texto);
        }

        [Fact]
        public void Arma_la_consulta_de_resultados_con_los_filtros_dados()
        {
            // The fields are period, cut, a zero that adds no cxsem_dividirSemana filter, and a
            // name; the second argument is the teacher.
            var sql = ConsultasCumpDocente.cargarDocentesEvaluados("42|1|0|O'NEIL ANA", "15");

            Assert.Contains("d.doc_codigo=15 and plec_codigo = 42 and cps.cxsem_corte = 1 and doc_apellido1", sql);
            // The name O'NEIL ANA has its quote doubled and its space turned into %, giving like
            // '%O''NEIL%ANA%'.
            Assert.Contains("like '%O''NEIL%ANA%'", sql);
            Assert.DoesNotContain("cxsem_dividirSemana =", sql);
            // With the first and third arguments empty, the second, 33, still ends up as
            // cds.mxdoc_codigo.
            Assert.Contains("cxait.cxait_codigo  and cds.mxdoc_codigo = 33 order by Semana", ConsultasCumpDocente.cargarEvaluacionDocente("", "33", ""));
        }

        [Fact]
        public void Calcula_el_cumplimiento_y_guarda_el_detalle_de_nomina()
        {
            var s = Servidor.Nuevo();
            s.Responder("as Porcentaje").Tabla(Ayuda.Tabla(new { Porcentaje = 87.5m }));

            // The decimal Porcentaje 87.5 comes back as a double.
            Assert.Equal(87.5, ConsultasCumpDocente.obtenerCumplimintoDocente("33|1"));
            // With no row yet for code 33 and cut 1, it reports false; once a reply with
            // cxdnd_codigo is added, it reports true.
            Assert.False(ConsultasCumpDocente.cargarCumplimientoIngresado("33|1"));
            s.Responder("select cxdnd_codigo").Tabla(Ayuda.Tabla(new { cxdnd_codigo = 5 }));
            Assert.True(ConsultasCumpDocente.cargarCumplimientoIngresado("33|1"));
            // The decimal commas in 87,5 and 120,25 are written as 87.5 and 120.25; a delete for
            // the same code and cut also reaches the server.
            Assert.True(ConsultasCumpDocente.insertarCabeceraDetalle("33|1|10|87,5|120,25|100"));

            Assert.Contains("mxdoc_codigo = 33 and cps.cxsem_corte = 1", s.Ultima("as Porcentaje").Texto);
            Assert.Contains("where mxdoc_codigo = 33 and cxdnd_corte = 1", s.Ultima("delete cumplimiento_detalle_nomina_docente").Texto);
            Assert.Contains("where mxdoc_codigo = 33 and cxdnd_corte = 1", s.Ultima("select cxdnd_codigo").Texto);
            Assert.Contains("values (33,1,10,87.5,120.25,100)", s.Ultima("insert into cumplimiento_detalle_nomina_docente").Texto);
        }

        [Fact]
        public void Arma_el_alcance_segun_su_tipo()
        {
            // The fourth field picks the query: 1 uses the catalog function with 125, 2 selects an
            // empty Materia from cumplimiento_nomina_alcance, and 3 gives an empty string.
            Assert.Contains("dbo.FN_NombreCatalogoDetalleAlterno(125,", ConsultasCumpDocente.cargarAlcanceXDocente("15|1|42|1"));
            Assert.Contains("'' as Materia from cumplimiento_nomina_alcance where doc_codigo = 15 and cxnal_corte = 1 and plec_codigo = 42 and cxnal_tipo = 2", ConsultasCumpDocente.cargarAlcanceXDocente("15|1|42|2"));
            Assert.Equal("", ConsultasCumpDocente.cargarAlcanceXDocente("15|1|42|3"));
        }

        [Fact]
        public void Registra_y_modifica_actividades_e_items()
        {
            var s = Servidor.Nuevo();

            // The text is wrapped in upper() with its quote doubled: Tutoria de O'Neil becomes
            // upper('Tutoria de O''Neil').
            Assert.True(ConsultasCumpDocente.insertaActividad("Tutoria de O'Neil|1|2"));
            // "Tutoria|0|7|2" sets state 0 and type 2 on activity 7.
            Assert.True(ConsultasCumpDocente.modificarActividad("Tutoria|0|7|2"));
            // For items, the state is written quoted as '1', and the last field selects the item
            // code.
            Assert.True(ConsultasCumpDocente.modificarItems("Asistencia|1|9"));

            Assert.Contains("values(upper('Tutoria de O''Neil'),1,2)", s.Ultima("insert into cumplimiento_actividad").Texto);
            Assert.Contains("cxact_estado = 0,cxact_tipo=2 where cxact_codigo = 7", s.Ultima("update cumplimiento_actividad").Texto);
            Assert.Contains("cxite_estado='1' where cxite_codigo = 9", s.Ultima("update cumplimiento_parametrizacion_Item").Texto);
        }

        [Fact]
        public void Llena_una_lista_con_la_cadena_cifrada_de_la_base_pedida()
        {
            var s = Servidor.Nuevo();
            s.Responder("from sector").Tabla(Ayuda.Tabla(new { sec_codigo = 4 }));

            Assert.Equal(4, ConsultasCumpDocente.llenar_ddl("select sec_codigo from sector", "Config").Tables[0].Rows[0]["sec_codigo"]);
            // cadena builds the string for the named catalog, so Config yields Initial
            // Catalog=Config; llenar_ddl runs its SQL against that database.
            Assert.Equal("Data Source=127.0.0.1;Initial Catalog=Config;User ID=sa;Password=clave;", ConsultasCumpDocente.cadena("Config"));
        }
    }
}
