/*
 * Checks that Connection.Conectar builds an unopened connection to the ejemplo_proyectofinal
 * database, and that getInstance returns one shared object.
 */
using System.Data;
using System.Data.SqlClient;
using GarveLor.Dapper;
using Xunit;

namespace Datos.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void Conectar_abre_contra_la_cadena_del_config()
        {
            var s = Servidor.Nuevo();
            s.Responder("FROM PRODUCTO").Tabla(Ayuda.Tabla(new { NOMBRE = "Pan" }));

            using (var cn = Connection.getInstance().Conectar())
            {
                Assert.Equal(ConnectionState.Closed, cn.State);
                cn.Open();
                Assert.Equal("ejemplo_proyectofinal", cn.Database);
                // Opening the connection and running a query shows the configured string reaches
                // the recorded server.
                Assert.Equal("Pan", new SqlCommand("SELECT NOMBRE FROM PRODUCTO", cn).ExecuteScalar());
            }
            Assert.Same(Connection.getInstance(), Connection.getInstance());
        }
    }
}
