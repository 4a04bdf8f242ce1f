/*
 * Checks Excel.validartColumnasExcel on .xlsx files built here with only the zip parts needed for
 * one named sheet. It returns "ok" when the header row matches and a message when the headers or
 * the sheet name are wrong.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Xunit;

namespace Datos.Tests
{
    public class ExcelTests
    {
        /// <summary>A small .xlsx with one sheet whose first row holds these headers.</summary>
        static string Libro(string hoja, params string[] cabeceras)
        {
            // A random file name in the temp folder keeps parallel tests from writing to the same
            // workbook.
            var ruta = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            using (var zip = ZipFile.Open(ruta, ZipArchiveMode.Create))
            {
                // Each part is written through its own entry stream and disposed before the next
                // CreateEntry, because a ZipArchive in Create mode allows only one open entry at a
                // time.
                void Escribir(string nombre, string xml)
                {
                    using (var w = new StreamWriter(zip.CreateEntry(nombre).Open(), Encoding.UTF8)) w.Write(xml);
                }
                const string ns = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
                Escribir("xl/workbook.xml", $"<workbook xmlns='{ns}' xmlns:r='http://schemas.openxmlformats.org/officeDocument/2006/relationships'><sheets><sheet name='{hoja}' sheetId='1' r:id='rId1'/></sheets></workbook>");
                // rId1 ties the sheet declared in workbook.xml to worksheets/sheet1.xml.
                Escribir("xl/_rels/workbook.xml.rels", "<Relationships xmlns='http://schemas.openxmlformats.org/package/2006/relationships'><Relationship Id='rId1' Target='worksheets/sheet1.xml'/></Relationships>");
                // Headers use inline strings, so no shared-strings part is needed.
                var celdas = string.Concat(cabeceras.Select(c => $"<c t='inlineStr'><is><t>{c}</t></is></c>"));
                // A second row with one numeric cell (4) follows the header row.
                Escribir("xl/worksheets/sheet1.xml", $"<worksheet xmlns='{ns}'><sheetData><row r='1'>{celdas}</row><row r='2'><c><v>4</v></c></row></sheetData></worksheet>");
            }
            return ruta;
        }

        [Fact]
        public void Valida_las_cabeceras_de_la_hoja_del_silabo()
        {
            // Exact-case nroClases and tema pass, and an extra third column is still accepted.
            Assert.Equal("ok", new Excel().validartColumnasExcel("Silabo", Libro("Silabo", "nroClases", "tema", "extra")));
            // "Tema" with a capital letter, together with the swapped order, must produce the
            // mismatch message.
            Assert.StartsWith("Las cabeceras del archivo no coinciden", new Excel().validartColumnasExcel("Silabo", Libro("Silabo", "Tema", "nroClases")));
        }

        [Fact]
        public void Una_hoja_inexistente_da_el_mensaje_de_pestana_incorrecta()
        {
            // The headers are right, but the sheet is named Hoja1 instead of Silabo.
            var r = new Excel().validartColumnasExcel("Silabo", Libro("Hoja1", "tema", "nroClases"));
            Assert.Contains("La pestaña donde se encuentra no tiene un nombre correcto.", r);
        }
    }
}
