/*
 * Reads login rows for a cedula from the v_DatosLogins view through a LINQ to SQL data context.
 * Each method creates its own context, so the calls share no state and need no particular order.
 * AddTipos appends the tipo values of a cedula to the caller's list. ObtienePassword returns the
 * password of the tipo 0 row. comprobarEstudianteCc checks a user and password against tipo 0 rows
 * and reports the outcome through the ref message.
 */
using System;
using System.Linq;

namespace Datos
{
    public class Consultas
    {
        public static void AddTipos(string cedula, System.Collections.ArrayList tipos)
        {
             lqTiposDataContext dc = new lqTiposDataContext();
             var tiposTmp = from p in dc.v_DatosLogins
                            where p.cedula == cedula
                            select new { p.tipo };

             foreach (var item in tiposTmp.ToArray())
             {
                 // tipo is nullable, so Value throws InvalidOperationException for a row with no
                 // tipo.
                 tipos.Add(item.tipo.Value);
             }
        }

         public static string ObtienePassword(string cedula)
         {
             String password = "";

             lqTiposDataContext dc = new lqTiposDataContext();

             // First throws InvalidOperationException when the cedula has no tipo 0 row, so the
             // call either overwrites the empty initial value or throws.
             password = (from pE in dc.v_DatosLogins
                             where pE.cedula == cedula &&
                             pE.tipo == 0
                             select new { pE.password }).First().password;

             return password;
         }

        
         public static System.Collections.ArrayList comprobarEstudianteCc(string user, string password,ref string mensaje)
         {
             System.Collections.ArrayList al = new System.Collections.ArrayList();
             mensaje = "";

             try
             {
                 lqTiposDataContext dc = new lqTiposDataContext();

                 var datosEstudiante =
                 (from p in dc.v_DatosLogins
                  where p.cedula == user
                  select p).ToArray();


                 if (datosEstudiante.Count() == 0)
                 {
                     mensaje = "Nombre de usuario incorrecto.<br>";
                 }

                 
                 foreach (var item in datosEstudiante)
                 {
                     // Rows are scanned in order and the first tipo 0 row with an equal, non-empty
                     // password wins. For example, a tipo 1 row followed by a matching tipo 0 row
                     // adds the second row and sets mensaje to "ok".
                     if (item.password == password &&
                         password.Length >= 1 && 
                         item.tipo == 0)
                     {
                         al.Add(item);
                         mensaje = "ok";
                         break;
                     }
                     mensaje = "Contraseña incorrecta.<br><br>";
                     continue;

                 }

                 // When nothing matched, this message replaces both earlier messages.
                 if (al.Count == 0)
                     mensaje = "Nombre de usuario o contraseña incorrectos.<br><br>";

             }
             catch (Exception exception)
             {
                 // A message containing "timeout" in any letter case becomes a TimeoutException.
                 // Every other error is rethrown as a plain Exception with its message prefixed.
                 if (exception.Message.ToLower().Contains("timeout"))
                     throw new TimeoutException("No se ha podido verificar su nombre de usuario y contraseña en el tiempo esperado.");

                 throw new Exception("Se produjo un error: " + exception.Message);
             }

             return al;
         }

    }
}
