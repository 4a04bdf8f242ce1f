/*
 * A designer-built component that reads grade data into typed dsCanvas datasets through three
 * preconfigured adapters sharing one connection. InitializeComponent sets that connection from
 * application settings. The parameterless constructor and each query method then replace the
 * string with Conexion.ObtenerCadena("Can"). ObtenerNotasParciales fills v_NotasParciales, and
 * ObtenerDetalleNotas fills v_Curso and then v_DetalleNotas_Curso for the same @MxPar key.
 */
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;

namespace Datos
{
    public class ccCanvas : System.ComponentModel.Component
    {
        private System.Data.SqlClient.SqlCommand sqlSelectCommand1;
        private System.Data.SqlClient.SqlConnection sqlConn;
        private System.Data.SqlClient.SqlDataAdapter daNotasParciales;
        private System.Data.SqlClient.SqlCommand sqlSelectCommand2;
        private System.Data.SqlClient.SqlDataAdapter daCurso;
        private System.Data.SqlClient.SqlCommand sqlSelectCommand3;
        private System.Data.SqlClient.SqlDataAdapter daDetalleCurso;
        private System.ComponentModel.IContainer components = null;

        public ccCanvas()
        {
            InitializeComponent();
            Conectar();
        }

        /// <summary>
        /// Conectar is not called here, so the settings connection string stays in effect until a
        /// query method runs.
        /// </summary>
        public ccCanvas(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        private void Conectar()
        {
            // SqlConnection rejects a new ConnectionString while open; this works because Fill
            // closes the connection again after each call.
            sqlConn.ConnectionString = Conexion.ObtenerCadena("Can");

        }

        internal dsCanvas ObtenerNotasParciales(string mxpar)
        {
            Conectar();
            var ds = new dsCanvas();
            // Fill opens the closed connection itself and closes it afterwards, so no explicit
            // Open is needed.
            daNotasParciales.SelectCommand.Parameters["@MxPar"].Value = mxpar;
            daNotasParciales.Fill(ds);
            return ds;
        }

        internal dsCanvas ObtenerDetalleNotas(string mxpar)
        {
            Conectar();
            var ds = new dsCanvas();
            daCurso.SelectCommand.Parameters["@MxPar"].Value = mxpar;
            // Both adapters fill the same dataset, each into the table named by its mapping, so
            // one result holds the course row and its grade details.
            daCurso.Fill(ds);
            daDetalleCurso.SelectCommand.Parameters["@MxPar"].Value = mxpar;
            daDetalleCurso.Fill(ds);
            return ds;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ccCanvas));
            this.sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
            this.sqlConn = new System.Data.SqlClient.SqlConnection();
            this.daNotasParciales = new System.Data.SqlClient.SqlDataAdapter();
            this.sqlSelectCommand2 = new System.Data.SqlClient.SqlCommand();
            this.daCurso = new System.Data.SqlClient.SqlDataAdapter();
            this.sqlSelectCommand3 = new System.Data.SqlClient.SqlCommand();
            this.daDetalleCurso = new System.Data.SqlClient.SqlDataAdapter();
            // 
            // sqlSelectCommand1
            // 
            this.sqlSelectCommand1.CommandText = resources.GetString("sqlSelectCommand1.CommandText");
            this.sqlSelectCommand1.Connection = this.sqlConn;
            this.sqlSelectCommand1.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
                                                                                                    new System.Data.SqlClient.SqlParameter("@MxPar", System.Data.SqlDbType.VarChar, 256, "MxParID")});
            // 
            // sqlConn
            // 
            this.sqlConn.ConnectionString = global::Datos.Properties.Settings.Default.CanvasDataLevel1ConnectionString;
            this.sqlConn.FireInfoMessageEventOnUserErrors = false;
            // 
            // daNotasParciales
            // 
            this.daNotasParciales.SelectCommand = this.sqlSelectCommand1;
            this.daNotasParciales.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                                                                                                       new System.Data.Common.DataTableMapping("Table", "v_NotasParciales", new System.Data.Common.DataColumnMapping[] {
                                                                                                                                                                                                            new System.Data.Common.DataColumnMapping("MxParID", "MxParID"),
                                                                                                                                                                                                            new System.Data.Common.DataColumnMapping("Nombre", "Nombre"),
                                                                                                                                                                                                            new System.Data.Common.DataColumnMapping("sn", "sn"),
                                                                                                                                                                                                            new System.Data.Common.DataColumnMapping("Correo", "Correo"),
                                                                                                                                                                                                            new System.Data.Common.DataColumnMapping("Curso", "Curso"),
                                                                                                                                                                                                            new System.Data.Common.DataColumnMapping("Grupo", "Grupo"),
                                                                                                                                                                                                            new System.Data.Common.DataColumnMapping("Peso", "Peso"),
                                                                                                                                                                                                            new System.Data.Common.DataColumnMapping("position", "position"),
                                                                                                                                                                                                            new System.Data.Common.DataColumnMapping("current_score", "current_score"),
                                                                                                                                                                                                            new System.Data.Common.DataColumnMapping("final_score", "final_score"),
                                                                                                                                                                                                            new System.Data.Common.DataColumnMapping("muted_current_score", "muted_current_score"),
                                                                                                                                                                                                            new System.Data.Common.DataColumnMapping("muted_final_score", "muted_final_score"),
                                                                                                                                                                                                            new System.Data.Common.DataColumnMapping("NotaActual", "NotaActual"),
                                                                                                                                                                                                            new System.Data.Common.DataColumnMapping("AlertaNotaActual", "AlertaNotaActual"),
                                                                                                                                                                                                            new System.Data.Common.DataColumnMapping("NotaFinal", "NotaFinal"),
                                                                                                                                                                                                            new System.Data.Common.DataColumnMapping("AlertaNotaFinal", "AlertaNotaFinal"),
                                                                                                                                                                                                            new System.Data.Common.DataColumnMapping("assignment_group_score_id", "assignment_group_score_id"),
                                                                                                                                                                                                            new System.Data.Common.DataColumnMapping("enrollment_rollup_id", "enrollment_rollup_id")})});
            // 
            // sqlSelectCommand2
            // 
            this.sqlSelectCommand2.CommandText = "select MxParID, Curso from v_Curso where MxParID=@MxPar";
            this.sqlSelectCommand2.Connection = this.sqlConn;
            this.sqlSelectCommand2.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
                                                                                                    new System.Data.SqlClient.SqlParameter("@MxPar", System.Data.SqlDbType.VarChar, 256, "MxParID")});
            // 
            // daCurso
            // 
            this.daCurso.SelectCommand = this.sqlSelectCommand2;
            this.daCurso.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                                                                                              new System.Data.Common.DataTableMapping("Table", "v_Curso", new System.Data.Common.DataColumnMapping[] {
                                                                                                                                                                                         new System.Data.Common.DataColumnMapping("MxParID", "MxParID"),
                                                                                                                                                                                         new System.Data.Common.DataColumnMapping("Curso", "Curso")})});
            // 
            // sqlSelectCommand3
            // 
            this.sqlSelectCommand3.CommandText = resources.GetString("sqlSelectCommand3.CommandText");
            this.sqlSelectCommand3.Connection = this.sqlConn;
            this.sqlSelectCommand3.Parameters.AddRange(new System.Data.SqlClient.SqlParameter[] {
                                                                                                    new System.Data.SqlClient.SqlParameter("@MxPar", System.Data.SqlDbType.VarChar, 256, "MxParID")});
            // 
            // daDetalleCurso
            // 
            this.daDetalleCurso.SelectCommand = this.sqlSelectCommand3;
            this.daDetalleCurso.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
                                                                                                     new System.Data.Common.DataTableMapping("Table", "v_DetalleNotas_Curso", new System.Data.Common.DataColumnMapping[] {
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("Cedula", "Cedula"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("Nombre", "Nombre"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("Correo", "Correo"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("SN", "SN"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("NombreNota", "NombreNota"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("NotaPublicada", "NotaPublicada"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("NotaSobre", "NotaSobre"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("NotaMostrada", "NotaMostrada"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("SuperaLimite", "SuperaLimite"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("TipoNota", "TipoNota"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("PosNota", "PosNota"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("IngresoNota", "IngresoNota"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("FechaCambioTxt", "FechaCambioTxt"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("NombreGrupo", "NombreGrupo"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("PesoGrupo", "PesoGrupo"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("PosicionGrupo", "PosicionGrupo"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("AlertaNotaGrupo", "AlertaNotaGrupo"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("enrollment_rollup_id", "enrollment_rollup_id"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("NotaActualGrupo", "NotaActualGrupo"),
                                                                                                                                                                                                                new System.Data.Common.DataColumnMapping("PorcentajeGrupo", "PorcentajeGrupo")})});

        }
        #endregion
    }
}
