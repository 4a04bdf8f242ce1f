/*
 * Drives ArchivosDAO against the shared test SQL server: each test clears it with Servidor.Nuevo,
 * registers result sets by procedure name, calls a DAO method, then reads the recorded parameters
 * with Ultima. Listings check how columns map to model properties, registrations check the
 * parameter names, values and types sent, and the last test checks that a failing call is logged
 * and rethrown. Calls with no registered answer are inspected only for their parameters.
 */
using System;
using System.Data.SqlClient;
using Modelos;
using Xunit;

namespace Datos.Tests
{
    public class ArchivosDAOTests
    {
        ArchivosDAO dao = ArchivosDAO.getInstance();

        [Fact]
        public void Pdf_de_promociones_por_pais_y_su_registro()
        {
            // Nuevo forgets the calls and answers of earlier tests, so every answer a test needs
            // must be registered after it.
            var s = Servidor.Nuevo();
            // Column names must match what the DAO reads; VIGENCIA and PAIS are supplied but not
            // asserted.
            s.Responder("USP_LISTA_PROMOCIONES_PDF_PAIS").Tabla(Ayuda.Tabla(
                new { ID_DATOS = 3, NOMBRE_PROMO = "Verano", VIGENCIA = "marzo", ARCHIVO = "verano.pdf", PAIS = "Perú", Codigo = "01" }));

            var r = Assert.Single(dao.ListarPromocionesPDF_Pais("01"));
            // NOMBRE_PROMO lands in Nombre, ARCHIVO in Archivo, and Codigo, not PAIS, in CodPais.
            Assert.Equal(new object[] { 3, "Verano", "verano.pdf", "01" }, new object[] { r.ID_DATOS, r.Nombre, r.Archivo, r.CodPais });
            // The country filter goes out as @PAIS carrying the code, not the country name.
            Assert.Equal("01", s.Ultima("USP_LISTA_PROMOCIONES_PDF_PAIS")["@PAIS"]);

            // Arguments are name, validity, file, id and country code; only the id and the file
            // are checked below.
            dao.ActualizarPromocionPDF("Invierno", "julio", "inv.pdf", 3, "01");
            var l = s.Ultima("USP_ACTUALIZAR_PROMOCIONES_PDF");
            // The int id arrives as an int, so it compares equal to the literal 3.
            Assert.Equal(3, l["@ID_DATOS"]);
            Assert.Equal("inv.pdf", l["@ARCHIVO"]);
        }

        [Fact]
        public void Pdf_de_premios()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTA_PREMIOS_PDF").Tabla(Ayuda.Tabla(
                new { ID_DATOS = 1, NOMBRE_PREMIO = "Viaje", VIGENCIA = "2024", ARCHIVO = "viaje.pdf", PAIS = "Perú", Codigo = "01" }));

            // NOMBRE_PREMIO fills the same Nombre property that NOMBRE_PROMO fills for promotions.
            Assert.Equal("Viaje", Assert.Single(dao.ListarPremiosPDF()).Nombre);
            // Registration takes name, validity, file and country code, in that order.
            dao.RegistroPremioPDF("Auto", "2025", "auto.pdf", "02");
            var l = s.Ultima("USP_REGISTRAR_PREMIOS_PDF");
            Assert.Equal("Auto", l["@NOMBRE_PREMIO"]);
            Assert.Equal("02", l["@PAIS"]);
        }

        [Fact]
        public void Imagenes_de_banners()
        {
            var s = Servidor.Nuevo();
            // The flags mix true and false so that swapping any two column mappings would fail the
            // check below.
            s.Responder("USP_LISTA_BANNERS_IMAGENES").Tabla(Ayuda.Tabla(new
            {
                ID_DATOS = 7, NOMBRE_BANNER = "Hero", ARCHIVO = "hero.jpg", Codigo = "01", PAIS = "Perú", TYPE_PAGE = "HOME",
                TC_SOCIO = true, TC_C_INTELIGENTE = false, TC_CONSULTOR = true, TC_CONSULTOR_MLM = false
            }));

            var b = Assert.Single(dao.ListarImagenesBanners());
            Assert.True(b.Socio && b.Consultor && !b.Inteligente && !b.ConsultorMLM);
            Assert.Equal("HOME", b.TipoPagina);

            // The listed object is written back unchanged, so the flag read from TC_SOCIO must
            // come out as @TC_SOCIO.
            dao.RegistroImagenBanner(b);
            Assert.Equal(true, s.Ultima("USP_REGISTRAR_BANNERS_IMAGENES")["@TC_SOCIO"]);
            dao.EliminarImagenBanner(7);
            Assert.Equal(7, s.Ultima("USP_ELIMINAR_BANNERS_IMAGENES")["@ID_DATOS"]);
        }

        [Fact]
        public void Voucher_de_un_pedido()
        {
            var s = Servidor.Nuevo();
            // No answer is registered; the test reads only the parameters the call recorded, with
            // the id as an int.
            dao.RegistroVoucher(120, "voucher-120.pdf");
            var l = s.Ultima("USP_REGISTRO_VOUCHER_PDF");
            Assert.Equal(120, l["@IDSOLICITUD"]);
            Assert.Equal("voucher-120.pdf", l["@VOUCHER"]);
        }

        [Fact]
        public void Documentos_de_informacion()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTA_DOCUMENTOS_INFORMACION_PAIS").Tabla(Ayuda.Tabla(new
            {
                ID_DATOS = 2, NOMBRE_ARCHIVO = "Guía", ARCHIVO = "guia.pdf", TIPO_ARCHIVO = "PDF", CODIGO_CLASS = "fa-pdf", PAIS = "Perú", Codigo = "01"
            }));

            var d = Assert.Single(dao.ListarDocumentosInformacionPais("01"));
            // TIPO_ARCHIVO and CODIGO_CLASS map to TipoArchivo and CodigoClass.
            Assert.Equal(new[] { "Guía", "PDF", "fa-pdf" }, new[] { d.Nombre, d.TipoArchivo, d.CodigoClass });
            dao.RegistroDocumentosInformacion("Manual", "manual.pdf", "PDF", "fa-pdf", "01");
            Assert.Equal("manual.pdf", s.Ultima("USP_REGISTRAR_DOCUMENTOS_INFORMACION")["@ARCHIVO"]);
        }

        [Fact]
        public void Documentos_de_marketing_por_paquete()
        {
            var s = Servidor.Nuevo();
            // The detail row holds only the class code and the package flags; it carries no name
            // or file.
            s.Responder("USP_LISTA_DETALLES_MARKETING").Tabla(Ayuda.Tabla(new
            {
                CODIGO_CLASS = "c", PAQ_BASICO = true, PAQ_PROFESIONAL = false, PAQ_EMPRESARIAL = false, PAQ_MILLONARIO = false,
                PAQ_IMPERIAL = true, CONSULTOR = false, C_INTELIGENTE = false, PAQ_20 = false, PAQ_25 = false, PAQ_30 = false,
                CONSULTOR_MLM = true, NETWORKER = false
            }));
            s.Responder("USP_LISTA_DOC_MARKETING_X_PAQUETE").Tabla(Ayuda.Tabla(
                new { ID_DATOS = 4, NOMBRE = "Plan", ARCHIVO = "plan.pdf", TIPO_ARCHIVO = "PDF", CODIGO_CLASS = "c" }));

            // Details are looked up by document id 4; PAQ_IMPERIAL maps to Paq_Imperial,
            // CONSULTOR_MLM to Paq_ConsultorMLM and NETWORKER to Paq_Networker.
            var det = Assert.Single(dao.ListarDetallesDocumentosMarketing(4));
            Assert.True(det.Paq_Basico && det.Paq_Imperial && det.Paq_ConsultorMLM && !det.Paq_Networker);
            // The socios listing filters by package code, sent as @PAQUETE.
            Assert.Equal("plan.pdf", Assert.Single(dao.ListarDocumentosMarketingSocios("02")).Archivo);
            Assert.Equal("02", s.Ultima("USP_LISTA_DOC_MARKETING_X_PAQUETE")["@PAQUETE"]);

            // The detail read has no name, file or type, so they are set before the object is
            // registered.
            det.Nombre = "Plan"; det.Archivo = "plan.pdf"; det.TipoArchivo = "PDF";
            dao.RegistroDocumentosMarketing(det);
            var l = s.Ultima("USP_REGISTRO_DOCUMENTOS_MARKETING");
            Assert.Equal(true, l["@PAQ_IMPERIAL"]);
            Assert.Equal(false, l["@NETWORKER"]);
        }

        [Fact]
        public void Archivos_de_recaudo_su_estado_sigue_la_accion()
        {
            var s = Servidor.Nuevo();
            var a = new ArchivosPDF.ArchivosRecaudo { Nombre = "bcp.txt", Fecha = "2024-03-05", Accion = "SUBIDA", Pais = "01", Banco = "BCP" };
            dao.RegistroArchivosRecaudo(a);
            var l = s.Ultima("USP_REGISTRO_ARCHIVOS_RECAUDO");
            // SUBIDA sends "Pendiente", and the Fecha string is parsed into a DateTime, 2024-03-05
            // here.
            Assert.Equal("Pendiente", l["@ESTADO"]);
            Assert.Equal(new DateTime(2024, 3, 5), l["@FECHA"]);

            // Reusing the same object with only Accion changed shows the state follows Accion:
            // DESCARGA sends "Realizado".
            a.Accion = "DESCARGA";
            dao.RegistroArchivosRecaudo(a);
            Assert.Equal("Realizado", s.Ultima("USP_REGISTRO_ARCHIVOS_RECAUDO")["@ESTADO"]);

            dao.EliminarArchivoRecaudo(9);
            Assert.Equal(9, s.Ultima("USP_ELIMINAR_ARCHIVO_RECAUDO")["@ID"]);
        }

        [Fact]
        public void Reportes_logisticos()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTA_REPORTE_LOGISTICO_PD").Tabla(Ayuda.Tabla(new { ID = 5, NOMBRE = "pd.xlsx", FECHA = "2024-03-05" }));

            var r = Assert.Single(dao.ListarReporteLogistico_PD());
            // The int ID 5 is read into a string property as "5".
            Assert.Equal("5", r.ID);
            // Registration parses Fecha into a DateTime and passes Tipo as given.
            dao.RegistroReporteLogistico(new Model_ReporteLogistico.Estructura { Nombre = "rg.xlsx", Fecha = "2024-03-06", Usuario = "ana", Tipo = "RG" });
            var l = s.Ultima("USP_REGISTRO_REPORTE_LOGISTICO");
            Assert.Equal(new DateTime(2024, 3, 6), l["@FECHA"]);
            Assert.Equal("RG", l["@TIPO"]);
        }

        [Fact]
        public void Imagenes_popup_y_la_activa()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_LISTA_IMAGENES_POPUP").Tabla(Ayuda.Tabla(
                new { ID = 1, NOMBRE = "Promo", ARCHIVO = "p.jpg", NOMBREPAIS = "Perú", CODPAIS = "01", ESTADO = true }));
            s.Responder("USP_GET_POPUP_ACTIVO").Tabla(Ayuda.Tabla(new { ARCHIVO = "p.jpg" }));

            var p = Assert.Single(dao.ListarPopup());
            Assert.True(p.Estado);
            // GetPopupActivo returns the ARCHIVO value its procedure yields.
            Assert.Equal("p.jpg", dao.GetPopupActivo());
            p.Estado = false;
            // Updating sends the changed Estado as the bool @ESTADO.
            dao.ActualizarPopup(p);
            Assert.Equal(false, s.Ultima("USP_ACTUALIZAR_IMAGENES_POPUP")["@ESTADO"]);
        }

        [Fact]
        public void Un_error_se_registra_y_se_relanza()
        {
            var s = Servidor.Nuevo();
            // Error 50000 makes the client raise a SqlException whose message carries "fallo".
            s.Responder("USP_ELIMINAR_DOCUMENTOS_INFORMACION").Error(50000, "fallo");

            var e = Assert.Throws<SqlException>(() => dao.EliminarDocumentosInformacion(2));
            Assert.Contains("fallo", e.Message);
            // The DAO logs the failure through USP_RegistrarLogErrores, with the failing method's
            // name as @Metodo, and still lets the exception reach the caller.
            var log = s.Ultima("USP_RegistrarLogErrores");
            Assert.Equal("EliminarDocumentosInformacion", log["@Metodo"]);
        }
    }
}
