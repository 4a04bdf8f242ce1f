/*
 * Reads scheduling data from SQL Server into new dsHorarios typed datasets: faculties, schools,
 * name and subject searches, a teacher's courses, course schedules and free rooms. Every query
 * method first calls Conectar to refresh the shared connection string, then sets command text or
 * parameter values on one of the designer-built adapters and fills a dataset. All commands share
 * the single SqlConnection sqlConn. Some methods let Fill open and close it; others open it
 * themselves, and three of those run their reads inside a read-uncommitted transaction. The
 * adapters are instance fields, so command text and parameter values from one call remain set
 * until the next call overwrites them.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;

namespace Datos
{
    using conexion;
    public class ccHorarios : Component
    {
        #region Debug
        /// <summary>
        /// Day offsets used in the SQL window `getdate() between plec_fecha_ini - antes and
        /// plec_fecha_fin + despues`. In T-SQL datetime arithmetic an integer counts as days, so
        /// with 15 and 0 a period is treated as current from 15 days before its start until its
        /// last day.
        /// </summary>
        const int antes = 15, despues = 0;
        #endregion

        /// <summary>
        /// Each SqlCommand field is the SelectCommand of the adapter declared after it.
        /// InitializeComponent binds all of them to sqlConn.
        /// </summary>
        private SqlCommand sqlSelectCommand1;
        private SqlConnection sqlConn;
        /// <summary>
        /// Shared by the three faculty methods, each of which overwrites its CommandText before
        /// filling the Facultad table.
        /// </summary>
        private SqlDataAdapter daGetFacultad;
        private SqlCommand sqlSelectCommand2;
        private SqlDataAdapter daGetEscuela;
        private SqlCommand sqlSelectCommand3;
        private SqlDataAdapter daGetNombres;
        private SqlCommand sqlSelectCommand4;
        private SqlDataAdapter daGetCodName;
        private SqlCommand sqlSelectCommand5;
        private SqlDataAdapter daGetDocentesPorCurso;
        private SqlCommand sqlSelectCommand6;
        private SqlDataAdapter daHoraCero;
        private SqlCommand sqlSelectCommand7;
        private SqlDataAdapter daGetEstudiantesXCurso;
        private SqlCommand sqlSelectCommand8;
        private SqlDataAdapter daGetHorarioCurso;
        private SqlCommand sqlSelectCommand9;
        private SqlDataAdapter daBuscarAula;
        private SqlCommand sqlSelectCommand10;
        private SqlDataAdapter daHorarioSemanaAula;
        /// <summary>
        /// Designer container released in Dispose; it stays null unless the designer adds
        /// components to it.
        /// </summary>
        private IContainer components = null;

        #region Constructores
        public ccHorarios()
        {
            //This call is required by the Component Designer.
            InitializeComponent();
        }
        /// <summary>
        /// Adding the component to the container lets the container dispose it together with its
        /// other members.
        /// </summary>
        public ccHorarios(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }
        /// <summary>
        /// Points sqlConn at the string returned by Conexion.ObtenerCadena, so every query uses the
        /// current configured database rather than the designer default.
        /// </summary>
        private void Conectar()
        {
            string StrConnectionSource = Conexion.ObtenerCadena();
            try
            {
                // Assigns only when the value differs, so an unchanged string is not set again.
                if (sqlConn.ConnectionString != StrConnectionSource) sqlConn.ConnectionString = StrConnectionSource;
            }
            catch
            {
                // If the comparison or assignment above throws, the string is assigned directly
                // once more.
                sqlConn.ConnectionString = StrConnectionSource;
            }
        }
        #endregion

        /// <summary>
        /// Lists distinct faculties of university `sede` where user idUser has an active school
        /// link (uxesc_estado = 1) and the school has a period in the date window. Faculty 15 is
        /// excluded, and results are sorted by name.
        /// </summary>
        internal dsHorarios ObtenerFacultades(int idUser, int sede)
        {
            Conectar();
            // sede and the window offsets are formatted into the text, while idUser goes through
            // the @codigo parameter declared as Decimal(18,0) in InitializeComponent.
            daGetFacultad.SelectCommand.CommandText = string.Format(@"SELECT distinct fac.fac_codigo id, fac.fac_nombre facultad FROM facultad fac inner join escuela esc ON  esc.fac_codigo = fac.fac_codigo inner join usuarioxescuela ON esc.esc_codigo = usuarioxescuela.esc_codigo inner join escuelaxperiodo_lectivo epl on esc.esc_codigo = epl.esc_codigo inner join periodo_lectivo pl ON pl.plec_codigo = epl.plec_codigo WHERE uxesc_estado = 1 and fac.uni_codigo={0} and usuarioxescuela.usu_codigo = @codigo and fac.fac_codigo not in (15)  and getdate() between plec_fecha_ini - {1} and plec_fecha_fin + {2} order by fac.fac_nombre", sede, antes, despues);
            dsHorarios ds = new dsHorarios();
            daGetFacultad.SelectCommand.Parameters["@codigo"].Value = idUser;
            daGetFacultad.Fill(ds);
            return ds;
        }

        /// <summary>
        /// Same faculty list without the date window: a school qualifies if it has at least one
        /// matricula row in any of its periods.
        /// </summary>
        internal dsHorarios ObtenerTotalFacultades(int idUser, int sede)
        {
            Conectar();
            daGetFacultad.SelectCommand.CommandText = string.Format(@"SELECT distinct fac.fac_codigo id, fac.fac_nombre facultad FROM facultad fac inner join escuela esc ON  esc.fac_codigo = fac.fac_codigo inner join usuarioxescuela ON esc.esc_codigo = usuarioxescuela.esc_codigo WHERE uxesc_estado = 1 and fac.uni_codigo={0} and usuarioxescuela.usu_codigo = @codigo and fac.fac_codigo not in (15)  and esc.esc_codigo in (select distinct esc_codigo from matricula mat inner join escuelaxperiodo_lectivo epl on mat.exper_codigo=epl.exper_codigo) order by fac.fac_nombre", sede);
            dsHorarios ds = new dsHorarios();
            daGetFacultad.SelectCommand.Parameters["@codigo"].Value = idUser;
            daGetFacultad.Fill(ds);
            return ds;
        }

        internal dsHorarios ObtenerFacultades(int sede)
        {
            Conectar();
            // The format string never references {0}, so sede reaches the query only through the
            // @codigo parameter.
            daGetFacultad.SelectCommand.CommandText = string.Format(@"SELECT distinct fac.fac_codigo id, fac.fac_nombre facultad FROM facultad fac inner join escuela esc ON  esc.fac_codigo = fac.fac_codigo inner join usuarioxescuela ON esc.esc_codigo = usuarioxescuela.esc_codigo inner join escuelaxperiodo_lectivo epl on esc.esc_codigo = epl.esc_codigo inner join periodo_lectivo pl ON pl.plec_codigo = epl.plec_codigo WHERE uxesc_estado = 1 and fac.uni_codigo= @codigo and fac.fac_codigo not in (15) and getdate() between plec_fecha_ini - {1} and plec_fecha_fin + {2} order by fac.fac_nombre", sede, antes, despues);
            dsHorarios ds = new dsHorarios();
            daGetFacultad.SelectCommand.Parameters["@codigo"].Value = sede;
            daGetFacultad.Fill(ds);
            return ds;
        }

        /// <summary>
        /// Schools of faculty `facultad` that have an active user link and a period in the date
        /// window, ordered by name, filled into the Escuela table.
        /// </summary>
        internal dsHorarios ObtenerEscuelas(int facultad)
        {
            Conectar();
            dsHorarios ds = new dsHorarios();
            daGetEscuela.SelectCommand.CommandText = string.Format(@"SELECT distinct esc.esc_codigo id, esc.esc_nombre escuela FROM facultad fac inner join escuela esc ON  esc.fac_codigo = fac.fac_codigo inner join usuarioxescuela ON esc.esc_codigo = usuarioxescuela.esc_codigo inner join escuelaxperiodo_lectivo epl on esc.esc_codigo = epl.esc_codigo inner join periodo_lectivo pl ON pl.plec_codigo = epl.plec_codigo WHERE uxesc_estado = 1 and fac.fac_codigo = @facId and getdate() between plec_fecha_ini - {0} and plec_fecha_fin + {1} order by esc.esc_nombre", antes, despues);
            daGetEscuela.SelectCommand.Parameters["@facId"].Value = facultad;
            daGetEscuela.Fill(ds);
            return ds;
        }

        internal dsHorarios ObtenerEscuelas(int idUser, int facultad)
        {
            Conectar();
            daGetEscuela.SelectCommand.CommandText = string.Format(@"SELECT distinct esc.esc_codigo id, esc.esc_nombre escuela FROM facultad fac inner join escuela esc ON  esc.fac_codigo = fac.fac_codigo inner join usuarioxescuela ON esc.esc_codigo = usuarioxescuela.esc_codigo inner join escuelaxperiodo_lectivo epl on esc.esc_codigo = epl.esc_codigo inner join periodo_lectivo pl ON pl.plec_codigo = epl.plec_codigo WHERE uxesc_estado = 1 and fac.fac_codigo = @facId and usuarioxescuela.usu_codigo={0} and getdate() between plec_fecha_ini - {1} and plec_fecha_fin + {2} order by esc.esc_nombre", idUser, antes, despues);
            dsHorarios ds = new dsHorarios();
            daGetEscuela.SelectCommand.Parameters["@facId"].Value = facultad;
            daGetEscuela.Fill(ds);
            return ds;
        }

        /// <summary>
        /// School list for idUser without the date window, keeping only schools that have matricula
        /// rows.
        /// </summary>
        internal dsHorarios ObtenerTotalEscuelas(int idUser, int facultad)
        {
            Conectar();
            daGetEscuela.SelectCommand.CommandText = string.Format(@"SELECT distinct esc.esc_codigo id, esc.esc_nombre escuela FROM facultad fac inner join escuela esc ON  esc.fac_codigo = fac.fac_codigo inner join usuarioxescuela ON esc.esc_codigo = usuarioxescuela.esc_codigo inner join escuelaxperiodo_lectivo epl on esc.esc_codigo = epl.esc_codigo inner join periodo_lectivo pl ON pl.plec_codigo = epl.plec_codigo WHERE uxesc_estado = 1 and fac.fac_codigo = @facId and usuarioxescuela.usu_codigo={0} and esc.esc_codigo in (select distinct esc_codigo from matricula mat inner join escuelaxperiodo_lectivo epl on mat.exper_codigo=epl.exper_codigo) order by esc.esc_nombre", idUser);
            dsHorarios ds = new dsHorarios();
            daGetEscuela.SelectCommand.Parameters["@facId"].Value = facultad;
            daGetEscuela.Fill(ds);
            return ds;
        }

        /// <summary>
        /// SQL for the subjects taught by teacher `codigo` in current periods. Codigo is cast to
        /// varchar, and Nombre goes through f_ObtenerInfoN with an accent- and case-insensitive
        /// collation. "Order by 2" sorts by that name. The Codigo/Nombre columns match the NombreC
        /// mapping of daGetCodName.
        /// </summary>
        private string ConsultaMateria(int codigo)
        {
            string consulta = string.Format(@"SELECT distinct cast(mat.mat_codigo as varchar) Codigo, [dbo].f_ObtenerInfoN(mat_nombre)  COLLATE Latin1_General_CI_AI Nombre FROM escuela esc WITH (NOLOCK) inner join escuelaxperiodo_lectivo epl WITH (NOLOCK) on esc.esc_codigo = epl.esc_codigo inner join periodo_lectivo pl WITH (NOLOCK) ON pl.plec_codigo = epl.plec_codigo inner join materiaxparalelo mxp WITH (NOLOCK) on epl.exper_codigo = mxp.exper_codigo inner join materiaxmalla mxm WITH (NOLOCK) on mxp.mxmal_codigo = mxm.mxmal_codigo inner join materia mat WITH (NOLOCK) on mxm.mat_codigo = mat.mat_codigo inner join materiaxdocente mxd WITH(NOLOCK) on mxp.mxpar_codigo = mxd.mxpar_codigo inner join contrato con WITH(NOLOCK) on mxd.con_codigo = con.con_codigo inner join docente doc WITH(NOLOCK) on con.doc_codigo = doc.doc_codigo WHERE getdate() between plec_fecha_ini - {1} and plec_fecha_fin + {2} and doc.doc_codigo = {0} ", codigo , antes , despues );
            return consulta + "Order by 2";
        }

        /// <summary>
        /// SQL for the distinct university codes where the teacher has an assignment in a current
        /// period. Nombre is an empty literal so the rows fit the same Codigo/Nombre shape as
        /// ConsultaMateria.
        /// </summary>
        private string ConsultaSede(int codigoDocente)
        {
            string consulta = string.Format(@"SELECT distinct uni_codigo Codigo, '' Nombre FROM escuela esc WITH (NOLOCK) inner join escuelaxperiodo_lectivo epl WITH (NOLOCK) on esc.esc_codigo = epl.esc_codigo inner join periodo_lectivo pl WITH (NOLOCK) ON pl.plec_codigo = epl.plec_codigo inner join materiaxparalelo mxp WITH (NOLOCK) on epl.exper_codigo = mxp.exper_codigo inner join materiaxdocente mxd WITH(NOLOCK) on mxp.mxpar_codigo = mxd.mxpar_codigo inner join contrato con WITH(NOLOCK) on mxd.con_codigo = con.con_codigo inner join facultad fac WITH(NOLOCK) on esc.fac_codigo=fac.fac_codigo WHERE getdate() between plec_fecha_ini - {1} and plec_fecha_fin + {2} and doc_codigo = {0} ", codigoDocente, antes, despues);
            return consulta + "Order by 1";
        }
         
        /// <summary>
        /// Teacher-name half of the search: the inner query builds full names (two surnames then
        /// two given names) for teachers of school idEscuela in current periods, and the outer
        /// WHERE filters them.
        /// </summary>
        private string ConsultaNombres(string nombre, int idEscuela)
        {
            System.Text.StringBuilder ConsultaNombre = new System.Text.StringBuilder();
            ConsultaNombre.Append(string.Format(@"Select Nombre from (SELECT distinct rtrim([dbo].f_FormarNombreN(doc_apellido1) +[dbo].f_FormarNombreN(doc_apellido2) + [dbo].f_FormarNombreN(doc_nombre1) +[dbo].f_FormarNombreN(doc_nombre2)) COLLATE Latin1_General_CI_AI Nombre FROM escuela esc WITH (NOLOCK) inner join escuelaxperiodo_lectivo epl WITH (NOLOCK) on esc.esc_codigo = epl.esc_codigo inner join periodo_lectivo pl WITH (NOLOCK) ON pl.plec_codigo = epl.plec_codigo inner join materiaxparalelo mxp WITH (NOLOCK) on epl.exper_codigo = mxp.exper_codigo inner join materiaxdocente mxd WITH (NOLOCK) on mxp.mxpar_codigo = mxd.mxpar_codigo inner join contrato con WITH (NOLOCK) on mxd.con_codigo = con.con_codigo inner join docente doc WITH (NOLOCK) on con.doc_codigo = doc.doc_codigo WHERE esc.esc_codigo = {0} and getdate() between plec_fecha_ini - {1} and plec_fecha_fin + {2}) Nx ", idEscuela,antes,despues));
            // The word count picks the filter. "ana perez" yields two words, so @nombre0 = 'ana'
            // and @nombre1 = 'perez' must both appear anywhere in the name. One word or four or
            // more use the whole text as a single @nombre pattern. Consecutive spaces produce
            // empty words, whose '%%' pattern matches every name.
            string[] nombres = nombre.Split(' ');
            switch(nombres.Length)
            {
                case 2:
                    ConsultaNombre.Append("where Nombre like '%' + @nombre0 + '%' and Nombre like '%' + @nombre1 + '%'");
                    break;
                case 3:
                    ConsultaNombre.Append("where Nombre like '%' + @nombre0 + '%' and Nombre like '%' + @nombre1 + '%' and Nombre like '%' + @nombre2 + '%'");
                    break;
                default:
                    ConsultaNombre.Append("where Nombre like '%' + @nombre + '%' ");
                    break;
            }
            return ConsultaNombre.ToString();
        }

        private string ConsultaCedula(string cedula, int idEscuela)
        {
            return string.Format(@"SELECT distinct rtrim([dbo].f_FormarNombreN(doc_apellido1)+[dbo].f_FormarNombreN(doc_apellido2)+[dbo].f_FormarNombreN(doc_nombre1)+[dbo].f_FormarNombreN(doc_nombre2)) Nombre FROM escuela esc WITH (NOLOCK) inner join escuelaxperiodo_lectivo epl WITH (NOLOCK) on esc.esc_codigo = epl.esc_codigo inner join periodo_lectivo pl WITH (NOLOCK) ON pl.plec_codigo = epl.plec_codigo inner join materiaxparalelo mxp WITH (NOLOCK) on epl.exper_codigo = mxp.exper_codigo inner join materiaxdocente mxd WITH (NOLOCK) on mxp.mxpar_codigo = mxd.mxpar_codigo inner join contrato con WITH (NOLOCK) on mxd.con_codigo = con.con_codigo inner join docente doc WITH (NOLOCK) on con.doc_codigo = doc.doc_codigo WHERE esc.esc_codigo = {0}and getdate() between plec_fecha_ini - {1} and plec_fecha_fin + {2} and doc_cedula = @nombre", idEscuela, antes, despues);
        }

        private string ConsultaMateria(string nombre, int idEscuela)
        {
            return string.Format(@"SELECT distinct [dbo].f_ObtenerInfoN(mat_nombre) Nombre FROM escuela esc WITH (NOLOCK) inner join escuelaxperiodo_lectivo epl WITH (NOLOCK) on esc.esc_codigo = epl.esc_codigo inner join periodo_lectivo pl WITH (NOLOCK) ON pl.plec_codigo = epl.plec_codigo inner join materiaxparalelo mxp WITH (NOLOCK) on epl.exper_codigo = mxp.exper_codigo inner join materiaxmalla mxm WITH (NOLOCK) on mxp.mxmal_codigo = mxm.mxmal_codigo inner join materia mat WITH (NOLOCK) on mxm.mat_codigo = mat.mat_codigo WHERE esc.esc_codigo = {0} and getdate() between plec_fecha_ini - {1} and plec_fecha_fin + {2} and mat_nombre COLLATE Latin1_General_CI_AI like '%' + @nombre + '%' Order by 1 ", idEscuela, antes, despues);
        }

        /// <summary>
        /// One search box over three sources: teacher names, ID number and subject names, combined
        /// with UNION, which also removes duplicate names. Rows land in the Lista table.
        /// </summary>
        internal dsHorarios ListaNombres(string nombre, int idEscuela)
        {
            // Single quotes become '_', which in LIKE matches any one character, so a name typed
            // with an apostrophe can still match.
            nombre = nombre.Replace('\'', '_');
            Conectar();
            dsHorarios ds = new dsHorarios();
            // A CommandTimeout of 0 means ADO.NET waits without limit.
            daGetNombres.SelectCommand.CommandTimeout = 0;
            // The parameter set depends on the word count, so the previous call's parameters on
            // this shared command are removed first. @nombre is always added because the cedula
            // and subject queries use it.
            daGetNombres.SelectCommand.Parameters.Clear();
            daGetNombres.SelectCommand.Parameters.AddWithValue("@nombre", nombre);
            string[] nombres = nombre.Split(' ');
            for (int i = 0; i < nombres.Length; i++)
                daGetNombres.SelectCommand.Parameters.AddWithValue("@nombre" + i, nombres[i]);
            // Parameter names created above must match those emitted by ConsultaNombres for the
            // same word count, since both split the same text on ' '.
            daGetNombres.SelectCommand.CommandText = ConsultaNombres(nombre, idEscuela) + " UNION " + ConsultaCedula(nombre, idEscuela) + " UNION " + ConsultaMateria(nombre, idEscuela) ;
            daGetNombres.Fill(ds);
            return ds;
        }

        /// <summary>
        /// Fills NombreC with the Codigo/Nombre subject list of teacher `codigo`.
        /// </summary>
        internal dsHorarios ListaMaterias(int codigo)
        {
            Conectar();
            dsHorarios ds = new dsHorarios();
            daGetCodName.SelectCommand.CommandTimeout = 0;
            using (sqlConn)
                try
                {
                    // Opened explicitly. Fill then leaves the connection open because it did not
                    // open it, which is why Close follows.
                    sqlConn.Open();
                    daGetCodName.SelectCommand.CommandText = ConsultaMateria(codigo);
                    daGetCodName.Fill(ds);
                    sqlConn.Close();
                }
                catch (Exception ex)
                {
                    // Closes the connection on failure before rethrowing, so the shared connection
                    // is not left open.
                    if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
                    throw ex;
                }
            return ds;
        }

        /// <summary>
        /// Fills NombreC with the university codes (empty names) where teacher codigoDocente
        /// teaches in a current period.
        /// </summary>
        internal dsHorarios ListaSedes(int codigoDocente)
        {
            Conectar();
            dsHorarios ds = new dsHorarios();
            daGetCodName.SelectCommand.CommandTimeout = 0;
            using (sqlConn)
                try
                {
                    sqlConn.Open();
                    daGetCodName.SelectCommand.CommandText = ConsultaSede(codigoDocente);
                    daGetCodName.Fill(ds);
                    sqlConn.Close();
                }
                catch (Exception ex)
                {
                    if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
                    throw ex;
                }
            return ds;
        }

        /// <summary>
        /// Courses of one subject and teacher from v_DocentesPorCurso in current periods, ordered
        /// by period start. Column mappings rename them to mxpar_Id, plec_Id and esc_Id in the
        /// v_DocentesPorCurso table.
        /// </summary>
        internal dsHorarios ListaCursos(int codigoMateria, int codigoDocente)
        {
            Conectar();
            dsHorarios ds = new dsHorarios();
            daGetDocentesPorCurso.SelectCommand.CommandText = string.Format("select mxpar_codigo, plec_codigo, Curso, Docente, PeriodoLectivo, dc.esc_codigo, esc_nombre Escuela from v_DocentesPorCurso DC With (NoLock) inner join escuela esc  With (NoLock) on dc.esc_codigo=esc.esc_codigo where getdate() between plec_fecha_ini - {0} and plec_fecha_fin + {1} and mat_codigo={2} and doc_codigo={3} order by plec_fecha_ini, PeriodoLectivo, Materia, Docente", antes, despues, codigoMateria, codigoDocente);
            daGetDocentesPorCurso.Fill(ds);
            return ds;
        }

        internal dsHorarios LeerHoraCero(decimal mxPar)
        {
            Conectar();
            dsHorarios ds = new dsHorarios();
            SqlTransaction transaction;

            try
            {
                sqlConn.Open();
                // Read-uncommitted lets these reads proceed without waiting on locks held by other
                // writers.
                transaction = sqlConn.BeginTransaction(
                  IsolationLevel.ReadUncommitted);

                // Every command run on a connection with a pending local transaction must carry
                // that transaction, or SqlClient throws.
                daHoraCero.SelectCommand.Transaction = transaction;

                daHoraCero.SelectCommand.Parameters["@MxPar"].Value = mxPar;
                daHoraCero.Fill(ds);

                daGetEstudiantesXCurso.SelectCommand.Transaction = transaction;

                daGetEstudiantesXCurso.SelectCommand.Parameters["@MxPar"].Value = mxPar;
                daGetEstudiantesXCurso.Fill(ds);

                daGetHorarioCurso.SelectCommand.Transaction = transaction;

                daGetHorarioCurso.SelectCommand.Parameters["@MxPar"].Value = mxPar;
                daGetHorarioCurso.Fill(ds);
                // Rolled back because only reads happened; this just ends the transaction.
                transaction.Rollback();

                if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
            }
            catch (SqlException ex)
            {
                // Only SqlException is caught here. Closing the connection also ends the open
                // transaction.
                if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
                throw ex;
            }
            return ds;
        }

        /// <summary>
        /// Runs SP_BuscarAulasDisponibles for a university, date, start/end time strings and
        /// building, then adds a display text per room in AulasD.
        /// </summary>
        internal dsHorarios BuscarAula(int idUniversidad,DateTime fecha, string tiempoIni, string tiempoFin, decimal idEdificio)
        {
            Conectar();
            dsHorarios ds = new dsHorarios();
            SqlTransaction transaction;

            try
            {
                // Parameter types come from InitializeComponent: @fecha DateTime, @TiempoIni and
                // @TiempoFin VarChar(20), @edi_codigo Decimal.
                daBuscarAula.SelectCommand.Parameters["@uni_codigo"].Value = idUniversidad;
                daBuscarAula.SelectCommand.Parameters["@fecha"].Value = fecha;
                daBuscarAula.SelectCommand.Parameters["@TiempoIni"].Value = tiempoIni;
                daBuscarAula.SelectCommand.Parameters["@TiempoFin"].Value = tiempoFin;
                daBuscarAula.SelectCommand.Parameters["@edi_codigo"].Value = idEdificio;
                sqlConn.Open();
                transaction = sqlConn.BeginTransaction(
                  IsolationLevel.ReadUncommitted);

                daBuscarAula.SelectCommand.Transaction = transaction;
                daBuscarAula.Fill(ds);
                // The transaction is never committed or rolled back explicitly; closing the
                // connection ends it.
                if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
            }
            catch (SqlException ex)
            {
                if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
                throw ex;
            }
            foreach (dsHorarios.AulasDRow fila in ds.AulasD)
            {
                try
                {
                    int capacidad = Convert.ToInt32(fila.capacidad);
                    // Capacity 1 gives "<br>Puesto: 1" and capacity 30 gives "<br>Puestos: 30". If
                    // reading or converting capacidad throws, puestos is left empty instead.
                    fila.puestos = string.Format("<br>Puesto{0}: {1}", fila.capacidad == 1 ? "" : "s", capacidad);
                }
                catch
                {
                    fila.puestos = "";
                }
            }
            // Marks the puestos edits as accepted so callers receive rows in Unchanged state
            // rather than Modified.
            ds.AcceptChanges();
            return ds;
        }

        /// <summary>
        /// Runs SP_HorarioSemanaAula for a university, date and room name inside the same read-only
        /// transaction pattern as LeerHoraCero. It fills the HoraCurso table through the same
        /// column mapping that daGetHorarioCurso uses.
        /// </summary>
        internal dsHorarios LeerHorarioSemana(int idUniversidad, DateTime fecha, string aula)
        {
            Conectar();
            dsHorarios ds = new dsHorarios();
            SqlTransaction transaction;

            try
            {
                sqlConn.Open();
                transaction = sqlConn.BeginTransaction(
                  IsolationLevel.ReadUncommitted);

                daHorarioSemanaAula.SelectCommand.Transaction = transaction;

                daHorarioSemanaAula.SelectCommand.Parameters["@uni_codigo"].Value = idUniversidad;
                daHorarioSemanaAula.SelectCommand.Parameters["@fecha"].Value = fecha;
                daHorarioSemanaAula.SelectCommand.Parameters["@aula"].Value = aula;
                daHorarioSemanaAula.Fill(ds);
                transaction.Rollback();

                if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
            }
            catch (SqlException ex)
            {
                if (sqlConn.State == ConnectionState.Open) sqlConn.Close();
                throw ex;
            }
            return ds;
        }

        /// <summary>
        /// Disposes the designer container when disposing explicitly, then lets Component finish
        /// its own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Creates the ten command/adapter pairs, each with no command timeout and bound to
        /// sqlConn. Each adapter maps the default "Table" result to a dsHorarios table and renames
        /// columns. Commands 1–4 start with text from resources and 5 with inline SQL; the query
        /// methods replace all of these before use. Commands 6–10 call stored procedures with typed
        /// parameters, and the connection string set here is overwritten by Conectar.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ccHorarios));
            this.sqlSelectCommand1 = new SqlCommand();
            this.sqlConn = new SqlConnection();
            this.daGetFacultad = new SqlDataAdapter();
            this.sqlSelectCommand2 = new SqlCommand();
            this.daGetEscuela = new SqlDataAdapter();
            this.sqlSelectCommand3 = new SqlCommand();
            this.daGetNombres = new SqlDataAdapter();
            this.sqlSelectCommand4 = new SqlCommand();
            this.daGetCodName = new SqlDataAdapter();
            this.sqlSelectCommand5 = new SqlCommand();
            this.daGetDocentesPorCurso = new SqlDataAdapter();
            this.sqlSelectCommand6 = new SqlCommand();
            this.daHoraCero = new SqlDataAdapter();
            this.sqlSelectCommand7 = new SqlCommand();
            this.daGetEstudiantesXCurso = new SqlDataAdapter();
            this.sqlSelectCommand8 = new SqlCommand();
            this.daGetHorarioCurso = new SqlDataAdapter();
            this.sqlSelectCommand9 = new SqlCommand();
            this.daBuscarAula = new SqlDataAdapter();
            this.sqlSelectCommand10 = new SqlCommand();
            this.daHorarioSemanaAula = new SqlDataAdapter();
            // 
            // sqlSelectCommand1
            // 
            this.sqlSelectCommand1.CommandText = resources.GetString("sqlSelectCommand1.CommandText");
            this.sqlSelectCommand1.CommandTimeout = 0;
            this.sqlSelectCommand1.Connection = this.sqlConn;
            this.sqlSelectCommand1.Parameters.AddRange(new SqlParameter[] {
                new SqlParameter("@codigo", SqlDbType.Decimal, 9, ParameterDirection.Input, false, ((byte)(18)), ((byte)(0)), "usu_codigo", DataRowVersion.Current, null)});
            // 
            // sqlConn
            // 
            this.sqlConn.ConnectionString = "Data Source=(local);Initial Catalog=taltevia;Integrated Security=True";
            this.sqlConn.FireInfoMessageEventOnUserErrors = false;
            // 
            // daGetFacultad
            // 
            this.daGetFacultad.SelectCommand = this.sqlSelectCommand1;
            this.daGetFacultad.TableMappings.AddRange(new DataTableMapping[] {
                new DataTableMapping("Table", "Facultad", new DataColumnMapping[] {
                    new DataColumnMapping("id", "id"),
                    new DataColumnMapping("facultad", "facultad")})});
            // 
            // sqlSelectCommand2
            // 
            this.sqlSelectCommand2.CommandText = resources.GetString("sqlSelectCommand2.CommandText");
            this.sqlSelectCommand2.CommandTimeout = 0;
            this.sqlSelectCommand2.Connection = this.sqlConn;
            this.sqlSelectCommand2.Parameters.AddRange(new SqlParameter[] {
                new SqlParameter("@facId", SqlDbType.Decimal, 9, ParameterDirection.Input, false, ((byte)(18)), ((byte)(0)), "fac_codigo", DataRowVersion.Current, null)});
            // 
            // daGetEscuela
            // 
            this.daGetEscuela.SelectCommand = this.sqlSelectCommand2;
            this.daGetEscuela.TableMappings.AddRange(new DataTableMapping[] {
                new DataTableMapping("Table", "Escuela", new DataColumnMapping[] {
                    new DataColumnMapping("id", "id"),
                    new DataColumnMapping("escuela", "escuela")})});
            // 
            // sqlSelectCommand3
            // 
            this.sqlSelectCommand3.CommandText = resources.GetString("sqlSelectCommand3.CommandText");
            this.sqlSelectCommand3.CommandTimeout = 0;
            this.sqlSelectCommand3.Connection = this.sqlConn;
            // 
            // daGetNombres
            // 
            this.daGetNombres.SelectCommand = this.sqlSelectCommand3;
            this.daGetNombres.TableMappings.AddRange(new DataTableMapping[] {
                new DataTableMapping("Table", "Lista", new DataColumnMapping[] {
                    new DataColumnMapping("Nombre", "Nombre")})});
            // 
            // sqlSelectCommand4
            // 
            this.sqlSelectCommand4.CommandText = resources.GetString("sqlSelectCommand4.CommandText");
            this.sqlSelectCommand4.CommandTimeout = 0;
            this.sqlSelectCommand4.Connection = this.sqlConn;
            // 
            // daGetCodName
            // 
            this.daGetCodName.SelectCommand = this.sqlSelectCommand4;
            this.daGetCodName.TableMappings.AddRange(new DataTableMapping[] {
                new DataTableMapping("Table", "NombreC", new DataColumnMapping[] {
                    new DataColumnMapping("Codigo", "Codigo"),
                    new DataColumnMapping("Nombre", "Nombre")})});
            // 
            // sqlSelectCommand5
            // 
            this.sqlSelectCommand5.CommandText = "select mxpar_codigo, plec_codigo, Curso, Docente, PeriodoLectivo, dc.esc_codigo, esc_nombre Escuela from v_DocentesPorCurso DC\r\ninner join escuela esc on dc.esc_codigo=esc.esc_codigo";
            this.sqlSelectCommand5.CommandTimeout = 0;
            this.sqlSelectCommand5.Connection = this.sqlConn;
            // 
            // daGetDocentesPorCurso
            // 
            this.daGetDocentesPorCurso.SelectCommand = this.sqlSelectCommand5;
            this.daGetDocentesPorCurso.TableMappings.AddRange(new DataTableMapping[] {
                new DataTableMapping("Table", "v_DocentesPorCurso", new DataColumnMapping[] {
                    new DataColumnMapping("mxpar_codigo", "mxpar_Id"),
                    new DataColumnMapping("plec_codigo", "plec_Id"),
                    new DataColumnMapping("Curso", "Curso"),
                    new DataColumnMapping("Docente", "Docente"),
                    new DataColumnMapping("PeriodoLectivo", "PeriodoLectivo"),
                    new DataColumnMapping("esc_codigo", "esc_Id"),
                    new DataColumnMapping("Escuela", "Escuela")})});
            // 
            // sqlSelectCommand6
            // 
            this.sqlSelectCommand6.CommandText = "dbo.SP_HORA_CERO";
            this.sqlSelectCommand6.CommandTimeout = 0;
            this.sqlSelectCommand6.CommandType = CommandType.StoredProcedure;
            this.sqlSelectCommand6.Connection = this.sqlConn;
            this.sqlSelectCommand6.Parameters.AddRange(new SqlParameter[] {
                new SqlParameter("@MxPar", SqlDbType.Decimal, 9, ParameterDirection.Input, false, ((byte)(18)), ((byte)(0)), "", DataRowVersion.Current, null)});
            // 
            // daHoraCero
            // 
            this.daHoraCero.SelectCommand = this.sqlSelectCommand6;
            this.daHoraCero.TableMappings.AddRange(new DataTableMapping[] {
                new DataTableMapping("Table", "HoraCero", new DataColumnMapping[] {
                    new DataColumnMapping("dia_codigo", "Dia"),
                    new DataColumnMapping("shor_codigo", "CodigoHorario"),
                    new DataColumnMapping("shor_hora", "Hora"),
                    new DataColumnMapping("dia_nombre", "NombreDia"),
                    new DataColumnMapping("hor_hora_ini", "HoraIni"),
                    new DataColumnMapping("hor_hora_fin", "HoraFin"),
                    new DataColumnMapping("tipo_horario", "Tipo"),
                    new DataColumnMapping("estudiantes", "Estudiantes")})});
            // 
            // sqlSelectCommand7
            // 
            this.sqlSelectCommand7.CommandText = "dbo.SP_EstudiantesXCurso";
            this.sqlSelectCommand7.CommandTimeout = 0;
            this.sqlSelectCommand7.CommandType = CommandType.StoredProcedure;
            this.sqlSelectCommand7.Connection = this.sqlConn;
            this.sqlSelectCommand7.Parameters.AddRange(new SqlParameter[] {
                new SqlParameter("@RETURN_VALUE", SqlDbType.Int, 4, ParameterDirection.ReturnValue, false, ((byte)(0)), ((byte)(0)), "", DataRowVersion.Current, null),
                new SqlParameter("@MxPar", SqlDbType.Decimal, 9, ParameterDirection.Input, false, ((byte)(18)), ((byte)(0)), "", DataRowVersion.Current, null)});
            // 
            // daGetEstudiantesXCurso
            // 
            this.daGetEstudiantesXCurso.SelectCommand = this.sqlSelectCommand7;
            this.daGetEstudiantesXCurso.TableMappings.AddRange(new DataTableMapping[] {
                new DataTableMapping("Table", "EstudiantesXCurso", new DataColumnMapping[] {
                    new DataColumnMapping("Estudiantes", "Estudiantes")})});
            // 
            // sqlSelectCommand8
            // 
            this.sqlSelectCommand8.CommandText = "dbo.SP_HorarioCurso";
            this.sqlSelectCommand8.CommandTimeout = 0;
            this.sqlSelectCommand8.CommandType = CommandType.StoredProcedure;
            this.sqlSelectCommand8.Connection = this.sqlConn;
            this.sqlSelectCommand8.Parameters.AddRange(new SqlParameter[] {
                new SqlParameter("@RETURN_VALUE", SqlDbType.Int, 4, ParameterDirection.ReturnValue, false, ((byte)(0)), ((byte)(0)), "", DataRowVersion.Current, null),
                new SqlParameter("@MxPar", SqlDbType.Decimal, 9, ParameterDirection.Input, false, ((byte)(18)), ((byte)(0)), "", DataRowVersion.Current, null)});
            // 
            // daGetHorarioCurso
            // 
            this.daGetHorarioCurso.SelectCommand = this.sqlSelectCommand8;
            this.daGetHorarioCurso.TableMappings.AddRange(new DataTableMapping[] {
                new DataTableMapping("Table", "HoraCurso", new DataColumnMapping[] {
                    new DataColumnMapping("dia_codigo", "Dia"),
                    new DataColumnMapping("shor_hora", "Hora"),
                    new DataColumnMapping("shor_codigo", "CodigoHorario"),
                    new DataColumnMapping("dia_nombre", "NombreDia"),
                    new DataColumnMapping("hor_hora_ini", "HoraIni"),
                    new DataColumnMapping("hor_hora_fin", "HoraFin"),
                    new DataColumnMapping("datos", "Datos")})});
            // 
            // sqlSelectCommand9
            // 
            this.sqlSelectCommand9.CommandText = "dbo.SP_BuscarAulasDisponibles";
            this.sqlSelectCommand9.CommandTimeout = 0;
            this.sqlSelectCommand9.CommandType = CommandType.StoredProcedure;
            this.sqlSelectCommand9.Connection = this.sqlConn;
            this.sqlSelectCommand9.Parameters.AddRange(new SqlParameter[] {
                new SqlParameter("@RETURN_VALUE", SqlDbType.Int, 4, ParameterDirection.ReturnValue, false, ((byte)(0)), ((byte)(0)), "", DataRowVersion.Current, null),
                new SqlParameter("@uni_codigo", SqlDbType.Int, 4),
                new SqlParameter("@fecha", SqlDbType.DateTime, 8),
                new SqlParameter("@TiempoIni", SqlDbType.VarChar, 20),
                new SqlParameter("@TiempoFin", SqlDbType.VarChar, 20),
                new SqlParameter("@edi_codigo", SqlDbType.Decimal)});
            // 
            // daBuscarAula
            // 
            this.daBuscarAula.SelectCommand = this.sqlSelectCommand9;
            this.daBuscarAula.TableMappings.AddRange(new DataTableMapping[] {
                new DataTableMapping("Table", "AulasD", new DataColumnMapping[] {
                    new DataColumnMapping("aula", "aula"),
                    new DataColumnMapping("capacidad", "capacidad")})});
            // 
            // sqlSelectCommand10
            // 
            this.sqlSelectCommand10.CommandText = "dbo.SP_HorarioSemanaAula";
            this.sqlSelectCommand10.CommandTimeout = 0;
            this.sqlSelectCommand10.CommandType = CommandType.StoredProcedure;
            this.sqlSelectCommand10.Connection = this.sqlConn;
            this.sqlSelectCommand10.Parameters.AddRange(new SqlParameter[] {
                new SqlParameter("@RETURN_VALUE", SqlDbType.Int, 4, ParameterDirection.ReturnValue, false, ((byte)(0)), ((byte)(0)), "", DataRowVersion.Current, null),
                new SqlParameter("@uni_codigo", SqlDbType.Int, 4),
                new SqlParameter("@fecha", SqlDbType.DateTime, 8),
                new SqlParameter("@aula", SqlDbType.NVarChar, 50)});
            // 
            // daHorarioSemanaAula
            // 
            this.daHorarioSemanaAula.SelectCommand = this.sqlSelectCommand10;
            this.daHorarioSemanaAula.TableMappings.AddRange(new DataTableMapping[] {
                new DataTableMapping("Table", "HoraCurso", new DataColumnMapping[] {
                    new DataColumnMapping("dia_codigo", "Dia"),
                    new DataColumnMapping("shor_hora", "Hora"),
                    new DataColumnMapping("shor_codigo", "CodigoHorario"),
                    new DataColumnMapping("dia_nombre", "NombreDia"),
                    new DataColumnMapping("hor_hora_ini", "HoraIni"),
                    new DataColumnMapping("hor_hora_fin", "HoraFin"),
                    new DataColumnMapping("datos", "Datos")})});
        }
        #endregion
    }
}
