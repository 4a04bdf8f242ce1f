// Typed DataSet dsCanvas, in the form of generated code, with the tables and columns that
// ccCanvas fills and FastQ_Canvas returns.

namespace Datos
{
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class dsCanvas : global::System.Data.DataSet
    {
        private v_NotasParcialesDataTable tablev_NotasParciales;
        private v_CursoDataTable tablev_Curso;
        private v_DetalleNotas_CursoDataTable tablev_DetalleNotas_Curso;

        public dsCanvas()
        {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        public v_NotasParcialesDataTable v_NotasParciales
        {
            get { return this.tablev_NotasParciales; }
        }

        public v_CursoDataTable v_Curso
        {
            get { return this.tablev_Curso; }
        }

        public v_DetalleNotas_CursoDataTable v_DetalleNotas_Curso
        {
            get { return this.tablev_DetalleNotas_Curso; }
        }

        private void InitClass()
        {
            this.DataSetName = "dsCanvas";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/dsCanvas.xsd";
            this.EnforceConstraints = true;
            this.tablev_NotasParciales = new v_NotasParcialesDataTable();
            base.Tables.Add(this.tablev_NotasParciales);
            this.tablev_Curso = new v_CursoDataTable();
            base.Tables.Add(this.tablev_Curso);
            this.tablev_DetalleNotas_Curso = new v_DetalleNotas_CursoDataTable();
            base.Tables.Add(this.tablev_DetalleNotas_Curso);
        }

        public partial class v_NotasParcialesDataTable : global::System.Data.TypedTableBase<v_NotasParcialesRow>
        {
            private global::System.Data.DataColumn columnMxParID;
            private global::System.Data.DataColumn columnNombre;
            private global::System.Data.DataColumn columnsn;
            private global::System.Data.DataColumn columnCorreo;
            private global::System.Data.DataColumn columnCurso;
            private global::System.Data.DataColumn columnGrupo;
            private global::System.Data.DataColumn columnPeso;
            private global::System.Data.DataColumn columnposition;
            private global::System.Data.DataColumn columncurrent_score;
            private global::System.Data.DataColumn columnfinal_score;
            private global::System.Data.DataColumn columnmuted_current_score;
            private global::System.Data.DataColumn columnmuted_final_score;
            private global::System.Data.DataColumn columnNotaActual;
            private global::System.Data.DataColumn columnAlertaNotaActual;
            private global::System.Data.DataColumn columnNotaFinal;
            private global::System.Data.DataColumn columnAlertaNotaFinal;
            private global::System.Data.DataColumn columnassignment_group_score_id;
            private global::System.Data.DataColumn columnenrollment_rollup_id;

            public v_NotasParcialesDataTable()
            {
                this.TableName = "v_NotasParciales";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            private void InitClass()
            {
                this.columnMxParID = new global::System.Data.DataColumn("MxParID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMxParID);
                this.columnNombre = new global::System.Data.DataColumn("Nombre", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNombre);
                this.columnsn = new global::System.Data.DataColumn("sn", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnsn);
                this.columnCorreo = new global::System.Data.DataColumn("Correo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorreo);
                this.columnCurso = new global::System.Data.DataColumn("Curso", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCurso);
                this.columnGrupo = new global::System.Data.DataColumn("Grupo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGrupo);
                this.columnPeso = new global::System.Data.DataColumn("Peso", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPeso);
                this.columnposition = new global::System.Data.DataColumn("position", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnposition);
                this.columncurrent_score = new global::System.Data.DataColumn("current_score", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncurrent_score);
                this.columnfinal_score = new global::System.Data.DataColumn("final_score", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnfinal_score);
                this.columnmuted_current_score = new global::System.Data.DataColumn("muted_current_score", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmuted_current_score);
                this.columnmuted_final_score = new global::System.Data.DataColumn("muted_final_score", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmuted_final_score);
                this.columnNotaActual = new global::System.Data.DataColumn("NotaActual", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNotaActual);
                this.columnAlertaNotaActual = new global::System.Data.DataColumn("AlertaNotaActual", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAlertaNotaActual);
                this.columnNotaFinal = new global::System.Data.DataColumn("NotaFinal", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNotaFinal);
                this.columnAlertaNotaFinal = new global::System.Data.DataColumn("AlertaNotaFinal", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAlertaNotaFinal);
                this.columnassignment_group_score_id = new global::System.Data.DataColumn("assignment_group_score_id", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnassignment_group_score_id);
                this.columnenrollment_rollup_id = new global::System.Data.DataColumn("enrollment_rollup_id", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnenrollment_rollup_id);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder)
            {
                return new v_NotasParcialesRow(builder);
            }

            protected override global::System.Type GetRowType()
            {
                return typeof(v_NotasParcialesRow);
            }
        }

        public partial class v_NotasParcialesRow : global::System.Data.DataRow
        {
            private v_NotasParcialesDataTable tablev_NotasParciales;

            internal v_NotasParcialesRow(global::System.Data.DataRowBuilder rb) :
                    base(rb)
            {
                this.tablev_NotasParciales = ((v_NotasParcialesDataTable)(this.Table));
            }
        }

        public partial class v_CursoDataTable : global::System.Data.TypedTableBase<v_CursoRow>
        {
            private global::System.Data.DataColumn columnMxParID;
            private global::System.Data.DataColumn columnCurso;

            public v_CursoDataTable()
            {
                this.TableName = "v_Curso";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            private void InitClass()
            {
                this.columnMxParID = new global::System.Data.DataColumn("MxParID", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMxParID);
                this.columnCurso = new global::System.Data.DataColumn("Curso", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCurso);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder)
            {
                return new v_CursoRow(builder);
            }

            protected override global::System.Type GetRowType()
            {
                return typeof(v_CursoRow);
            }
        }

        public partial class v_CursoRow : global::System.Data.DataRow
        {
            private v_CursoDataTable tablev_Curso;

            internal v_CursoRow(global::System.Data.DataRowBuilder rb) :
                    base(rb)
            {
                this.tablev_Curso = ((v_CursoDataTable)(this.Table));
            }
        }

        public partial class v_DetalleNotas_CursoDataTable : global::System.Data.TypedTableBase<v_DetalleNotas_CursoRow>
        {
            private global::System.Data.DataColumn columnCedula;
            private global::System.Data.DataColumn columnNombre;
            private global::System.Data.DataColumn columnCorreo;
            private global::System.Data.DataColumn columnSN;
            private global::System.Data.DataColumn columnNombreNota;
            private global::System.Data.DataColumn columnNotaPublicada;
            private global::System.Data.DataColumn columnNotaSobre;
            private global::System.Data.DataColumn columnNotaMostrada;
            private global::System.Data.DataColumn columnSuperaLimite;
            private global::System.Data.DataColumn columnTipoNota;
            private global::System.Data.DataColumn columnPosNota;
            private global::System.Data.DataColumn columnIngresoNota;
            private global::System.Data.DataColumn columnFechaCambioTxt;
            private global::System.Data.DataColumn columnNombreGrupo;
            private global::System.Data.DataColumn columnPesoGrupo;
            private global::System.Data.DataColumn columnPosicionGrupo;
            private global::System.Data.DataColumn columnAlertaNotaGrupo;
            private global::System.Data.DataColumn columnenrollment_rollup_id;
            private global::System.Data.DataColumn columnNotaActualGrupo;
            private global::System.Data.DataColumn columnPorcentajeGrupo;

            public v_DetalleNotas_CursoDataTable()
            {
                this.TableName = "v_DetalleNotas_Curso";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            private void InitClass()
            {
                this.columnCedula = new global::System.Data.DataColumn("Cedula", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCedula);
                this.columnNombre = new global::System.Data.DataColumn("Nombre", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNombre);
                this.columnCorreo = new global::System.Data.DataColumn("Correo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCorreo);
                this.columnSN = new global::System.Data.DataColumn("SN", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSN);
                this.columnNombreNota = new global::System.Data.DataColumn("NombreNota", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNombreNota);
                this.columnNotaPublicada = new global::System.Data.DataColumn("NotaPublicada", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNotaPublicada);
                this.columnNotaSobre = new global::System.Data.DataColumn("NotaSobre", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNotaSobre);
                this.columnNotaMostrada = new global::System.Data.DataColumn("NotaMostrada", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNotaMostrada);
                this.columnSuperaLimite = new global::System.Data.DataColumn("SuperaLimite", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSuperaLimite);
                this.columnTipoNota = new global::System.Data.DataColumn("TipoNota", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTipoNota);
                this.columnPosNota = new global::System.Data.DataColumn("PosNota", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPosNota);
                this.columnIngresoNota = new global::System.Data.DataColumn("IngresoNota", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIngresoNota);
                this.columnFechaCambioTxt = new global::System.Data.DataColumn("FechaCambioTxt", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFechaCambioTxt);
                this.columnNombreGrupo = new global::System.Data.DataColumn("NombreGrupo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNombreGrupo);
                this.columnPesoGrupo = new global::System.Data.DataColumn("PesoGrupo", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPesoGrupo);
                this.columnPosicionGrupo = new global::System.Data.DataColumn("PosicionGrupo", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPosicionGrupo);
                this.columnAlertaNotaGrupo = new global::System.Data.DataColumn("AlertaNotaGrupo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAlertaNotaGrupo);
                this.columnenrollment_rollup_id = new global::System.Data.DataColumn("enrollment_rollup_id", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnenrollment_rollup_id);
                this.columnNotaActualGrupo = new global::System.Data.DataColumn("NotaActualGrupo", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNotaActualGrupo);
                this.columnPorcentajeGrupo = new global::System.Data.DataColumn("PorcentajeGrupo", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPorcentajeGrupo);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder)
            {
                return new v_DetalleNotas_CursoRow(builder);
            }

            protected override global::System.Type GetRowType()
            {
                return typeof(v_DetalleNotas_CursoRow);
            }
        }

        public partial class v_DetalleNotas_CursoRow : global::System.Data.DataRow
        {
            private v_DetalleNotas_CursoDataTable tablev_DetalleNotas_Curso;

            internal v_DetalleNotas_CursoRow(global::System.Data.DataRowBuilder rb) :
                    base(rb)
            {
                this.tablev_DetalleNotas_Curso = ((v_DetalleNotas_CursoDataTable)(this.Table));
            }
        }
    }
}
