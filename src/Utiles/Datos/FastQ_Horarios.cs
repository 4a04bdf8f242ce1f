/*
 * Wraps the ccHorarios data calls and a LINQ to SQL context behind static methods, most of which
 * create a fresh ccHorarios or data context per call and hand back a single table, list or array.
 * The schedule readers LeerHoraCero and LeerHorarioSemana go further. ResumirHoras sums raw slot
 * rows per slot, for hour-zero data only. ResumirSemana then pivots them into one row per distinct
 * time slot with a text column per weekday. UnirHorarios finally merges those rows into HoraSemana
 * blocks appended to an ArrayList. Every method is static and builds its own objects, so no state
 * is kept between calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Collections;
using Datos;
using conexion;

namespace Datos
{
    public class FastQ_Horarios
    {
        /// <summary>
        /// Devuelve los datos de Facultad según el Codigo del Docente
        /// </summary>
        /// <param name="idUser">Codigo del usuario</param>
        public static dsHorarios.FacultadDataTable ObtenerFacultades(int idUser, int sede)
        {
            // A new ccHorarios is created on every call in this class; nothing is cached, so each
            // call goes to the data layer again.
            ccHorarios fu = new ccHorarios();
            dsHorarios info = fu.ObtenerFacultades(idUser,sede);
            return info.Facultad;
        }

        public static dsHorarios.FacultadDataTable ObtenerTotalFacultades(int idUser, int sede)
        {
            ccHorarios fu = new ccHorarios();
            dsHorarios info = fu.ObtenerTotalFacultades(idUser, sede);
            return info.Facultad;
        }

        public static dsHorarios.FacultadDataTable ObtenerFacultades(int sede)
        {
            ccHorarios fu = new ccHorarios();
            dsHorarios info = fu.ObtenerFacultades(sede);
            return info.Facultad;
        }

        public static dsHorarios.EscuelaDataTable ObtenerEscuelas(int facultad)
        {
            ccHorarios fu = new ccHorarios();
            dsHorarios info = fu.ObtenerEscuelas(facultad);
            return info.Escuela;
        }

        public static dsHorarios.EscuelaDataTable ObtenerEscuelas(int idUser, int facultad)
        {
            ccHorarios fu = new ccHorarios();
            dsHorarios info = fu.ObtenerEscuelas(idUser,facultad);
            return info.Escuela;
        }

        public static dsHorarios.EscuelaDataTable ObtenerTotalEscuelas(int idUser, int facultad)
        {
            ccHorarios fu = new ccHorarios();
            dsHorarios info = fu.ObtenerTotalEscuelas(idUser, facultad);
            return info.Escuela;
        }

        /// <summary>
        /// Copies only the Nombre column of the Lista table into a string array, in table order; an
        /// empty result gives an empty array, not null.
        /// </summary>
        public static string[] ListaNombres(string nombre,int idEscuela)
        {
            dsHorarios tbl = new dsHorarios();
            ccHorarios fu = new ccHorarios();
            tbl = fu.ListaNombres(nombre,idEscuela);
            ArrayList arr = new System.Collections.ArrayList();
            foreach (dsHorarios.ListaRow fil in tbl.Lista)
            {
                arr.Add(fil.Nombre);
            }
            return (string[])arr.ToArray(typeof(string));
        }

        public static dsHorarios.NombreCDataTable ListaMaterias(int codigo)
        {
            ccHorarios fu = new ccHorarios();
            dsHorarios tabla = fu.ListaMaterias(codigo);
            return tabla.NombreC;
        }

        /// <summary>
        /// Returns the Codigo values of the NombreC table as boxed items in an ArrayList, one per
        /// row, in row order.
        /// </summary>
        public static System.Collections.ArrayList ListaSedes(int codigoDocente)
        {
            ccHorarios fu = new ccHorarios();
            dsHorarios tabla = fu.ListaSedes(codigoDocente);

            ArrayList arr = new ArrayList();
            for (int i = 0; i < tabla.NombreC.Count; i++)
            {
                arr.Add(tabla.NombreC[i].Codigo);
            }

            return arr;
        }

        public static dsHorarios.v_DocentesPorCursoDataTable ListaCursos(int codigoMateria, int codigoDocente)
        {
            ccHorarios fu = new ccHorarios();
            dsHorarios tabla = fu.ListaCursos(codigoMateria, codigoDocente);
            return tabla.v_DocentesPorCurso;
        }

        /// <summary>
        /// Builds an empty dataset only to return its NombreC table, so callers get the column
        /// layout with no query; EsquemaListaCursos and EsquemaAulasD follow the same pattern.
        /// </summary>
        public static dsHorarios.NombreCDataTable EsquemaNombreC()
        {
            dsHorarios tabla = new dsHorarios();
            return tabla.NombreC;
        }

        public static dsHorarios.v_DocentesPorCursoDataTable EsquemaListaCursos()
        {
            dsHorarios tabla = new dsHorarios();
            return tabla.v_DocentesPorCurso;
        }

        /// <summary>
        /// Returns two shapes: an empty ArrayList when the summed hour-zero data has no slots,
        /// otherwise three items in order: HoraSemana blocks from HoraCero, blocks from HoraCurso
        /// (possibly an empty list), and the student count as an int. Callers must check Count
        /// before indexing.
        /// </summary>
        public static System.Collections.ArrayList LeerHoraCero(decimal MxPar)
        {
            ccHorarios fu = new ccHorarios();

            dsHorarios data = new dsHorarios();
            try
            {
                data = fu.LeerHoraCero(MxPar);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            dsHorarios.HoraCeroDataTable hc = data.HoraCero;
            ArrayList semana = new ArrayList();
            ArrayList semana2 = new ArrayList();
            dsHorarios.HoraMixDataTable hr = new dsHorarios.HoraMixDataTable();

            // HoraCero rows are summed into HoraMix first because the HoraMix overload of
            // ResumirSemana takes a single Estudiantes value per slot and day.
            ResumirHoras(hc, hr);

            dsHorarios.SemanaDataTable s = ResumirSemana(hr);
            // Returns before UnirHorarios, which reads row 0 and would fail on an empty table; s2
            // gets the same guard below.
            if (s.Count == 0) return semana;

            dsHorarios.SemanaDataTable s2 = ResumirSemana(data.HoraCurso);

            UnirHorarios(semana, s);
            if(s2.Count>0)
                UnirHorarios(semana2, s2);

            // Taken from the first EstudiantesXCurso row only; any exception, such as reading row
            // 0 of an empty table, leaves the count at 0.
            int numeroAlumnos = 0;
            try
            {
                numeroAlumnos = data.EstudiantesXCurso[0].Estudiantes;
            }
            catch
            {
                numeroAlumnos = 0;
            }

            ArrayList resultado = new ArrayList();
            resultado.Add(semana);
            resultado.Add(semana2);
            resultado.Add(numeroAlumnos);
            return resultado;
        }

        /// <summary>
        /// Gives an empty list when ResumirSemana finds no HoraCurso slots for this aula and date,
        /// otherwise the merged HoraSemana blocks.
        /// </summary>
        public static System.Collections.ArrayList LeerHorarioSemana(int idUniversidad, DateTime fecha, string aula)
        {
            ccHorarios fu = new ccHorarios();
            ArrayList lista = new ArrayList();
            dsHorarios data = fu.LeerHorarioSemana(idUniversidad, fecha, aula);

            dsHorarios.SemanaDataTable semanaHora = ResumirSemana(data.HoraCurso);

            if (semanaHora.Count > 0) UnirHorarios(lista, semanaHora);

            return lista;
        }


        /// <summary>
        /// Needs a non-empty table, since it reads row 0 before the loop. Walks the rows keeping
        /// one open block, dato. A row extends it only when ExisteEnlace accepts the row's HoraIni,
        /// the row equals dato under HoraSemana's == operator and the block holds fewer than four
        /// rows. Otherwise the block is appended to semana and the row starts a new one.
        /// </summary>
        static void UnirHorarios(ArrayList semana, dsHorarios.SemanaDataTable tablaSemana)
        {
            HoraSemana dato= new HoraSemana(tablaSemana[0]);
            // horasC counts rows in the open block: it starts at 1, a merge raises it, and a flush
            // resets it to 0 before the shared increment makes it 1. With five equal linked rows,
            // rows 1 to 3 merge (counts 2, 3, 4), row 4 fails 4<4 and opens a new block, so one
            // block covers at most four rows.
            int horasC = 1;
            bool añadido = false;
            for (int i = 1; i < tablaSemana.Count; i++)
            {

                añadido = false;
                dsHorarios.SemanaRow dr = tablaSemana[i];
                if (dato.ExisteEnlace( dr.HoraIni))//si la siguiente hora es continua de la actual
                {
                    //comparando las horas
                    HoraSemana actual = new HoraSemana(dr);
                    if (dato == actual && horasC<4)//y las horas son iguales
                    {//pegamos las horas al actual
                        dato.HoraFin = dr.HoraFin;
                    }
                    else
                    {//añadimos el dato actual
                        // dato is reused and overwritten by Copiar right after, so the list
                        // receives a separate HoraSemana built from it.
                        HoraSemana dnueva = new HoraSemana(dato);
                        semana.Add(dnueva);
                        //fijamos el nuevo dato
                        dato.Copiar(actual);
                        horasC = 0;
                        añadido = true;
                    }
                }
                else
                {//no es continua
                    //enviamos el actual
                    HoraSemana dnueva = new HoraSemana(dato);
                    semana.Add(dnueva);
                    //y fijamos el nuevo dato
                    HoraSemana d = new HoraSemana(dr);
                    dato.Copiar(d);
                    horasC = 0;
                    añadido = true;
                }
                horasC++;
            }
            {
                HoraSemana dnueva = new HoraSemana(dato);
                semana.Add(dnueva);
            }

            // FormarHora runs over the whole list, including any entries it already held before
            // this call.
            foreach (HoraSemana hs in semana)
            {
                hs.FormarHora();
            }
        }

        /// <summary>
        /// Pivots HoraMix rows into one Semana row per distinct HoraIni, HoraFin and CodigoHorario;
        /// anonymous types compare by value, so repeated slots collapse into one. Columns D1 to D7
        /// take Dia values 1 to 7.
        /// </summary>
        public static dsHorarios.SemanaDataTable ResumirSemana(dsHorarios.HoraMixDataTable horaMix)
        {
            dsHorarios dh = new dsHorarios();
            var listaHoras = from p in horaMix.OrderBy(p => p.HoraIni)
                             select new { p.HoraIni, p.HoraFin, p.CodigoHorario };

            var unicos = listaHoras.Distinct();
            if (unicos.Count() == 0) return dh.Semana;

            foreach (var hora in unicos)
            {
                dsHorarios.SemanaRow semanaHora = dh.Semana.NewSemanaRow();
                // Reflection here reads the same value as hora.HoraIni.
                semanaHora.HoraIni = ((System.DateTime)(hora.GetType().GetProperty("HoraIni").GetValue(hora, null)));
                semanaHora.HoraFin = ((System.DateTime)(hora.GetType().GetProperty("HoraFin").GetValue(hora, null)));

                // Day rows are matched by CodigoHorario and Dia only, not by HoraIni or HoraFin,
                // so two slots sharing a CodigoHorario get the same day values.
                var lunes = horaMix.Where(p => p.CodigoHorario == hora.CodigoHorario && p.Dia == 1);
                var martes = horaMix.Where(p => p.CodigoHorario == hora.CodigoHorario && p.Dia == 2);
                var miercoles = horaMix.Where(p => p.CodigoHorario == hora.CodigoHorario && p.Dia == 3);
                var jueves = horaMix.Where(p => p.CodigoHorario == hora.CodigoHorario && p.Dia == 4);
                var viernes = horaMix.Where(p => p.CodigoHorario == hora.CodigoHorario && p.Dia == 5);
                var sabado = horaMix.Where(p => p.CodigoHorario == hora.CodigoHorario && p.Dia == 6);
                var domingo = horaMix.Where(p => p.CodigoHorario == hora.CodigoHorario && p.Dia == 7);

                // Only the first matching Estudiantes string is kept; a day with no matching row
                // is an empty string.
                semanaHora.D1 = lunes.Count() == 0 ? "" : lunes.Select(p => p.Estudiantes).First();
                semanaHora.D2 = martes.Count() == 0 ? "" : martes.Select(p => p.Estudiantes).First();
                semanaHora.D3 = miercoles.Count() == 0 ? "" : miercoles.Select(p => p.Estudiantes).First();
                semanaHora.D4 = jueves.Count() == 0 ? "" : jueves.Select(p => p.Estudiantes).First();
                semanaHora.D5 = viernes.Count() == 0 ? "" : viernes.Select(p => p.Estudiantes).First();
                semanaHora.D6 = sabado.Count() == 0 ? "" : sabado.Select(p => p.Estudiantes).First();
                semanaHora.D7 = domingo.Count() == 0 ? "" : domingo.Select(p => p.Estudiantes).First();

                dh.Semana.AddSemanaRow(semanaHora);
            }
            return dh.Semana;
        }
        
        /// <summary>
        /// Same pivot as the HoraMix overload, but a day cell holds every distinct Datos value for
        /// the slot, sorted and joined by ToBrString. For example, Datos "B", "A", "A" on Dia 2
        /// give D2 = "A&lt;br&gt;B".
        /// </summary>
        public static dsHorarios.SemanaDataTable ResumirSemana(dsHorarios.HoraCursoDataTable horaCurso)
        {
            dsHorarios dh = new dsHorarios();
            var listaHoras = from p in horaCurso.OrderBy(p => p.HoraIni)
                             select new { p.HoraIni, p.HoraFin, p.CodigoHorario };

            var unicos = listaHoras.Distinct();
            if (unicos.Count() == 0) return dh.Semana;

            foreach (var hora in unicos)
            {
                dsHorarios.SemanaRow semanaHora = dh.Semana.NewSemanaRow();
                semanaHora.HoraIni = ((System.DateTime)(hora.GetType().GetProperty("HoraIni").GetValue(hora, null)));
                semanaHora.HoraFin = ((System.DateTime)(hora.GetType().GetProperty("HoraFin").GetValue(hora, null)));

                var lunes = (from p in horaCurso.Where(p => p.CodigoHorario == hora.CodigoHorario && p.Dia == 1).OrderBy(p=>p.Datos) select p.Datos).Distinct().ToArray();
                var martes = (from p in horaCurso.Where(p => p.CodigoHorario == hora.CodigoHorario && p.Dia == 2).OrderBy(p => p.Datos) select p.Datos).Distinct().ToArray();
                var miercoles = (from p in horaCurso.Where(p => p.CodigoHorario == hora.CodigoHorario && p.Dia == 3).OrderBy(p => p.Datos) select p.Datos).Distinct().ToArray();
                var jueves = (from p in horaCurso.Where(p => p.CodigoHorario == hora.CodigoHorario && p.Dia == 4).OrderBy(p => p.Datos) select p.Datos).Distinct().ToArray();
                var viernes = (from p in horaCurso.Where(p => p.CodigoHorario == hora.CodigoHorario && p.Dia == 5).OrderBy(p => p.Datos) select p.Datos).Distinct().ToArray();
                var sabado = (from p in horaCurso.Where(p => p.CodigoHorario == hora.CodigoHorario && p.Dia == 6).OrderBy(p => p.Datos) select p.Datos).Distinct().ToArray();
                var domingo = (from p in horaCurso.Where(p => p.CodigoHorario == hora.CodigoHorario && p.Dia == 7).OrderBy(p => p.Datos) select p.Datos).Distinct().ToArray();

                semanaHora.D1 = lunes.Count() == 0 ? "" : ToBrString(lunes);
                semanaHora.D2 = martes.Count() == 0 ? "" : ToBrString(martes);
                semanaHora.D3 = miercoles.Count() == 0 ? "" : ToBrString(miercoles);
                semanaHora.D4 = jueves.Count() == 0 ? "" : ToBrString(jueves);
                semanaHora.D5 = viernes.Count() == 0 ? "" : ToBrString(viernes);
                semanaHora.D6 = sabado.Count() == 0 ? "" : ToBrString(sabado);
                semanaHora.D7 = domingo.Count() == 0 ? "" : ToBrString(domingo);

                dh.Semana.AddSemanaRow(semanaHora);
            }
            return dh.Semana;
        }

        /// <summary>
        /// Puts "&lt;br&gt;" only between items, never leading or trailing; an empty array gives ""
        /// and a single item comes back unchanged.
        /// </summary>
        internal static string ToBrString(string[] original)
        {
            string lunesR = "";
            for (int i = 0; i < original.Length; i++)
            {
                lunesR += ((i==0) ? "" : "<br>") + original[i];
            }

            return lunesR;
        }

        /// <summary>
        /// Groups HoraCero rows by HoraIni, HoraFin, Dia, Hora and CodigoHorario and writes one
        /// HoraMix row per group with Estudiantes summed. For example, two rows for the same slot
        /// with 10 and 15 students give one row with Estudiantes "25". Rows are appended to the
        /// caller's hr table.
        /// </summary>
        static void ResumirHoras(dsHorarios.HoraCeroDataTable hc, dsHorarios.HoraMixDataTable hr) 
        {
            var listaHoras = from p in hc
                             group p by new { p.HoraIni, p.HoraFin, p.Dia, p.Hora,p.CodigoHorario } into g
				    select new {CodigoHorario=g.First().CodigoHorario, HoraIni = g.First().HoraIni,HoraFin = g.First().HoraFin,
					    Dia=g.First().Dia,Hora=g.First().Hora,Alumnos= g.Sum(s=>s.Estudiantes) };
        foreach (var item in listaHoras)
        {
            dsHorarios.HoraMixRow dhmr = hr.NewHoraMixRow();
            dhmr.HoraIni = item.HoraIni;
            dhmr.HoraFin = item.HoraFin;
            dhmr.Hora = item.Hora;
            dhmr.CodigoHorario = item.CodigoHorario;
            dhmr.Dia = item.Dia;
            // The total is stored as text, matching the string day columns that ResumirSemana
            // fills from it.
            dhmr.Estudiantes = item.Alumnos.ToString();
            hr.AddHoraMixRow(dhmr);
        }
    }

        /// <summary>
        /// The time range strings and idEdificio are passed to ccHorarios.BuscarAula as given, and
        /// only the AulasD table of the result is returned.
        /// </summary>
        public static dsHorarios.AulasDDataTable BuscarAula(int idUniversidad, DateTime fecha, 
            string tiempoIni, string tiempoFin, decimal idEdificio)
        {
            ccHorarios fu = new ccHorarios();
            dsHorarios tabla = fu.BuscarAula(idUniversidad, fecha, tiempoIni, tiempoFin,idEdificio);
            return tabla.AulasD;
        }

        public static dsHorarios.AulasDDataTable EsquemaAulasD()
        {
            dsHorarios tabla = new dsHorarios();
            return tabla.AulasD;
        }
        /// <summary>
        /// Opens a LINQ to SQL context on the connection string from Conexion.ObtenerCadena;
        /// ToArray runs the query at once, so callers get loaded edificio objects sorted by
        /// edi_nombre rather than a deferred query.
        /// </summary>
        public static edificio[] ObtenerEdificios()
        {
            lqHorarioDataContext hor = new lqHorarioDataContext(conexion.Conexion.ObtenerCadena());
            var data = hor.edificios.OrderBy(p => p.edi_nombre).ToArray();
            return data; 
        }


        /// <summary>
        /// Same as the overload above, with a uni_codigo filter that is part of the query, so only
        /// that university's buildings are loaded.
        /// </summary>
        public static edificio[] ObtenerEdificios(int idUniversidad)
        {
            lqHorarioDataContext hor = new lqHorarioDataContext(conexion.Conexion.ObtenerCadena());
            var data = hor.edificios.Where(p => p.uni_codigo == idUniversidad).OrderBy(p => p.edi_nombre).ToArray();
            return data; 
        }
    }
}
