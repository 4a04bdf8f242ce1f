/*
 * Checks DescuentoDatos.RegistrarPacketeCliente, which sends a Descuento's client document and
 * package date to a stored procedure and turns the affected row count into a bool.
 */
using System;
using Modelos;
using Xunit;

namespace Datos.Tests
{
    public class DescuentoDatosTests
    {
        // Assign a package to a client; true only when a row was written.
        [Fact]
        public void RegistrarPacketeCliente_registra_y_dice_si_escribio()
        {
            var s = Servidor.Nuevo();
            s.Responder("USP_RegistrarPacketeCliente").Filas(1);
            var d = new Descuento { NumDocumentoCliente = "0102", IdPackete = "P3", FechaObtencionPackete = new DateTime(2024, 3, 1) };

            Assert.True(DescuentoDatos.getInstance().RegistrarPacketeCliente(d));
            var l = s.Ultima("USP_RegistrarPacketeCliente");
            Assert.Equal("0102", l["@numDocumento"]);
            Assert.Equal(new DateTime(2024, 3, 1), l["@fechaObtencionPackete"]);

            // The same object, resent with a reply of zero affected rows, gives false, so the
            // result depends on the count and not on the call succeeding.
            s.Responder("USP_RegistrarPacketeCliente").Filas(0);
            Assert.False(DescuentoDatos.getInstance().RegistrarPacketeCliente(d));
        }
    }
}
