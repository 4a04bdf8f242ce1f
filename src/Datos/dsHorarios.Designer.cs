// Typed DataSet dsHorarios, in the form of generated code, with the tables, columns and
// row members that ccHorarios, FastQ_Horarios and HoraSemana use.

namespace Datos
{
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class dsHorarios : global::System.Data.DataSet
    {
        private FacultadDataTable tableFacultad;
        private EscuelaDataTable tableEscuela;
        private ListaDataTable tableLista;
        private NombreCDataTable tableNombreC;
        private v_DocentesPorCursoDataTable tablev_DocentesPorCurso;
        private HoraCeroDataTable tableHoraCero;
        private EstudiantesXCursoDataTable tableEstudiantesXCurso;
        private HoraCursoDataTable tableHoraCurso;
        private AulasDDataTable tableAulasD;
        private HoraMixDataTable tableHoraMix;
        private SemanaDataTable tableSemana;

        public dsHorarios()
        {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        public FacultadDataTable Facultad
        {
            get { return this.tableFacultad; }
        }

        public EscuelaDataTable Escuela
        {
            get { return this.tableEscuela; }
        }

        public ListaDataTable Lista
        {
            get { return this.tableLista; }
        }

        public NombreCDataTable NombreC
        {
            get { return this.tableNombreC; }
        }

        public v_DocentesPorCursoDataTable v_DocentesPorCurso
        {
            get { return this.tablev_DocentesPorCurso; }
        }

        public HoraCeroDataTable HoraCero
        {
            get { return this.tableHoraCero; }
        }

        public EstudiantesXCursoDataTable EstudiantesXCurso
        {
            get { return this.tableEstudiantesXCurso; }
        }

        public HoraCursoDataTable HoraCurso
        {
            get { return this.tableHoraCurso; }
        }

        public AulasDDataTable AulasD
        {
            get { return this.tableAulasD; }
        }

        public HoraMixDataTable HoraMix
        {
            get { return this.tableHoraMix; }
        }

        public SemanaDataTable Semana
        {
            get { return this.tableSemana; }
        }

        private void InitClass()
        {
            this.DataSetName = "dsHorarios";
            this.Prefix = "";
            this.Namespace = "http://tempuri.org/dsHorarios.xsd";
            this.EnforceConstraints = true;
            this.tableFacultad = new FacultadDataTable();
            base.Tables.Add(this.tableFacultad);
            this.tableEscuela = new EscuelaDataTable();
            base.Tables.Add(this.tableEscuela);
            this.tableLista = new ListaDataTable();
            base.Tables.Add(this.tableLista);
            this.tableNombreC = new NombreCDataTable();
            base.Tables.Add(this.tableNombreC);
            this.tablev_DocentesPorCurso = new v_DocentesPorCursoDataTable();
            base.Tables.Add(this.tablev_DocentesPorCurso);
            this.tableHoraCero = new HoraCeroDataTable();
            base.Tables.Add(this.tableHoraCero);
            this.tableEstudiantesXCurso = new EstudiantesXCursoDataTable();
            base.Tables.Add(this.tableEstudiantesXCurso);
            this.tableHoraCurso = new HoraCursoDataTable();
            base.Tables.Add(this.tableHoraCurso);
            this.tableAulasD = new AulasDDataTable();
            base.Tables.Add(this.tableAulasD);
            this.tableHoraMix = new HoraMixDataTable();
            base.Tables.Add(this.tableHoraMix);
            this.tableSemana = new SemanaDataTable();
            base.Tables.Add(this.tableSemana);
        }

        public partial class FacultadDataTable : global::System.Data.TypedTableBase<FacultadRow>
        {
            private global::System.Data.DataColumn columnid;
            private global::System.Data.DataColumn columnfacultad;

            public FacultadDataTable()
            {
                this.TableName = "Facultad";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            private void InitClass()
            {
                this.columnid = new global::System.Data.DataColumn("id", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columnfacultad = new global::System.Data.DataColumn("facultad", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnfacultad);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder)
            {
                return new FacultadRow(builder);
            }

            protected override global::System.Type GetRowType()
            {
                return typeof(FacultadRow);
            }
        }

        public partial class FacultadRow : global::System.Data.DataRow
        {
            private FacultadDataTable tableFacultad;

            internal FacultadRow(global::System.Data.DataRowBuilder rb) :
                    base(rb)
            {
                this.tableFacultad = ((FacultadDataTable)(this.Table));
            }
        }

        public partial class EscuelaDataTable : global::System.Data.TypedTableBase<EscuelaRow>
        {
            private global::System.Data.DataColumn columnid;
            private global::System.Data.DataColumn columnescuela;

            public EscuelaDataTable()
            {
                this.TableName = "Escuela";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            private void InitClass()
            {
                this.columnid = new global::System.Data.DataColumn("id", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnid);
                this.columnescuela = new global::System.Data.DataColumn("escuela", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnescuela);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder)
            {
                return new EscuelaRow(builder);
            }

            protected override global::System.Type GetRowType()
            {
                return typeof(EscuelaRow);
            }
        }

        public partial class EscuelaRow : global::System.Data.DataRow
        {
            private EscuelaDataTable tableEscuela;

            internal EscuelaRow(global::System.Data.DataRowBuilder rb) :
                    base(rb)
            {
                this.tableEscuela = ((EscuelaDataTable)(this.Table));
            }
        }

        public partial class ListaDataTable : global::System.Data.TypedTableBase<ListaRow>
        {
            private global::System.Data.DataColumn columnNombre;

            public ListaDataTable()
            {
                this.TableName = "Lista";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn NombreColumn
            {
                get { return this.columnNombre; }
            }

            private void InitClass()
            {
                this.columnNombre = new global::System.Data.DataColumn("Nombre", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNombre);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder)
            {
                return new ListaRow(builder);
            }

            protected override global::System.Type GetRowType()
            {
                return typeof(ListaRow);
            }
        }

        public partial class ListaRow : global::System.Data.DataRow
        {
            private ListaDataTable tableLista;

            internal ListaRow(global::System.Data.DataRowBuilder rb) :
                    base(rb)
            {
                this.tableLista = ((ListaDataTable)(this.Table));
            }

            public string Nombre
            {
                get
                {
                    try { return ((string)(this[this.tableLista.NombreColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Nombre\' in table \'Lista\' is DBNull.", e);
                    }
                }
                set { this[this.tableLista.NombreColumn] = value; }
            }
        }

        public partial class NombreCDataTable : global::System.Data.TypedTableBase<NombreCRow>
        {
            private global::System.Data.DataColumn columnCodigo;
            private global::System.Data.DataColumn columnNombre;

            public NombreCDataTable()
            {
                this.TableName = "NombreC";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn CodigoColumn
            {
                get { return this.columnCodigo; }
            }

            public int Count
            {
                get { return this.Rows.Count; }
            }

            public NombreCRow this[int index]
            {
                get { return ((NombreCRow)(this.Rows[index])); }
            }

            private void InitClass()
            {
                this.columnCodigo = new global::System.Data.DataColumn("Codigo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCodigo);
                this.columnNombre = new global::System.Data.DataColumn("Nombre", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNombre);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder)
            {
                return new NombreCRow(builder);
            }

            protected override global::System.Type GetRowType()
            {
                return typeof(NombreCRow);
            }
        }

        public partial class NombreCRow : global::System.Data.DataRow
        {
            private NombreCDataTable tableNombreC;

            internal NombreCRow(global::System.Data.DataRowBuilder rb) :
                    base(rb)
            {
                this.tableNombreC = ((NombreCDataTable)(this.Table));
            }

            public string Codigo
            {
                get
                {
                    try { return ((string)(this[this.tableNombreC.CodigoColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Codigo\' in table \'NombreC\' is DBNull.", e);
                    }
                }
                set { this[this.tableNombreC.CodigoColumn] = value; }
            }
        }

        public partial class v_DocentesPorCursoDataTable : global::System.Data.TypedTableBase<v_DocentesPorCursoRow>
        {
            private global::System.Data.DataColumn columnmxpar_Id;
            private global::System.Data.DataColumn columnplec_Id;
            private global::System.Data.DataColumn columnCurso;
            private global::System.Data.DataColumn columnDocente;
            private global::System.Data.DataColumn columnPeriodoLectivo;
            private global::System.Data.DataColumn columnesc_Id;
            private global::System.Data.DataColumn columnEscuela;

            public v_DocentesPorCursoDataTable()
            {
                this.TableName = "v_DocentesPorCurso";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            private void InitClass()
            {
                this.columnmxpar_Id = new global::System.Data.DataColumn("mxpar_Id", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmxpar_Id);
                this.columnplec_Id = new global::System.Data.DataColumn("plec_Id", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnplec_Id);
                this.columnCurso = new global::System.Data.DataColumn("Curso", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCurso);
                this.columnDocente = new global::System.Data.DataColumn("Docente", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDocente);
                this.columnPeriodoLectivo = new global::System.Data.DataColumn("PeriodoLectivo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPeriodoLectivo);
                this.columnesc_Id = new global::System.Data.DataColumn("esc_Id", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnesc_Id);
                this.columnEscuela = new global::System.Data.DataColumn("Escuela", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEscuela);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder)
            {
                return new v_DocentesPorCursoRow(builder);
            }

            protected override global::System.Type GetRowType()
            {
                return typeof(v_DocentesPorCursoRow);
            }
        }

        public partial class v_DocentesPorCursoRow : global::System.Data.DataRow
        {
            private v_DocentesPorCursoDataTable tablev_DocentesPorCurso;

            internal v_DocentesPorCursoRow(global::System.Data.DataRowBuilder rb) :
                    base(rb)
            {
                this.tablev_DocentesPorCurso = ((v_DocentesPorCursoDataTable)(this.Table));
            }
        }

        public partial class HoraCeroDataTable : global::System.Data.TypedTableBase<HoraCeroRow>
        {
            private global::System.Data.DataColumn columnDia;
            private global::System.Data.DataColumn columnCodigoHorario;
            private global::System.Data.DataColumn columnHora;
            private global::System.Data.DataColumn columnNombreDia;
            private global::System.Data.DataColumn columnHoraIni;
            private global::System.Data.DataColumn columnHoraFin;
            private global::System.Data.DataColumn columnTipo;
            private global::System.Data.DataColumn columnEstudiantes;

            public HoraCeroDataTable()
            {
                this.TableName = "HoraCero";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn DiaColumn
            {
                get { return this.columnDia; }
            }

            public global::System.Data.DataColumn CodigoHorarioColumn
            {
                get { return this.columnCodigoHorario; }
            }

            public global::System.Data.DataColumn HoraColumn
            {
                get { return this.columnHora; }
            }

            public global::System.Data.DataColumn HoraIniColumn
            {
                get { return this.columnHoraIni; }
            }

            public global::System.Data.DataColumn HoraFinColumn
            {
                get { return this.columnHoraFin; }
            }

            public global::System.Data.DataColumn EstudiantesColumn
            {
                get { return this.columnEstudiantes; }
            }

            private void InitClass()
            {
                this.columnDia = new global::System.Data.DataColumn("Dia", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDia);
                this.columnCodigoHorario = new global::System.Data.DataColumn("CodigoHorario", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCodigoHorario);
                this.columnHora = new global::System.Data.DataColumn("Hora", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHora);
                this.columnNombreDia = new global::System.Data.DataColumn("NombreDia", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNombreDia);
                this.columnHoraIni = new global::System.Data.DataColumn("HoraIni", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHoraIni);
                this.columnHoraFin = new global::System.Data.DataColumn("HoraFin", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHoraFin);
                this.columnTipo = new global::System.Data.DataColumn("Tipo", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTipo);
                this.columnEstudiantes = new global::System.Data.DataColumn("Estudiantes", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEstudiantes);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder)
            {
                return new HoraCeroRow(builder);
            }

            protected override global::System.Type GetRowType()
            {
                return typeof(HoraCeroRow);
            }
        }

        public partial class HoraCeroRow : global::System.Data.DataRow
        {
            private HoraCeroDataTable tableHoraCero;

            internal HoraCeroRow(global::System.Data.DataRowBuilder rb) :
                    base(rb)
            {
                this.tableHoraCero = ((HoraCeroDataTable)(this.Table));
            }

            public decimal Dia
            {
                get
                {
                    try { return ((decimal)(this[this.tableHoraCero.DiaColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Dia\' in table \'HoraCero\' is DBNull.", e);
                    }
                }
                set { this[this.tableHoraCero.DiaColumn] = value; }
            }

            public decimal CodigoHorario
            {
                get
                {
                    try { return ((decimal)(this[this.tableHoraCero.CodigoHorarioColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'CodigoHorario\' in table \'HoraCero\' is DBNull.", e);
                    }
                }
                set { this[this.tableHoraCero.CodigoHorarioColumn] = value; }
            }

            public decimal Hora
            {
                get
                {
                    try { return ((decimal)(this[this.tableHoraCero.HoraColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Hora\' in table \'HoraCero\' is DBNull.", e);
                    }
                }
                set { this[this.tableHoraCero.HoraColumn] = value; }
            }

            public global::System.DateTime HoraIni
            {
                get
                {
                    try { return ((global::System.DateTime)(this[this.tableHoraCero.HoraIniColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'HoraIni\' in table \'HoraCero\' is DBNull.", e);
                    }
                }
                set { this[this.tableHoraCero.HoraIniColumn] = value; }
            }

            public global::System.DateTime HoraFin
            {
                get
                {
                    try { return ((global::System.DateTime)(this[this.tableHoraCero.HoraFinColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'HoraFin\' in table \'HoraCero\' is DBNull.", e);
                    }
                }
                set { this[this.tableHoraCero.HoraFinColumn] = value; }
            }

            public int Estudiantes
            {
                get
                {
                    try { return ((int)(this[this.tableHoraCero.EstudiantesColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Estudiantes\' in table \'HoraCero\' is DBNull.", e);
                    }
                }
                set { this[this.tableHoraCero.EstudiantesColumn] = value; }
            }
        }

        public partial class EstudiantesXCursoDataTable : global::System.Data.TypedTableBase<EstudiantesXCursoRow>
        {
            private global::System.Data.DataColumn columnEstudiantes;

            public EstudiantesXCursoDataTable()
            {
                this.TableName = "EstudiantesXCurso";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn EstudiantesColumn
            {
                get { return this.columnEstudiantes; }
            }

            public EstudiantesXCursoRow this[int index]
            {
                get { return ((EstudiantesXCursoRow)(this.Rows[index])); }
            }

            private void InitClass()
            {
                this.columnEstudiantes = new global::System.Data.DataColumn("Estudiantes", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEstudiantes);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder)
            {
                return new EstudiantesXCursoRow(builder);
            }

            protected override global::System.Type GetRowType()
            {
                return typeof(EstudiantesXCursoRow);
            }
        }

        public partial class EstudiantesXCursoRow : global::System.Data.DataRow
        {
            private EstudiantesXCursoDataTable tableEstudiantesXCurso;

            internal EstudiantesXCursoRow(global::System.Data.DataRowBuilder rb) :
                    base(rb)
            {
                this.tableEstudiantesXCurso = ((EstudiantesXCursoDataTable)(this.Table));
            }

            public int Estudiantes
            {
                get
                {
                    try { return ((int)(this[this.tableEstudiantesXCurso.EstudiantesColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Estudiantes\' in table \'EstudiantesXCurso\' is DBNull.", e);
                    }
                }
                set { this[this.tableEstudiantesXCurso.EstudiantesColumn] = value; }
            }
        }

        public partial class HoraCursoDataTable : global::System.Data.TypedTableBase<HoraCursoRow>
        {
            private global::System.Data.DataColumn columnDia;
            private global::System.Data.DataColumn columnHora;
            private global::System.Data.DataColumn columnCodigoHorario;
            private global::System.Data.DataColumn columnNombreDia;
            private global::System.Data.DataColumn columnHoraIni;
            private global::System.Data.DataColumn columnHoraFin;
            private global::System.Data.DataColumn columnDatos;

            public HoraCursoDataTable()
            {
                this.TableName = "HoraCurso";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn DiaColumn
            {
                get { return this.columnDia; }
            }

            public global::System.Data.DataColumn CodigoHorarioColumn
            {
                get { return this.columnCodigoHorario; }
            }

            public global::System.Data.DataColumn HoraIniColumn
            {
                get { return this.columnHoraIni; }
            }

            public global::System.Data.DataColumn HoraFinColumn
            {
                get { return this.columnHoraFin; }
            }

            public global::System.Data.DataColumn DatosColumn
            {
                get { return this.columnDatos; }
            }

            private void InitClass()
            {
                this.columnDia = new global::System.Data.DataColumn("Dia", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDia);
                this.columnHora = new global::System.Data.DataColumn("Hora", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHora);
                this.columnCodigoHorario = new global::System.Data.DataColumn("CodigoHorario", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCodigoHorario);
                this.columnNombreDia = new global::System.Data.DataColumn("NombreDia", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNombreDia);
                this.columnHoraIni = new global::System.Data.DataColumn("HoraIni", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHoraIni);
                this.columnHoraFin = new global::System.Data.DataColumn("HoraFin", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHoraFin);
                this.columnDatos = new global::System.Data.DataColumn("Datos", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDatos);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder)
            {
                return new HoraCursoRow(builder);
            }

            protected override global::System.Type GetRowType()
            {
                return typeof(HoraCursoRow);
            }
        }

        public partial class HoraCursoRow : global::System.Data.DataRow
        {
            private HoraCursoDataTable tableHoraCurso;

            internal HoraCursoRow(global::System.Data.DataRowBuilder rb) :
                    base(rb)
            {
                this.tableHoraCurso = ((HoraCursoDataTable)(this.Table));
            }

            public decimal Dia
            {
                get
                {
                    try { return ((decimal)(this[this.tableHoraCurso.DiaColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Dia\' in table \'HoraCurso\' is DBNull.", e);
                    }
                }
                set { this[this.tableHoraCurso.DiaColumn] = value; }
            }

            public decimal CodigoHorario
            {
                get
                {
                    try { return ((decimal)(this[this.tableHoraCurso.CodigoHorarioColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'CodigoHorario\' in table \'HoraCurso\' is DBNull.", e);
                    }
                }
                set { this[this.tableHoraCurso.CodigoHorarioColumn] = value; }
            }

            public global::System.DateTime HoraIni
            {
                get
                {
                    try { return ((global::System.DateTime)(this[this.tableHoraCurso.HoraIniColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'HoraIni\' in table \'HoraCurso\' is DBNull.", e);
                    }
                }
                set { this[this.tableHoraCurso.HoraIniColumn] = value; }
            }

            public global::System.DateTime HoraFin
            {
                get
                {
                    try { return ((global::System.DateTime)(this[this.tableHoraCurso.HoraFinColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'HoraFin\' in table \'HoraCurso\' is DBNull.", e);
                    }
                }
                set { this[this.tableHoraCurso.HoraFinColumn] = value; }
            }

            public string Datos
            {
                get
                {
                    try { return ((string)(this[this.tableHoraCurso.DatosColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Datos\' in table \'HoraCurso\' is DBNull.", e);
                    }
                }
                set { this[this.tableHoraCurso.DatosColumn] = value; }
            }
        }

        public partial class AulasDDataTable : global::System.Data.TypedTableBase<AulasDRow>
        {
            private global::System.Data.DataColumn columnaula;
            private global::System.Data.DataColumn columncapacidad;
            private global::System.Data.DataColumn columnpuestos;

            public AulasDDataTable()
            {
                this.TableName = "AulasD";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn capacidadColumn
            {
                get { return this.columncapacidad; }
            }

            public global::System.Data.DataColumn puestosColumn
            {
                get { return this.columnpuestos; }
            }

            private void InitClass()
            {
                this.columnaula = new global::System.Data.DataColumn("aula", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnaula);
                this.columncapacidad = new global::System.Data.DataColumn("capacidad", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncapacidad);
                this.columnpuestos = new global::System.Data.DataColumn("puestos", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnpuestos);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder)
            {
                return new AulasDRow(builder);
            }

            protected override global::System.Type GetRowType()
            {
                return typeof(AulasDRow);
            }
        }

        public partial class AulasDRow : global::System.Data.DataRow
        {
            private AulasDDataTable tableAulasD;

            internal AulasDRow(global::System.Data.DataRowBuilder rb) :
                    base(rb)
            {
                this.tableAulasD = ((AulasDDataTable)(this.Table));
            }

            public int capacidad
            {
                get
                {
                    try { return ((int)(this[this.tableAulasD.capacidadColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'capacidad\' in table \'AulasD\' is DBNull.", e);
                    }
                }
                set { this[this.tableAulasD.capacidadColumn] = value; }
            }

            public string puestos
            {
                get
                {
                    try { return ((string)(this[this.tableAulasD.puestosColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'puestos\' in table \'AulasD\' is DBNull.", e);
                    }
                }
                set { this[this.tableAulasD.puestosColumn] = value; }
            }
        }

        public partial class HoraMixDataTable : global::System.Data.TypedTableBase<HoraMixRow>
        {
            private global::System.Data.DataColumn columnHoraIni;
            private global::System.Data.DataColumn columnHoraFin;
            private global::System.Data.DataColumn columnHora;
            private global::System.Data.DataColumn columnCodigoHorario;
            private global::System.Data.DataColumn columnDia;
            private global::System.Data.DataColumn columnEstudiantes;

            public HoraMixDataTable()
            {
                this.TableName = "HoraMix";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn HoraIniColumn
            {
                get { return this.columnHoraIni; }
            }

            public global::System.Data.DataColumn HoraFinColumn
            {
                get { return this.columnHoraFin; }
            }

            public global::System.Data.DataColumn HoraColumn
            {
                get { return this.columnHora; }
            }

            public global::System.Data.DataColumn CodigoHorarioColumn
            {
                get { return this.columnCodigoHorario; }
            }

            public global::System.Data.DataColumn DiaColumn
            {
                get { return this.columnDia; }
            }

            public global::System.Data.DataColumn EstudiantesColumn
            {
                get { return this.columnEstudiantes; }
            }

            public void AddHoraMixRow(HoraMixRow row)
            {
                this.Rows.Add(row);
            }

            public HoraMixRow NewHoraMixRow()
            {
                return ((HoraMixRow)(this.NewRow()));
            }

            private void InitClass()
            {
                this.columnHoraIni = new global::System.Data.DataColumn("HoraIni", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHoraIni);
                this.columnHoraFin = new global::System.Data.DataColumn("HoraFin", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHoraFin);
                this.columnHora = new global::System.Data.DataColumn("Hora", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHora);
                this.columnCodigoHorario = new global::System.Data.DataColumn("CodigoHorario", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCodigoHorario);
                this.columnDia = new global::System.Data.DataColumn("Dia", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDia);
                this.columnEstudiantes = new global::System.Data.DataColumn("Estudiantes", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEstudiantes);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder)
            {
                return new HoraMixRow(builder);
            }

            protected override global::System.Type GetRowType()
            {
                return typeof(HoraMixRow);
            }
        }

        public partial class HoraMixRow : global::System.Data.DataRow
        {
            private HoraMixDataTable tableHoraMix;

            internal HoraMixRow(global::System.Data.DataRowBuilder rb) :
                    base(rb)
            {
                this.tableHoraMix = ((HoraMixDataTable)(this.Table));
            }

            public global::System.DateTime HoraIni
            {
                get
                {
                    try { return ((global::System.DateTime)(this[this.tableHoraMix.HoraIniColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'HoraIni\' in table \'HoraMix\' is DBNull.", e);
                    }
                }
                set { this[this.tableHoraMix.HoraIniColumn] = value; }
            }

            public global::System.DateTime HoraFin
            {
                get
                {
                    try { return ((global::System.DateTime)(this[this.tableHoraMix.HoraFinColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'HoraFin\' in table \'HoraMix\' is DBNull.", e);
                    }
                }
                set { this[this.tableHoraMix.HoraFinColumn] = value; }
            }

            public decimal Hora
            {
                get
                {
                    try { return ((decimal)(this[this.tableHoraMix.HoraColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Hora\' in table \'HoraMix\' is DBNull.", e);
                    }
                }
                set { this[this.tableHoraMix.HoraColumn] = value; }
            }

            public decimal CodigoHorario
            {
                get
                {
                    try { return ((decimal)(this[this.tableHoraMix.CodigoHorarioColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'CodigoHorario\' in table \'HoraMix\' is DBNull.", e);
                    }
                }
                set { this[this.tableHoraMix.CodigoHorarioColumn] = value; }
            }

            public decimal Dia
            {
                get
                {
                    try { return ((decimal)(this[this.tableHoraMix.DiaColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Dia\' in table \'HoraMix\' is DBNull.", e);
                    }
                }
                set { this[this.tableHoraMix.DiaColumn] = value; }
            }

            public string Estudiantes
            {
                get
                {
                    try { return ((string)(this[this.tableHoraMix.EstudiantesColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'Estudiantes\' in table \'HoraMix\' is DBNull.", e);
                    }
                }
                set { this[this.tableHoraMix.EstudiantesColumn] = value; }
            }
        }

        public partial class SemanaDataTable : global::System.Data.TypedTableBase<SemanaRow>
        {
            private global::System.Data.DataColumn columnHoraIni;
            private global::System.Data.DataColumn columnHoraFin;
            private global::System.Data.DataColumn columnD1;
            private global::System.Data.DataColumn columnD2;
            private global::System.Data.DataColumn columnD3;
            private global::System.Data.DataColumn columnD4;
            private global::System.Data.DataColumn columnD5;
            private global::System.Data.DataColumn columnD6;
            private global::System.Data.DataColumn columnD7;

            public SemanaDataTable()
            {
                this.TableName = "Semana";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public global::System.Data.DataColumn HoraIniColumn
            {
                get { return this.columnHoraIni; }
            }

            public global::System.Data.DataColumn HoraFinColumn
            {
                get { return this.columnHoraFin; }
            }

            public global::System.Data.DataColumn D1Column
            {
                get { return this.columnD1; }
            }

            public global::System.Data.DataColumn D2Column
            {
                get { return this.columnD2; }
            }

            public global::System.Data.DataColumn D3Column
            {
                get { return this.columnD3; }
            }

            public global::System.Data.DataColumn D4Column
            {
                get { return this.columnD4; }
            }

            public global::System.Data.DataColumn D5Column
            {
                get { return this.columnD5; }
            }

            public global::System.Data.DataColumn D6Column
            {
                get { return this.columnD6; }
            }

            public global::System.Data.DataColumn D7Column
            {
                get { return this.columnD7; }
            }

            public int Count
            {
                get { return this.Rows.Count; }
            }

            public SemanaRow this[int index]
            {
                get { return ((SemanaRow)(this.Rows[index])); }
            }

            public void AddSemanaRow(SemanaRow row)
            {
                this.Rows.Add(row);
            }

            public SemanaRow NewSemanaRow()
            {
                return ((SemanaRow)(this.NewRow()));
            }

            private void InitClass()
            {
                this.columnHoraIni = new global::System.Data.DataColumn("HoraIni", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHoraIni);
                this.columnHoraFin = new global::System.Data.DataColumn("HoraFin", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHoraFin);
                this.columnD1 = new global::System.Data.DataColumn("D1", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnD1);
                this.columnD2 = new global::System.Data.DataColumn("D2", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnD2);
                this.columnD3 = new global::System.Data.DataColumn("D3", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnD3);
                this.columnD4 = new global::System.Data.DataColumn("D4", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnD4);
                this.columnD5 = new global::System.Data.DataColumn("D5", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnD5);
                this.columnD6 = new global::System.Data.DataColumn("D6", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnD6);
                this.columnD7 = new global::System.Data.DataColumn("D7", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnD7);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder)
            {
                return new SemanaRow(builder);
            }

            protected override global::System.Type GetRowType()
            {
                return typeof(SemanaRow);
            }
        }

        public partial class SemanaRow : global::System.Data.DataRow
        {
            private SemanaDataTable tableSemana;

            internal SemanaRow(global::System.Data.DataRowBuilder rb) :
                    base(rb)
            {
                this.tableSemana = ((SemanaDataTable)(this.Table));
            }

            public global::System.DateTime HoraIni
            {
                get
                {
                    try { return ((global::System.DateTime)(this[this.tableSemana.HoraIniColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'HoraIni\' in table \'Semana\' is DBNull.", e);
                    }
                }
                set { this[this.tableSemana.HoraIniColumn] = value; }
            }

            public global::System.DateTime HoraFin
            {
                get
                {
                    try { return ((global::System.DateTime)(this[this.tableSemana.HoraFinColumn])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'HoraFin\' in table \'Semana\' is DBNull.", e);
                    }
                }
                set { this[this.tableSemana.HoraFinColumn] = value; }
            }

            public string D1
            {
                get
                {
                    try { return ((string)(this[this.tableSemana.D1Column])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'D1\' in table \'Semana\' is DBNull.", e);
                    }
                }
                set { this[this.tableSemana.D1Column] = value; }
            }

            public string D2
            {
                get
                {
                    try { return ((string)(this[this.tableSemana.D2Column])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'D2\' in table \'Semana\' is DBNull.", e);
                    }
                }
                set { this[this.tableSemana.D2Column] = value; }
            }

            public string D3
            {
                get
                {
                    try { return ((string)(this[this.tableSemana.D3Column])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'D3\' in table \'Semana\' is DBNull.", e);
                    }
                }
                set { this[this.tableSemana.D3Column] = value; }
            }

            public string D4
            {
                get
                {
                    try { return ((string)(this[this.tableSemana.D4Column])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'D4\' in table \'Semana\' is DBNull.", e);
                    }
                }
                set { this[this.tableSemana.D4Column] = value; }
            }

            public string D5
            {
                get
                {
                    try { return ((string)(this[this.tableSemana.D5Column])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'D5\' in table \'Semana\' is DBNull.", e);
                    }
                }
                set { this[this.tableSemana.D5Column] = value; }
            }

            public string D6
            {
                get
                {
                    try { return ((string)(this[this.tableSemana.D6Column])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'D6\' in table \'Semana\' is DBNull.", e);
                    }
                }
                set { this[this.tableSemana.D6Column] = value; }
            }

            public string D7
            {
                get
                {
                    try { return ((string)(this[this.tableSemana.D7Column])); }
                    catch (global::System.InvalidCastException e)
                    {
                        throw new global::System.Data.StrongTypingException("The value for column \'D7\' in table \'Semana\' is DBNull.", e);
                    }
                }
                set { this[this.tableSemana.D7Column] = value; }
            }
        }
    }
}
