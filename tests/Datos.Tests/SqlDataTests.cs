/*
 * Exercises the SqlData helpers over the connection string named Conexion, while the fake SQL
 * server records every call. The tests pin down how many result sets each reader exposes and how
 * parameters are passed: null becomes DBNull, and NVarChar text is upper-cased except for
 * varFormulario. They also check what Scalar and NonQuery return with and without a transaction,
 * that raw SQL runs as plain text, and that server errors arrive as SqlException.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Xunit;

namespace Datos.Tests
{
    public class SqlDataTests
    {
        static readonly string Cadena = ConfigurationManager.ConnectionStrings["Conexion"].ConnectionString;

        [Fact]
        public void Lee_filas_de_un_procedimiento()
        {
            var s = Servidor.Nuevo();
            // Two result sets are scripted so the tests can tell the single-set reader from the
            // multiple one.
            s.Responder("USP_LISTAR").Tabla(Ayuda.Tabla(new { ID = 1, NOMBRE = "Ana" }, new { ID = 2, NOMBRE = "Luis" }))
                                     .Tabla(Ayuda.Tabla(new { TOTAL = 2 }));

            using (var r = SqlData.Reader(Cadena, "USP_LISTAR", new SqlParameter("@Nombre", "a")))
            {
                Assert.True(r.Read());
                Assert.Equal("Ana", r["NOMBRE"]);
                Assert.True(r.Read());
                Assert.False(r.Read());
                // Reader exposes only the first set. After its two rows NextResult is false, even
                // though a second table exists.
                Assert.False(r.NextResult());
            }
            using (var r = SqlData.ReaderMultiple(Cadena, "USP_LISTAR"))
            {
                while (r.Read()) { }
                // ReaderMultiple keeps the second set reachable, and its TOTAL is 2.
                Assert.True(r.NextResult());
                Assert.True(r.Read());
                Assert.Equal(2, r["TOTAL"]);
            }
            var dt = SqlData.GetData("USP_LISTAR", Cadena, new[] { new SqlParameter("@Nombre", "lu") });
            Assert.Equal(new[] { 1, 2 }, dt.Rows.Cast<DataRow>().Select(f => (int)f["ID"]));

            // Reader, ReaderMultiple and GetData each made one call, three in all.
            Assert.Equal(3, s.Llamadas.Count(l => l.Texto == "USP_LISTAR"));
            Assert.Equal("lu", s.Ultima("USP_LISTAR")["@Nombre"]);

            // A null parameter value reaches the server as DBNull, and a null parameter array is
            // accepted.
            SqlData.GetData("USP_LISTAR", Cadena, new[] { new SqlParameter("@Nombre", (object)null) });
            Assert.Equal(DBNull.Value, s.Ultima("USP_LISTAR")["@Nombre"]);
            Assert.Equal(2, SqlData.GetData("USP_LISTAR", Cadena, null).Rows.Count);
        }

        [Fact]
        public void Los_parametros_nvarchar_van_en_mayusculas_salvo_varFormulario()
        {
            var s = Servidor.Nuevo();

            // A string value gives an NVarChar parameter. The explicitly VarChar parameter and the
            // null one cover the exceptions.
            SqlData.NonQuery(Cadena, "USP_GUARDAR", new SqlParameter("@Nombre", "ana maria"), new SqlParameter("@varFormulario", "Ficha"),
                new SqlParameter("@Codigo", SqlDbType.VarChar) { Value = "ab" }, new SqlParameter("@Nota", (object)null));

            var l = s.Ultima("USP_GUARDAR");
            // The NVarChar value is upper-cased. varFormulario keeps its case and is recorded
            // without the @ prefix, and the VarChar value stays lowercase.
            Assert.Equal("ANA MARIA", l["@Nombre"]);
            Assert.Equal("Ficha", l["varFormulario"]);
            Assert.Equal("ab", l["@Codigo"]);
            Assert.Equal(DBNull.Value, l["@Nota"]);
        }

        [Fact]
        public void Scalar_devuelve_el_primer_valor()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_CONTAR").Tabla(Ayuda.Tabla(new { N = 5, OTRO = 9 }));

            // The first column of the first row is returned: 5 from N, not 9 from OTRO.
            Assert.Equal(5, SqlData.Scalar(Cadena, "USP_CONTAR", new SqlParameter("@Desde", new DateTime(2024, 3, 1))));
            Assert.Equal(new DateTime(2024, 3, 1), s.Ultima("USP_CONTAR")["@Desde"]);
        }

        [Fact]
        public void NonQuery_devuelve_filas_afectadas_tambien_en_transaccion()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_GUARDAR").Filas(1);

            Assert.Equal(1, SqlData.NonQuery(Cadena, "USP_GUARDAR", new SqlParameter("@Monto", 12.5m)));
            using (var cn = new SqlConnection(Cadena))
            {
                cn.Open();
                var tx = cn.BeginTransaction();
                // The transaction overload runs on the transaction's connection, so the call log
                // shows this call between BEGIN and COMMIT.
                Assert.Equal(1, SqlData.NonQuery(tx, "USP_GUARDAR", new SqlParameter("@Monto", 3m)));
                tx.Commit();
            }

            Assert.Equal(new[] { "USP_GUARDAR", "BEGIN TRANSACTION", "USP_GUARDAR", "COMMIT TRANSACTION" }, s.Llamadas.Select(l => l.Texto));
            Assert.Equal(3m, s.Ultima("USP_GUARDAR")["@Monto"]);
        }

        [Fact]
        public void ReaderQuery_corre_sql_suelto()
        {
            var s = Servidor.Nuevo();
            s.Responder("FROM TB_PROMOCION").Tabla(Ayuda.Tabla(new { ID = 7, DESCUENTO = 0.15m }));

            var dt = SqlData.ReaderQuery(Cadena, "SELECT ID, DESCUENTO FROM TB_PROMOCION WHERE ACTIVO = 1");

            Assert.Equal("dtPromocion", dt.TableName);
            Assert.Equal(0.15m, dt.Rows[0]["DESCUENTO"]);
            // The lookup uses a lowercase fragment, and the call ran as plain text, not as a
            // stored procedure.
            Assert.False(s.Ultima("from tb_promocion").EsProcedimiento);
        }

        [Fact]
        public void Un_error_del_servidor_llega_como_SqlException()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTAR").Error(50001, "no hay periodo");

            // The scripted error number and text reach the caller unchanged.
            var ex = Assert.Throws<SqlException>(() => SqlData.Reader(Cadena, "USP_LISTAR"));
            Assert.Equal(50001, ex.Number);
            Assert.Equal("no hay periodo", ex.Errors[0].Message);
        }
    }
}
