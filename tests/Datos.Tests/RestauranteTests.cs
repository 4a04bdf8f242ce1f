/*
 * Runs the restaurant data classes against the database named by the Restaurante connection
 * string. The constructor empties the tables before each test. CerrandoCajas closes the message
 * boxes the classes open and records their text, and Leer turns a DAO's open reader into
 * pipe-joined rows. Each test adds rows, lists them through the DAO's dr reader, and then closes
 * the DAO's connection, which the listing leaves open for that reader.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Odbc;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Datos.Tests
{
    /// <summary>The restaurant classes against MariaDB (sql/restaurante.sql), through ODBC.</summary>
    public class RestauranteTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every one. ingredeplato
        /// holds plato and ingrediente number pairs, as the insert further down shows, so it is
        /// emptied ahead of platos and ingredientes.
        /// </summary>
        public RestauranteTests()
        {
            using (var cn = new OdbcConnection(ConfigurationManager.ConnectionStrings["Restaurante"].ConnectionString))
            {
                cn.Open();
                foreach (var tabla in new[] { "ingredeplato", "almacen", "empleados", "ingredientes", "platos" })
                    new OdbcCommand("DELETE FROM " + tabla, cn).ExecuteNonQuery();
            }
        }

        /// <summary>Runs the action while every message box that opens is read and closed.</summary>
        static List<string> CerrandoCajas(Action accion)
        {
            var textos = new List<string>();
            var fin = false;
            // A background thread polls Application.OpenForms every 50 ms while the action runs on
            // the test thread, so modal boxes that would block the action get closed.
            var cerrador = new Thread(() =>
            {
                while (!fin)
                {
                    // The collection is copied first because closing a form removes it from
                    // OpenForms while the loop is still running.
                    foreach (Form f in new List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
                    {
                        // When the form type has a private msgbox_text field, that field holds the
                        // box message; otherwise the form's caption is recorded.
                        var campo = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                        lock (textos) textos.Add(campo?.GetValue(f) as string ?? f.Text);
                        // Close runs through Invoke on the thread that owns the form.
                        f.Invoke(new Action(f.Close));
                    }
                    Thread.Sleep(50);
                }
            });
            cerrador.Start();
            // The finally block stops and joins the poller even when the action throws, so the
            // recorded texts are complete before they are returned.
            try { accion(); } finally { fin = true; cerrador.Join(); }
            return textos;
        }

        /// <summary>
        /// Reads every remaining row and joins the named columns with '|', so nombre and
        /// descripcion give "Central|Bodega principal". It then closes the reader so the caller can
        /// close the connection.
        /// </summary>
        static List<string> Leer(OdbcDataReader dr, params string[] columnas)
        {
            var filas = new List<string>();
            while (dr.Read())
                filas.Add(string.Join("|", Array.ConvertAll(columnas, c => dr[c].ToString())));
            dr.Close();
            return filas;
        }

        [Fact]
        public void Almacen_se_agrega_y_se_lista()
        {
            var d = new Dalmacen();
            var cajas = CerrandoCajas(() => Assert.True(d.AgregarAlmacen("Central", "Bodega principal")));
            // A successful add shows exactly one box, carrying the confirmation text.
            Assert.Equal(new[] { "AGREGADO CORRECTAMENTE" }, cajas);
            Assert.True(d.dListaAlmacen());
            Assert.Equal(new[] { "Central|Bodega principal" }, Leer(d.dr, "nombre", "descripcion"));
            d.Con.cn.Close();
        }

        [Fact]
        public void Empleados_se_agregan_y_se_listan()
        {
            var d = new Dempleados();
            CerrandoCajas(() => Assert.True(d.AgregarEmpleados("0102030405", 2223344, 99887766, 12345, "Ana", "Paz")));
            Assert.True(d.dListaEmpleados());
            Assert.Equal(new[] { "0102030405|Ana|Paz|12345|2223344|99887766" }, Leer(d.dr, "ci", "nombre", "apellido", "nross", "telefono", "movil"));
            d.Con.cn.Close();
        }

        [Fact]
        public void Ingredientes_y_platos_se_agregan_y_se_listan_con_los_ingredientes_de_cada_plato()
        {
            var i = new Dingredientes();
            var p = new Dplatos();
            CerrandoCajas(() =>
            {
                Assert.True(i.AgregarIngredientes("Arroz"));
                Assert.True(i.AgregarIngredientes("Pollo"));
                Assert.True(p.AgregarPlatos(12, "Arroz con pollo", "Fuerte"));
            });
            Assert.True(i.dListaIngredientes());
            Assert.Equal(new[] { "Arroz", "Pollo" }, Leer(i.dr, "nombre"));
            i.Con.cn.Close();
            Assert.True(p.dListaPlatos());
            Assert.Equal(new[] { "12|Arroz con pollo|Fuerte" }, Leer(p.dr, "precio", "nombre", "tipo"));
            p.Con.cn.Close();

            using (var cn = new OdbcConnection(ConfigurationManager.ConnectionStrings["Restaurante"].ConnectionString))
            {
                cn.Open();
                // Pairs every plato with every ingrediente. One plato and two ingredientes give
                // two link rows, which are listed by name below.
                new OdbcCommand("INSERT INTO ingredeplato SELECT p.nro, i.nro FROM platos p, ingredientes i", cn).ExecuteNonQuery();
            }
            var ip = new Dingdepla();
            Assert.True(ip.dListaIngreDePlato());
            Assert.Equal(new[] { "Arroz con pollo|Arroz", "Arroz con pollo|Pollo" }, Leer(ip.dr, "plato", "ingrediente"));
            ip.Con.cn.Close();
        }

        [Fact]
        public void Un_error_de_ODBC_muestra_el_mensaje_y_devuelve_false()
        {
            var d = new Dalmacen();
            bool r = true;
            // A 60-character name is longer than the column allows. The database rejects it with a
            // "too long" message, which the class shows before reporting false.
            var cajas = CerrandoCajas(() => r = d.AgregarAlmacen(new string('x', 60), "demasiado largo"));
            Assert.False(r);
            Assert.Contains("too long", Assert.Single(cajas));
            Assert.True(d.dListaAlmacen());
            // Nothing was stored after the failure.
            Assert.Empty(Leer(d.dr, "nombre"));
        }

        [Fact]
        public void Otro_error_muestra_el_mensaje_y_devuelve_false()
        {
            var d = new Dalmacen();
            // Opening the DAO's connection beforehand makes the add fail with an error that does
            // not come from ODBC. That error must surface as the generic box text.
            d.Con.cn.Open();
            bool r = true;
            var cajas = CerrandoCajas(() => r = d.AgregarAlmacen("Central", "Bodega principal"));
            Assert.False(r);
            Assert.Equal("ERROR EN EL PRIMER CATCH", Assert.Single(cajas));
        }
    }
}
