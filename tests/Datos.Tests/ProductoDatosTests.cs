/*
 * Checks the product data-access singleton. Catalog and lookup reads map scripted rows into model
 * objects, and writes are checked through the parameters recorded per stored procedure. Product
 * registration is a chain: SP_GenerarCodigoProducto returns a code through an output parameter,
 * USP_REGISTROPRODUCTO inserts the base product, and USP_REGISTROPRODUCTOPP then runs once per
 * country row with that code. A failing catalog read logs the error and returns an empty list. A
 * failing registration logs the error and rethrows before any per-country insert.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Modelos;
using Xunit;

namespace Datos.Tests
{
    public class ProductoDatosTests
    {
        static ProductoDatos Dao => ProductoDatos.getInstance();

        [Fact]
        public void Busca_el_catalogo_por_pais()
        {
            var s = Servidor.Nuevo();
            // The DAO reads these column names. idProducto becomes Codigo and Nombre becomes
            // NombreProducto in the mapped item.
            s.Responder("SP_ListarProductosByPais_V2").Tabla(Ayuda.Tabla(
                new { idProducto = "P001", Foto = "a.png", Nombre = "TE VERDE", PrecioUnitario = 12.5m }));

            // Of the five arguments, the first goes to @NombrePais and the last to @IDCLIENTE. The
            // middle three are not checked.
            var r = Dao.ListarProductosByPais("01", "03", "01", "1", "C9");

            var p = Assert.Single(r);
            // The price is compared as the double 12.5, although the scripted column holds decimal
            // 12.5m.
            Assert.Equal(("P001", "a.png", "TE VERDE", 12.5), (p.Codigo, p.Foto, p.NombreProducto, p.PrecioUnitario));
            var l = s.Ultima("SP_ListarProductosByPais_V2");
            Assert.Equal("01", l["@NombrePais"]);
            Assert.Equal("C9", l["@IDCLIENTE"]);
        }

        [Fact]
        public void El_catalogo_se_traga_el_error_y_lo_registra()
        {
            var s = Servidor.Nuevo();
            s.Responder("SP_ListarProductosByPais_V2").Error(50000, "fallo");

            // A failing catalog query does not throw. The DAO returns an empty list and writes to
            // the error log instead.
            Assert.Empty(Dao.ListarProductosByPais("01", "03", "01", "1", "C9"));
            Assert.Contains(s.Llamadas, c => c.Texto == "USP_RegistrarLogErrores");
        }

        [Fact]
        public void Registra_el_producto_y_una_fila_por_pais_con_el_codigo_generado()
        {
            var s = Servidor.Nuevo();
            // The generated code arrives through the @CodGenerado output parameter rather than a
            // result set, and every per-country row must reuse it.
            s.Responder("SP_GenerarCodigoProducto").Salida("@CodGenerado", "P0000042");
            // One affected row is what lets RegistroProducto report true.
            s.Responder("USP_REGISTROPRODUCTO").Filas(1);
            var producto = new ProductoV2 { UnidadMedida = "ml", Contenido = "500", IdPresentacion = "01", Descripcion = "Te", Linea = "L1", Puntos = 10m, Paquete = "01", LineaCDR = "L1", Canal = "01", Pais = "01" };
            // Two countries mean two USP_REGISTROPRODUCTOPP calls. The names are given in lower
            // case so the upper-casing can be seen below.
            var paises = new List<ProductoPais>
            {
                new ProductoPais { Pais = "01", Nombre = "te verde", Foto = "a.png", IdProductoPeruShop = "9", Beneficios = "b", Ingredientes = "i", Consumo = "c", Prod_Promo = true },
                new ProductoPais { Pais = "02", Nombre = "te rojo", Foto = "b.png", IdProductoPeruShop = "9", Beneficios = "b", Ingredientes = "i", Consumo = "c" },
            };

            Assert.True(Dao.RegistroProducto(producto, paises));

            // This pins the exact order and count of calls: code, base product, then one
            // per-country insert per list item. No log call appears.
            Assert.Equal(new[] { "SP_GenerarCodigoProducto", "USP_REGISTROPRODUCTO", "USP_REGISTROPRODUCTOPP", "USP_REGISTROPRODUCTOPP" },
                s.Llamadas.Select(c => c.Texto));
            Assert.Equal(10m, s.Ultima("USP_REGISTROPRODUCTO")["@PUNTOS"]);
            var pp = s.Llamadas.Where(c => c.Texto == "USP_REGISTROPRODUCTOPP").ToList();
            Assert.All(pp, c => Assert.Equal("P0000042", c["@IDPRODUCTO"]));
            // Names are upper-cased on the way, so te verde is sent as TE VERDE.
            Assert.Equal(new object[] { "TE VERDE", "TE ROJO" }, pp.Select(c => c["@NOMBRE"]));
            // Only the first country set Prod_Promo, and the flag is forwarded as a boolean.
            Assert.Equal(true, pp[0]["@PROD_PROMO"]);

            s.Responder("USP_REGISTROPRODUCTOPP").Filas(1);
            // RegistroProductoPais can also run alone. It then needs rows that already carry
            // IdProducto, which is set here by hand to the code generated above.
            paises[0].IdProducto = "P0000042";
            Assert.True(Dao.RegistroProductoPais(paises.Take(1).ToList()));
            Assert.Equal(true, s.Ultima("USP_REGISTROPRODUCTOPP")["@PROD_PROMO"]);
        }

        [Fact]
        public void Si_falla_el_producto_no_registra_paises_y_lo_registra_en_el_log()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_REGISTROPRODUCTO").Error(50000, "fallo");

            // An empty ProductoV2 is enough, because the failure comes from the scripted reply and
            // not from the data.
            Assert.Throws<SqlException>(() => Dao.RegistroProducto(new ProductoV2(),
                new List<ProductoPais> { new ProductoPais { Nombre = "x" } }));
            // Once the base product fails, no per-country insert runs, yet the error is still
            // logged.
            Assert.DoesNotContain(s.Llamadas, c => c.Texto == "USP_REGISTROPRODUCTOPP");
            Assert.Contains(s.Llamadas, c => c.Texto == "USP_RegistrarLogErrores");
        }

        [Fact]
        public void Lista_las_lineas_para_el_combo()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTADOLINEA").Tabla(Ayuda.Tabla(new { idLinea = "L1", Nombre = "Bebidas" }));

            var c = Assert.Single(Dao.ListadoComboLinea());
            // The Nombre column maps to nombreLinea.
            Assert.Equal(("L1", "Bebidas"), (c.idLinea, c.nombreLinea));
        }

        [Fact]
        public void Obtiene_la_linea_y_el_precio_cdr_de_un_producto_por_pais()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_OBTENER_LINEA_PRECIOCDR_BY_PRODUCTO").Tabla(Ayuda.Tabla(new { LineaCDR = "L2", precioCDR = 8.5m }));

            // The argument is a product-per-country id, sent as @IdProductoxPais.
            var r = Assert.Single(Dao.ObtenerLineaPrecioCDR_By_IdProductoPais("PP7"));

            Assert.Equal(("L2", 8.5), (r.idLinea, r.PrecioCDR));
            Assert.Equal("PP7", s.Ultima("USP_OBTENER_LINEA_PRECIOCDR_BY_PRODUCTO")["@IdProductoxPais"]);
        }

        [Fact]
        public void Da_los_datos_de_un_producto_para_el_cdr()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_DATOS_PRODUCTO_SELECCIONADO_CDR").Tabla(Ayuda.Tabla(new
            {
                IdProducto = "P1", IdProductoxPais = "PP1", Nombre = "TE", Foto = "a.png",
                precioCDR = 7.25m, IdProductoPeruShop = "9", UnidadesPorPresentacion = 12
            }));

            var p = Assert.Single(Dao.ListaDatosProductosCDR("P1", "44556677"));

            // UnidadesPorPresentacion maps to UnidadPresentacion. precioCDR is compared as a
            // decimal here, unlike PrecioCDR above.
            Assert.Equal(("PP1", 7.25m, 12), (p.ProductoPais, p.precioCDR, p.UnidadPresentacion));
            // The second argument is the one sent as @dni_yw.
            Assert.Equal("44556677", s.Ultima("USP_DATOS_PRODUCTO_SELECCIONADO_CDR")["@dni_yw"]);
        }

        [Fact]
        public void Multiplica_los_puntos_de_promocion()
        {
            var s = Servidor.Nuevo();

            // The return value is ignored, and only @FACTOR is checked.
            Dao.Factor_X_PuntosPromocion(3);

            Assert.Equal(3, s.Ultima("USP_FACTOR_X_PUNTOS")["@FACTOR"]);
        }

        [Fact]
        public void Registra_una_regla_de_venta_directa()
        {
            var s = Servidor.Nuevo();
            var regla = new ProductoV2.ReglasProductoVD { Estado_Consultor = true, Maximo_uni_Consultor = 2, Antiguedad_Patrocinador = 6 };

            Dao.RegistroReglasProductosVD(regla, "PP1", "01");

            var l = s.Ultima("USP_REGISTRO_REGLAS_PRODUCTOS_VD");
            // The third argument, 01, is not asserted. Only the rule fields and the
            // product-per-country id are checked.
            Assert.Equal((true, 2, 6, "PP1"), ((bool)l["@ESTADO_CONSULTOR"], (int)l["@MAXIMO_UNI_CONSULTOR"], (int)l["@ANTIGUEDAD_PATROCINADOR"], (string)l["@IDPRODUCTOXPAIS"]));
        }

        [Fact]
        public void Registra_una_promocion_unica_por_tipo_de_compra()
        {
            var s = Servidor.Nuevo();

            Dao.RegistroPromo_Unica_TC(new ProductoV2.PromoUnica_TC { Estado = true, Maximo_uni = 1, Tipo_Compra = "02" }, "PP1", "01");

            var l = s.Ultima("USP_REGISTRO_PROMOCION_UNICA_TC");
            Assert.Equal("02", l["@TIPO_COMPRA"]);
            Assert.Equal(1, l["@MAXIMO_UNI"]);
        }

        [Fact]
        public void Registra_una_promocion_unica_por_paquete_y_valida_el_tope_por_cliente()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_REGISTRO_PROMOCION_UNICA_PAQUETES").Tabla(Ayuda.Tabla(new { IDPROMOU = 15 }));
            s.Responder("USP_CANT_PROMOU_PAQUETE").Tabla(Ayuda.Tabla(new { MAXIMO_UNI = 2, MENSAJE = "Solo 2" }));

            // These are two independent procedures. The registration returns IDPROMOU 15 as the
            // id.
            var id = Dao.RegistroPromo_Unica_Paquete(new ProductoV2.PromoUnica_Paquete { IdProductoXPais = "PP1", CadenaTCliente = "01,03", CadenaTCompra = "02", Pais = "01", Maximo_uni = 2, Obligatorio = true });
            // The limit check takes product, client and a requested quantity of 3. It returns the
            // maximum units and the message from the scripted row.
            var v = Dao.Cantidad_Maxima_PromoU_Paquete("PP1", "C9", 3);

            Assert.Equal(15, id);
            // CadenaTCliente is sent as the comma-separated text it was given.
            Assert.Equal("01,03", s.Ultima("USP_REGISTRO_PROMOCION_UNICA_PAQUETES")["@CADENA_TCLIENTE"]);
            Assert.Equal((2, "Solo 2"), (v.CantMaxima, v.Mensaje));
            Assert.Equal(3, s.Ultima("USP_CANT_PROMOU_PAQUETE")["@CANTIDAD_SHOP"]);
        }
    }
}
