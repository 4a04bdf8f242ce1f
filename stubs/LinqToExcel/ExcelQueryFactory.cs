// Stand-in for LinqToExcel's ExcelQueryFactory (NuGet LinqToExcel is not served here, and the real one
// reads workbooks through the Windows-only OLE DB ACE provider). Only what Datos.Excel calls:
// GetColumnNames reads the header row (the first row) of a sheet of an .xlsx file.
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace LinqToExcel
{
    public class ExcelQueryFactory : IDisposable
    {
        static readonly XNamespace Hoja = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        static readonly XNamespace Relacion = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        static readonly XNamespace Paquete = "http://schemas.openxmlformats.org/package/2006/relationships";

        readonly string archivo;

        public ExcelQueryFactory(string fileName)
        {
            archivo = fileName;
        }

        public IEnumerable<string> GetColumnNames(string worksheetName)
        {
            using (var zip = ZipFile.OpenRead(archivo))
            {
                XDocument Leer(string nombre) => XDocument.Load(zip.GetEntry(nombre).Open());

                var hoja = Leer("xl/workbook.xml").Descendants(Hoja + "sheet")
                    .FirstOrDefault(s => (string)s.Attribute("name") == worksheetName);
                if (hoja == null)
                    // as the OLE DB provider does (E_FAIL) when the sheet does not exist
                    throw new ExternalException("'" + worksheetName + "$' is not a valid name.", unchecked((int)0x80004005));

                var id = (string)hoja.Attribute(Relacion + "id");
                var destino = (string)Leer("xl/_rels/workbook.xml.rels").Descendants(Paquete + "Relationship")
                    .First(r => (string)r.Attribute("Id") == id).Attribute("Target");
                var compartidas = zip.GetEntry("xl/sharedStrings.xml") == null ? new List<string>()
                    : Leer("xl/sharedStrings.xml").Root.Elements(Hoja + "si").Select(si => string.Concat(si.Descendants(Hoja + "t").Select(t => t.Value))).ToList();

                var fila = Leer("xl/" + destino.TrimStart('/').Replace("xl/", "")).Descendants(Hoja + "row").FirstOrDefault();
                if (fila == null)
                    return new List<string>();
                return fila.Elements(Hoja + "c").Select(c =>
                {
                    var tipo = (string)c.Attribute("t");
                    if (tipo == "inlineStr")
                        return string.Concat(c.Descendants(Hoja + "t").Select(t => t.Value));
                    var valor = (string)c.Element(Hoja + "v");
                    return tipo == "s" ? compartidas[int.Parse(valor)] : valor;
                }).ToList();
            }
        }

        public void Dispose()
        {
        }
    }
}
