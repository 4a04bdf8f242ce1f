/*
 * Checks whether a worksheet has the header columns a syllabus upload needs, and returns "ok" or a
 * message for the user. It reads the sheet's column names once and matches them against a fixed
 * list. Any system exception is turned into a returned message instead of being thrown.
 */
using LinqToExcel;
using System;
using System.Linq;
using System.Reflection;

namespace Datos
{
    public class Excel
    {
        public string validartColumnasExcel(string selectedSheetName, string path)
        {
            try
            {
                var excelFile = new ExcelQueryFactory(path);
                var columnNames = excelFile.GetColumnNames(selectedSheetName);
                var silabo = new Silabo();
                PropertyInfo[] mycolumns = silabo.GetType().GetProperties();
                string[] columnNamesExcel = {"tema", "nroClases" };
                // Counts the required names that were found. The break stops a repeated header
                // from being counted twice, so the count never exceeds the list length.
                int indicador = 0;
                foreach (var arg in columnNamesExcel)
                {
                    foreach (var columns in columnNames)
                    {
                        // The match is case-sensitive. With headers Tema and nroClases the count
                        // ends at 1 of 2, so the error text is returned.
                        if (arg.Equals(columns, StringComparison.CurrentCulture))
                        {
                            indicador++;
                            break;
                        }
                    }
                }
                excelFile.Dispose();
                if (columnNamesExcel.Count() == indicador)
                {
                    return "ok";
                }
                else
                {
                    return "Las cabeceras del archivo no coinciden, por favor utilice la plantilla correcta.";
                }
            }
            catch (SystemException e)
            {
                // Only this one HResult gets the HTML message about the tab name; other exceptions
                // return their own message.
                if (e.HResult == -2147467259)
                    return String.Format("<b>{0}</b><br><b>{1}</b></br><br><b>{2}</b></br>", "El Archivo no puede Cargarse", "La pestaña donde se encuentra no tiene un nombre correcto.", "Utilice la plantillade carga de Sílabo");
                else
                    return e.Message;
            }
        }
    }
}
