/*
 * Checks the static VinculacionDatos methods for laboratorios, programas, proyectos, materias,
 * objetivos, semanas, participantes, gastos, informes and evaluations against the fake SQL server.
 * Most methods splice their string arguments into SQL text, so the tests assert fragments of the
 * recorded text and the values read back, often as strings. Several methods chain queries, where
 * one result decides whether or how the next statement runs, and those tests script both outcomes.
 * Comma decimals become dot decimals. Failures turn into false, null or an empty string, except
 * when registering a participant, which throws.
 */
using System;
using System.Linq;
using Xunit;

namespace Datos.Tests
{
    public class VinculacionDatosTests
    {
        [Fact]
        public void Lee_la_primera_fila_y_si_la_consulta_tiene_filas()
        {
            var s = Servidor.Nuevo();
            s.Responder("from TB_UNO").Tabla(Ayuda.Tabla(new { a = "x", b = 2, c = "z", d = "w" }));
            s.Responder("from TB_MAL").Error(50000, "fallo");

            // The first row's four columns come back as strings, with the integer 2 as "2".
            Assert.Equal(new[] { "x", "2", "z", "w" }, VinculacionDatos.EjecutarArregloString_4("select a,b,c,d from TB_UNO", ""));
            Assert.True(VinculacionDatos.EjecutarSqltBoolExist("select a from TB_UNO", ""));
            // TB_VACIA has nothing scripted, so it yields no rows and the check is false.
            Assert.False(VinculacionDatos.EjecutarSqltBoolExist("select a from TB_VACIA", ""));
            // A server error makes llenar_ddl return null instead of throwing.
            Assert.Null(VinculacionDatos.llenar_ddl("select a from TB_MAL", ""));
        }

        [Fact]
        public void Carga_las_escuelas_de_una_facultad()
        {
            var s = Servidor.Nuevo();
            s.Responder("from escuela e,facultad f").Tabla(Ayuda.Tabla(new { esc_nombre = "SISTEMAS", esc_codigo = 4 }));

            var ds = VinculacionDatos.ddl_escuela("3");

            Assert.Equal("SISTEMAS", ds.Tables[0].Rows[0]["esc_nombre"]);
            Assert.Contains("e.fac_codigo = 3 order by esc_nombre", s.Ultima("from escuela e,facultad f").Texto);
        }

        [Fact]
        public void Crea_y_lee_laboratorios_y_programas()
        {
            var s = Servidor.Nuevo();
            s.Responder("where lb.lab_codigo=2").Tabla(Ayuda.Tabla(new { lab_codigo = 2, lab_nombre = "Lab Social", lab_estado = 1 }));

            // The estado "1" is spliced in unquoted, giving values ('Lab Social' , 1).
            Assert.True(VinculacionDatos.CrearLaboratorio("Lab Social", "1"));
            // The arguments are name, estado, laboratorio and programa, so estado 0 and lab 2 are
            // set on programa 9.
            Assert.True(VinculacionDatos.ActualizarPrograma("Huertos", "0", "2", "9"));
            Assert.Equal("Lab Social", VinculacionDatos.getLaboratorioDatos("2").Tables[0].Rows[0]["lab_nombre"]);

            Assert.Contains("values ('Lab Social' , 1)", s.Ultima("insert into TB_VINC_LABORATORIOS").Texto);
            Assert.Contains("prog_estado =0, lab_codigo=2  where prog_codigo = 9", s.Ultima("update TB_VINC_PROGRAMAS").Texto);
        }

        [Fact]
        public void Un_coordinador_puede_postular_sin_buscar_su_contrato()
        {
            var s = Servidor.Nuevo();
            s.Responder("from TB_CONF_COORDINADORES").Tabla(Ayuda.Tabla(new { n = 0 }));
            s.Responder("inner join CONTRATO c").Tabla(Ayuda.Tabla(new { n = 1 }));

            // A coordinator count of 0 leads to the contract query for periodo 42 and docente 15,
            // and that query's count of 1 is returned.
            Assert.Equal(1, VinculacionDatos.consultarDocentePermitidoPostulacion("15", "42"));
            Assert.Contains("exe.plec_codigo=42 and d.doc_codigo=15", s.Ultima("inner join CONTRATO c").Texto);

            s = Servidor.Nuevo();
            s.Responder("from TB_CONF_COORDINADORES").Tabla(Ayuda.Tabla(new { n = 2 }));

            // A nonzero coordinator count is returned directly, and the contract query never runs.
            Assert.Equal(2, VinculacionDatos.consultarDocentePermitidoPostulacion("15", "42"));
            Assert.Null(s.Ultima("inner join CONTRATO c"));
        }

        [Fact]
        public void Crea_un_proyecto_y_fija_su_fin_a_16_semanas()
        {
            var s = Servidor.Nuevo();
            s.Responder("select top 1 pv_codigo from TB_VINC_PROYECTOS").Tabla(Ayuda.Tabla(new { pv_codigo = 77 }));

            // The project is created with getdate() and the fixed '1', and its code is then read
            // back as the string "77".
            Assert.True(VinculacionDatos.creaNuevoProyecto("2", "42", "15"));
            Assert.Equal("77", VinculacionDatos.codigoProyectoCreado());
            Assert.True(VinculacionDatos.insertarDatosGenerales("Huertos", "1500", "1", "03/03/2025", "77"));

            Assert.Contains("values(getdate(),'1',2,42,15)", s.Ultima("insert into TB_VINC_PROYECTOS").Texto);
            // Style 103 reads the start text as day/month/year, and the end date is set 16 weeks
            // (112 days) later on project 77.
            Assert.Contains("pv_fechaFin=dateadd(WEEK,16 , convert(date,'03/03/2025',103))  where pv_codigo = 77", s.Ultima("update TB_VINC_PROYECTOS").Texto);
        }

        [Fact]
        public void Asigna_materias_y_lineas_de_investigacion_al_proyecto()
        {
            var s = Servidor.Nuevo();
            s.Responder("select count(*) from TB_VINC_MateriasXproyecto").Tabla(Ayuda.Tabla(new { n = 1 }));
            s.Responder("select vlinv_codigo from TB_VINC_lineaInvestigacion").Tabla(Ayuda.Tabla(new { vlinv_codigo = 5 }));

            // The project, escuela and materia codes go in that order.
            Assert.True(VinculacionDatos.insertarMateriaXproyecto("77", "4", "33"));
            Assert.Equal(1, VinculacionDatos.consultarExisteEscuelaMateria("77"));
            Assert.True(VinculacionDatos.validaLineasInvExistencia("8", "77"));

            Assert.Contains("values (77,4,33)", s.Ultima("insert into TB_VINC_MateriasXproyecto").Texto);
            Assert.Contains("li_codigo = 8 and pv_codigo = 77", s.Ultima("select vlinv_codigo").Texto);
        }

        [Fact]
        public void Borra_un_objetivo_solo_despues_de_sus_relaciones()
        {
            var s = Servidor.Nuevo();
            s.Responder("select top 1 vrxp_codigo").Tabla(Ayuda.Tabla(new { vrxp_codigo = 12 }));

            Assert.True(VinculacionDatos.insertarObjetivo("Capacitar", "1", "77"));
            Assert.Equal("12", VinculacionDatos.getUltimoCodigoResultado("77"));
            Assert.True(VinculacionDatos.EliminarObjetivo("6"));

            Assert.Contains("values('Capacitar',1,77)", s.Ultima("insert into TB_VINC_ObjetivosXproyecto").Texto);
            var textos = s.Llamadas.Select(c => c.Texto).ToList();
            // The relation rows must be deleted before the objective's own row.
            Assert.True(textos.IndexOf("delete TB_VINC_ObjetivosResultadosRel where voxp_codigo=6") < textos.IndexOf("delete TB_VINC_ObjetivosXproyecto where voxp_codigo = 6"));

            s.Responder("delete TB_VINC_ObjetivosResultadosRel").Error(50000, "fallo");
            // If the first delete fails, the method returns false and the objective row is never
            // deleted.
            Assert.False(VinculacionDatos.EliminarObjetivo("7"));
            Assert.Null(s.Ultima("delete TB_VINC_ObjetivosXproyecto where voxp_codigo = 7"));
        }

        [Fact]
        public void Arma_la_matriz_de_semanas_y_resultados()
        {
            var s = Servidor.Nuevo();
            s.Responder("select vsxp_codigo from TB_VINC_SemanaXproyecto").Tabla(Ayuda.Tabla(new { vsxp_codigo = 21 }));
            s.Responder("as vrxs_color").Tabla(Ayuda.Tabla(new { vrxs_codigo = 30, vrxp_codigo = 12, vrxs_color = "Green" }));

            // The week number is an int, while the dates are inserted as quoted text.
            Assert.True(VinculacionDatos.insertarSemanaXproyecto("77", 1, "03/03/2025", "09/03/2025"));
            Assert.Equal("21", VinculacionDatos.getCodSemana("77", "1"));
            // Links result 12 to week 21, the code read back just above.
            Assert.True(VinculacionDatos.insertresultadoXsemana("12", "21"));
            Assert.Equal("Green", VinculacionDatos.dataResultSemana("77", "21").Tables[0].Rows[0]["vrxs_color"]);

            Assert.Contains("values (77,1,'03/03/2025','09/03/2025')", s.Ultima("insert into TB_VINC_SemanaXproyecto").Texto);
            Assert.Contains("values(12,21)", s.Ultima("insert into TB_VINC_ResultadoXsemana").Texto);
        }

        [Fact]
        public void Busca_participantes_por_nombre_o_por_cedula()
        {
            var s = Servidor.Nuevo();
            s.Responder("FROM [dbo].[V_VINC_participantesXproyecto]").Tabla(Ayuda.Tabla(new { Name = "ANA PEREZ", Id = "8" }));

            // Mode "1" filters by name. The query is parameterized, sending the project code as
            // the decimal 3 and the search text wrapped in % for LIKE.
            var lista = VinculacionDatos.cargarListaparticipantes(3, "ANA", "1");

            Assert.Equal("8", lista.Single().Id);
            Assert.Equal("ANA PEREZ", lista[0].Name);
            var l = s.Ultima("V_VINC_participantesXproyecto");
            Assert.Contains("([t0].[pv_codigo] = @p0) AND ([t0].[nombre] LIKE @p1)", l.Texto);
            Assert.Contains("ORDER BY [t0].[vpxp_codigo]", l.Texto);
            Assert.Equal(3m, l["@p0"]);
            Assert.Equal("%ANA%", l["@p1"]);

            // Mode "2" returns the cedula as Name and sends the search text the same way.
            VinculacionDatos.cargarListaparticipantes(3, "0102", "2");
            Assert.Contains("SELECT [t0].[cedula] AS [Name]", s.Ultima("V_VINC_participantesXproyecto").Texto);
            Assert.Equal("%0102%", s.Ultima("V_VINC_participantesXproyecto")["@p1"]);
        }

        [Fact]
        public void Registrar_un_participante_lanza_el_error_de_la_base()
        {
            var s = Servidor.Nuevo();
            s.Responder("insert into TB_VINC_ParticipanteXproyecto").Error(50000, "duplicado");

            // Unlike most methods here, a failed insert throws an Exception whose message carries
            // the database text.
            var e = Assert.Throws<Exception>(() => VinculacionDatos.insertarParticipantes("77", "2", "501", "40"));
            Assert.Contains("duplicado", e.Message);
        }

        [Fact]
        public void Agrega_rubros_solo_hasta_el_numero_pedido()
        {
            var s = Servidor.Nuevo();
            // The scripted count means three rubros already exist for the project.
            s.Responder("select count(vga_codigo)").Tabla(Ayuda.Tabla(new { n = 3 }));

            // With 3 existing, a limit of 4 allows the insert, while a limit of 3 returns false
            // and inserts nothing.
            Assert.True(VinculacionDatos.insertarInsertarRubros("5", "77", 4));
            Assert.False(VinculacionDatos.insertarInsertarRubros("6", "77", 3));
            // The comma decimal "120,50" is written as 120.50.
            Assert.True(VinculacionDatos.ActualizaRubrosGastos("5", "120,50", "30", "77", 4));

            Assert.Contains("(5,77)", s.Ultima("insert into TB_VINC_GastoActividad").Texto);
            Assert.DoesNotContain(s.Llamadas, c => c.Texto.Contains("(6,77)"));
            Assert.Contains("vga_AporteZALVIVIA = 120.50,vga_AporteAutogs=30", s.Ultima("update TB_VINC_GastoActividad").Texto);
        }

        [Fact]
        public void El_catalogo_del_presupuesto_da_la_misma_columna_de_detalle_con_o_sin_gastos()
        {
            var s = Servidor.Nuevo();

            // Returns SQL text. With no gasto row for the project the detail column is an empty
            // literal; once a row exists, it comes from pg.vga_detalle.
            Assert.Contains("'' as vga_detalle", VinculacionDatos.cargarGVCatalogoDetallePresupuesto("162", "77"));

            s.Responder("select top 1 vga_codigo").Tabla(Ayuda.Tabla(new { vga_codigo = 1 }));
            Assert.Contains("pg.vga_detalle", VinculacionDatos.cargarGVCatalogoDetallePresupuesto("162", "77"));
        }

        [Fact]
        public void Redacta_y_envia_el_informe_semanal()
        {
            var s = Servidor.Nuevo();
            s.Responder("select vrxs_estadoInf").Tabla(Ayuda.Tabla(new { vrxs_estadoInf = 1 }));

            // Each text is spliced in with a trailing space inside its quotes, as the assertion
            // below expects.
            Assert.True(VinculacionDatos.actualizarInforme("Asunto", "Intro", "Desarrollo", "30"));
            // Sets estadoInf to 1, together with the justification, on row 30.
            Assert.True(VinculacionDatos.actualizarEstadoInforme("Listo", "30"));
            Assert.Equal("1", VinculacionDatos.consultarEstadoInforme("30"));

            Assert.Contains("vrxs_asunto='Asunto ', vrxs_introduccion='Intro '", s.Ultima("set vrxs_asunto").Texto);
            Assert.Contains("vrxs_estadoInf=1, vrxs_justificacion='Listo'  where vrxs_codigo=30", s.Ultima("set vrxs_fechaInforme").Texto);
        }

        [Fact]
        public void Registra_un_gasto_y_devuelve_su_codigo()
        {
            var s = Servidor.Nuevo();
            s.Responder("select top 1 vge_codigo").Tabla(Ayuda.Tabla(new { vge_codigo = 40 }));

            // "25,75" is stored as '25.75' along with the fixed estado 1, and the new code 40 is
            // returned as text.
            Assert.Equal("40", VinculacionDatos.ingresoGastos("3", "25,75", "F-001", "30", "Ferreteria", "Clavos", "http://x/f.pdf"));
            Assert.Contains("values ('3','25.75','F-001','30',1, 'Ferreteria', 'Clavos','http://x/f.pdf')", s.Ultima("insert into TB_VINC_GastoEvidencia").Texto);

            s.Responder("insert into TB_VINC_GastoEvidencia").Error(50000, "fallo");
            // An insert error yields an empty string.
            Assert.Equal("", VinculacionDatos.ingresoGastos("3", "1", "F-002", "30", "X", "Y", "Z"));
        }

        [Fact]
        public void Deja_una_actividad_con_observaciones()
        {
            var s = Servidor.Nuevo();
            // The lookup sends the activity code as the decimal 5.
            s.Responder("FROM [dbo].[TB_VINC_Actividades]").Tabla(Ayuda.Tabla(new { vaxe_codigo = 5m, vaxe_estado = 1, vaxe_observaciones = (string)null }));
            s.Responder("UPDATE [dbo].[TB_VINC_Actividades]").Filas(1);

            // Reads activity 5, then inside a transaction sets its estado to 2 and its
            // observaciones; the last logged call is the commit.
            Assert.True(VinculacionDatos.updateConObservaciones("5", "Falta evidencia", 2));

            Assert.Equal(5m, s.Ultima("FROM [dbo].[TB_VINC_Actividades]")["@p0"]);
            var u = s.Ultima("UPDATE [dbo].[TB_VINC_Actividades]");
            Assert.Contains("SET [vaxe_estado] = @p2, [vaxe_observaciones] = @p3", u.Texto);
            Assert.Equal(2, u["@p2"]);
            Assert.Equal("Falta evidencia", u["@p3"]);
            Assert.Equal("COMMIT TRANSACTION", s.Llamadas.Last().Texto);

            s = Servidor.Nuevo();
            // With no scripted row the activity is not found, so the method returns false without
            // running any UPDATE.
            Assert.False(VinculacionDatos.updateConObservaciones("6", "x", 2));
            Assert.Null(s.Ultima("UPDATE"));
        }

        [Fact]
        public void Guarda_los_documentos_de_avance_solo_de_un_proyecto_existente()
        {
            var s = Servidor.Nuevo();
            // A count of 1 confirms that project 77 exists, so its URL is saved.
            s.Responder("select count(pv_codigo) from TB_VINC_PROYECTOS").Tabla(Ayuda.Tabla(new { n = 1 }));
            s.Responder("select pv_urlInformeAvance").Tabla(Ayuda.Tabla(new { u = "http://x/inf.pdf" }));

            Assert.True(VinculacionDatos.insertarUrlArchivosInfomreAvance("http://x/inf.pdf", "77"));
            Assert.Equal("http://x/inf.pdf", VinculacionDatos.get_urlInfomreAvance("77"));
            Assert.Contains("set pv_urlInformeAvance= 'http://x/inf.pdf'  where pv_codigo = 77", s.Ultima("update TB_VINC_PROYECTOS").Texto);

            // Scripting the same text again makes the count 0, so the memo URL is refused and
            // never written.
            s.Responder("select count(pv_codigo) from TB_VINC_PROYECTOS").Tabla(Ayuda.Tabla(new { n = 0 }));
            Assert.False(VinculacionDatos.insertarUrlArchivosMemoAvance("http://x/memo.pdf", "78"));
            Assert.Null(s.Ultima("set pv_urlMemoAvance"));
        }

        [Fact]
        public void Da_los_estudiantes_del_proyecto_para_el_reporte()
        {
            var s = Servidor.Nuevo();
            s.Responder("from TB_VINC_ParticipanteXproyecto pp").Tabla(Ayuda.Tabla(new { vpxp_codigo = "8", est_cedula = "0102", est_nombre = "ANA", vpxp_horaDedicacion = "40" }));

            var ds = VinculacionDatos.DatosParticipEstudiante("77");

            Assert.Equal("ANA", ds.Tables[0].Rows[0]["est_nombre"]);
            // Lists only participants of type 2 in project 77.
            Assert.Contains("pp.vpxp_tipoParticipante=2 and pp.pv_codigo = 77", s.Ultima("from TB_VINC_ParticipanteXproyecto pp").Texto);
        }

        [Fact]
        public void Califica_las_competencias_y_cuenta_las_respuestas()
        {
            var s = Servidor.Nuevo();
            s.Responder("select count(ee.vencxe_codigo)").Tabla(Ayuda.Tabla(new { n = 4 }));

            Assert.True(VinculacionDatos.insertarPreguntasCompetencias("8", "1", "B", "8"));
            // "8,5" is written as 8.5 for participant 8 in project 77.
            Assert.True(VinculacionDatos.actualizarEstadoEscuesta("8", "77", "Bien", "8,5"));
            // Counts the answers with calificación 3 to question 1 in project 77.
            Assert.Equal(4, VinculacionDatos.totalEstuduantesXrespuesta("77", "1", "3"));

            Assert.Contains("values (8,1,'B',8)", s.Ultima("insert into TB_VINC_evalCompetenciasXestudiante").Texto);
            Assert.Contains("vpxp_totalEvalCompet=8.5  where pv_codigo=77 and vpxp_codigo=8", s.Ultima("update TB_VINC_ParticipanteXproyecto").Texto);
            Assert.Contains("ee.vencxe_codPregunta=1 and  ee.vencxe_codCalif=3", s.Ultima("select count(ee.vencxe_codigo)").Texto);
        }

        [Fact]
        public void Oculta_y_recupera_un_parametro_de_url()
        {
            // The encoded text is fixed for a given input and decodes back to that input.
            var c = VinculacionDatos.EncryptUrl("pv=77");

            Assert.Equal("cAB2AD0ANwA3AA==", c);
            Assert.Equal("pv=77", VinculacionDatos.DecryptUrl(c));
        }
    }
}
