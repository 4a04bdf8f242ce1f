/*
 * Tests static helpers that build SQL text for docente publications. Some run against the
 * Servidor, whose replies are matched by a fragment of the command text. Others only return the
 * text, which is checked directly. Assertions look for string fragments such as inserted values,
 * WHERE clauses and quotes escaped in LIKE patterns. The last two tests also read connection
 * strings for the Config and Login catalogs through Conexion.ObtenerCadena.
 */
using System.Data;
using System.Linq;
using Xunit;
using PublicacionesDocente = Datos.Docente.Publicaciones.PublicacionesDocente;

namespace Datos.Tests
{
    public class PublicacionesDocenteTests
    {
        [Fact]
        public void Crea_actualiza_y_lee_una_publicacion_con_sus_24_columnas()
        {
            var s = Servidor.Nuevo();
            // The insert returns the new pub_codigo through SCOPE_IDENTITY, and this scripted row
            // supplies 42.
            s.Responder("INSERT INTO [dbo].[Publicaciones]").Tabla(Ayuda.Tabla(new { pub_codigo = 42 }));
            var fila = new DataTable();
            // Builds one row of 24 string columns c0 to c23 holding v0 to v23.
            // CargarPublicacionXDoc must flatten it into an array in column order.
            for (int i = 0; i < 24; i++) fila.Columns.Add("c" + i, typeof(string));
            fila.Rows.Add(Enumerable.Range(0, 24).Select(i => (object)("v" + i)).ToArray());
            s.Responder("from publicaciones").Tabla(fila);

            // With an empty third argument, the call takes the insert path. The first argument is
            // pasted into the VALUES list unchanged, and 42 comes back as a string.
            Assert.Equal("42", PublicacionesDocente.insertarPublicacion("593,1,'TITULO'", "u", "", ""));
            // With a code in the third argument, the call takes the update path. The fourth
            // argument is a pipe-separated list p0 to p40. The assertion below shows p20 ends up
            // in the WHERE clause and p40 in pub_numeracionPagina.
            Assert.Equal("42", PublicacionesDocente.insertarPublicacion("", "u", "42", string.Join("|", Enumerable.Range(0, 41).Select(i => "p" + i))));
            var arr = PublicacionesDocente.CargarPublicacionXDoc("42");

            Assert.Equal(Enumerable.Range(0, 24).Select(i => "v" + i), arr);
            Assert.Contains(") VALUES (593,1,'TITULO') select SCOPE_IDENTITY()", s.Ultima("INSERT INTO [dbo].[Publicaciones]").Texto);
            Assert.Contains(",pub_numeracionPagina=p40 where  pub_codigo =p20", s.Ultima("update Publicaciones").Texto);
            Assert.Contains("where pub_codigo = 42", s.Ultima("from publicaciones").Texto);
        }

        [Fact]
        public void Arma_la_busqueda_de_publicaciones_por_titulo_y_docente()
        {
            // Spaces in the title become % wildcards and the apostrophe is doubled, which gives
            // '%Redes%de%O''Neil%'.
            var sql = PublicacionesDocente.cargarPublicaciones("Redes de O'Neil", "15");

            Assert.Contains("and pub_titulo like '%Redes%de%O''Neil%' and d.doc_codigo = '15' order by pub_codigo desc", sql);
            // An empty title drops the title filter entirely.
            Assert.DoesNotContain("pub_titulo like", PublicacionesDocente.cargarPublicaciones("", ""));
            Assert.EndsWith("where pub_codigo = 42", PublicacionesDocente.cargarArchivosPublicaciones("42"));
        }

        [Fact]
        public void Agrega_cuenta_y_lista_los_autores_de_una_publicacion()
        {
            var s = Servidor.Nuevo();
            s.Responder("select count(pxdoc_codigo)").Tabla(Ayuda.Tabla(new { n = 2 }));

            // The four codes are inserted unquoted and in argument order, as values(15,999,3,1).
            Assert.True(PublicacionesDocente.insertarDocenteTablaDocXPub("15", "999", "3", "1"));
            Assert.Equal(2, PublicacionesDocente.validarIngresoDocente("42"));
            // pub_codigo 999 in the update is not among this call's arguments. The assertion
            // relies on the insert two lines earlier, so these calls must stay in this order.
            PublicacionesDocente.ModificarEscuelaInvestigador("7", "15");

            Assert.Contains("values(15,999,3,1)", s.Ultima("insert into publicacion_docentes").Texto);
            Assert.Contains("where pub_codigo = 42", s.Ultima("select count(pxdoc_codigo)").Texto);
            Assert.Contains("set pxdoc_escuela = 7 where doc_codigo = 15 and pub_codigo = 999", s.Ultima("update publicacion_docentes").Texto);
            // These two only build text. In ConsultarDocente the space in the name becomes %, as
            // in the title search.
            Assert.Contains("pub_codigo =42 union", PublicacionesDocente.cargarDocentesActualizar("42"));
            Assert.Contains("like '%PEREZ%ANA%'", PublicacionesDocente.ConsultarDocente("PEREZ ANA"));
        }

        [Fact]
        public void Llena_las_listas_del_formulario_y_lee_pais_y_ciudades_de_Config()
        {
            var s = Servidor.Nuevo();
            s.Responder("from pais").Tabla(Ayuda.Tabla(new { pai_codigo = 593, pai_nombre = "ECUADOR" }));
            s.Responder("from [dbo].[Country]").Tabla(Ayuda.Tabla(new { code = "ECU" }));
            s.Responder("from [dbo].[City]").Tabla(Ayuda.Tabla(new { Name = "QUITO", ID = 1 }));

            Assert.Equal("ECUADOR", PublicacionesDocente.ddlPais().Tables[0].Rows[0]["pai_nombre"]);
            // codePais filters Country by pais_sadui using the code it is given, here 593, and
            // returns the code column as a string.
            Assert.Equal("ECU", PublicacionesDocente.codePais("593"));
            Assert.Equal("QUITO", PublicacionesDocente.cargarCiudad("ECU").Tables[0].Rows[0]["Name"]);

            Assert.Contains("where pais_sadui = 593", s.Ultima("from [dbo].[Country]").Texto);
            Assert.Contains("where CountryCode = 'ECU'", s.Ultima("from [dbo].[City]").Texto);
            // The Config connection string names the Config catalog and the sa login.
            Assert.Contains("Initial Catalog=Config;User ID=sa;", Conexion.ObtenerCadena("Config"));
        }

        [Fact]
        public void Lee_los_correos_a_notificar_de_Login_y_de_los_autores()
        {
            var s = Servidor.Nuevo();
            s.Responder("FROM usuario").Tabla(Ayuda.Tabla(new { mail = "a@u.ec,b@u.ec" }));
            s.Responder("AS [mail_Institucional]").Tabla(Ayuda.Tabla(new { mail_Institucional = "d@u.ec" }));

            // The administrative mail list is returned exactly as stored, commas included.
            Assert.Equal("a@u.ec,b@u.ec", PublicacionesDocente.obtenerEmailAdministrativo());
            Assert.Equal("d@u.ec", PublicacionesDocente.obtenerEmailDocentes("42"));

            Assert.Contains("id_Rol IN(49)", s.Ultima("FROM usuario").Texto);
            // The docentes query is filtered by the publication code given, 42.
            Assert.Contains("pd.pub_codigo = 42", s.Ultima("AS [mail_Institucional]").Texto);
            Assert.Contains("Initial Catalog=Login;User ID=sa;", Conexion.ObtenerCadena("Login"));
        }
    }
}
