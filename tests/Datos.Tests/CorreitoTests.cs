/*
 * Sends real mail through Correito to a local SMTP server, then reads the saved message back to
 * check the envelope, the headers and the decoded HTML body. Each test counts the saved files
 * first, so Recibido can require exactly one new file; nothing else may write to that folder while
 * the tests run.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Datos.Tests
{
    /// <summary>Correito against the SMTP server of tests/smtp.py (127.0.0.1:2525), which writes what it gets
    /// to /tmp/datos-correo, with the envelope in X-Sobre-* headers.</summary>
    public class CorreitoTests
    {
        const string Carpeta = "/tmp/datos-correo";

        static string Recibido(int antes)
        {
            // Only .eml files count, and the newest is found by sorting the file names as numbers,
            // so 10 comes after 9.
            var archivos = Directory.GetFiles(Carpeta, "*.eml");
            Assert.Equal(antes + 1, archivos.Length);
            return File.ReadAllText(archivos.OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f))).Last());
        }

        /// <summary>The base64 parts of the message, decoded as UTF-8 text.</summary>
        static string Cuerpos(string m) =>
            string.Concat(Regex.Matches(m, @"base64\r\n(?:[^\r\n]+\r\n)*\r\n([A-Za-z0-9+/=\r\n]+)")
                .Cast<Match>().Select(x => Encoding.UTF8.GetString(Convert.FromBase64String(x.Groups[1].Value.Replace("\r\n", "")))));

        [Fact]
        public void Enviar_manda_el_html_con_la_imagen_en_linea_a_los_destinatarios_configurados()
        {
            var imagen = Path.GetTempFileName();
            // The test checks only how the image is referenced and attached, not its content.
            File.WriteAllBytes(imagen, new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 });
            var antes = Directory.GetFiles(Carpeta, "*.eml").Length;
            using (var correo = new Correito())
            {
                correo.Asunto = "Notas del período";
                // AdjuntarImagen returns an img tag pointing to cid:logo with the given height,
                // 40, which is appended to the body.
                correo.Mensaje = "<p>Hola</p>" + correo.AdjuntarImagen("logo", imagen, 40);
                correo.Enviar();
            }
            var m = Recibido(antes);
            Assert.Contains("X-Sobre-Login: correo", m);
            Assert.Contains("X-Sobre-De: sistemas@datos.test", m);
            // The envelope lists the configured recipients plus an archive address, and that
            // address shows up in no Bcc header.
            Assert.Contains("X-Sobre-Para: ana@datos.test,luis@datos.test,archivo@datos.test", m);
            Assert.DoesNotContain("Bcc", m);
            Assert.Contains("Reply-To: soporte@datos.test", m);
            Assert.Contains("From: \"Sistemas\" <sistemas@datos.test>", m);
            // The accented subject is sent Q-encoded in UTF-8.
            Assert.Contains("Subject: =?utf-8?Q?Notas=20del=20per=C3=ADodo?=", m);
            Assert.Contains("<p>Hola</p><img src=\"cid:logo\" height=\"40\">", Cuerpos(m));
            // The message is lower-cased before the comparison, so the check does not depend on
            // header-name case.
            Assert.Contains("content-id: <logo>", m.ToLowerInvariant());
            Assert.Contains("content-disposition: inline", m.ToLowerInvariant());
        }

        [Fact]
        public void Para_reemplaza_los_destinatarios_y_un_destinatario_vacio_se_rechaza()
        {
            var antes = Directory.GetFiles(Carpeta, "*.eml").Length;
            using (var correo = new Correito())
            {
                // An empty address is rejected with ArgumentNullException.
                Assert.Throws<System.ArgumentNullException>(() => correo.Para = "");
                correo.Para = "docente@datos.test";
                correo.Mensaje = "<b>Aviso</b>";
                correo.Enviar();
            }
            var m = Recibido(antes);
            // Setting Para replaces the configured recipients, but the archive address is still
            // added.
            Assert.Contains("X-Sobre-Para: docente@datos.test,archivo@datos.test", m);
            // Without Asunto, the subject defaults to Información.
            Assert.Contains("Subject: =?utf-8?Q?Informaci=C3=B3n?=", m);
            Assert.Contains("<b>Aviso</b>", Cuerpos(m));
        }
    }
}
