#pragma warning disable 1591
namespace Datos
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Reflection;
	
	
	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="sadui")]
	public partial class saduiDataContext : System.Data.Linq.DataContext
	{
		
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
		partial void OnCreated();
		
		public saduiDataContext(string connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public System.Data.Linq.Table<v_listaDocentesInvestigadore> v_listaDocentesInvestigadores
		{
			get
			{
				return this.GetTable<v_listaDocentesInvestigadore>();
			}
		}
		
		public System.Data.Linq.Table<v_listaDocentesVinculadore> v_listaDocentesVinculadores
		{
			get
			{
				return this.GetTable<v_listaDocentesVinculadore>();
			}
		}
		
		public System.Data.Linq.Table<v_listaDocentesGestion> v_listaDocentesGestions
		{
			get
			{
				return this.GetTable<v_listaDocentesGestion>();
			}
		}
		
		public System.Data.Linq.Table<v_listaAsignacionPare> v_listaAsignacionPares
		{
			get
			{
				return this.GetTable<v_listaAsignacionPare>();
			}
		}
		
		public System.Data.Linq.Table<Pregunta_encuestaCreada> Pregunta_encuestaCreadas
		{
			get
			{
				return this.GetTable<Pregunta_encuestaCreada>();
			}
		}
		
		public System.Data.Linq.Table<v_numAutEvaInvestigacion> v_numAutEvaInvestigacions
		{
			get
			{
				return this.GetTable<v_numAutEvaInvestigacion>();
			}
		}
		
		public System.Data.Linq.Table<v_numAutEvaVinculacion> v_numAutEvaVinculacions
		{
			get
			{
				return this.GetTable<v_numAutEvaVinculacion>();
			}
		}
		
		public System.Data.Linq.Table<v_numAutEvaGestion> v_numAutEvaGestions
		{
			get
			{
				return this.GetTable<v_numAutEvaGestion>();
			}
		}
		
		public System.Data.Linq.Table<v_resEvaIntDocPorEncuesta> v_resEvaIntDocPorEncuestas
		{
			get
			{
				return this.GetTable<v_resEvaIntDocPorEncuesta>();
			}
		}
		
		public System.Data.Linq.Table<pregunta_CabeceraCalifica> pregunta_CabeceraCalificas
		{
			get
			{
				return this.GetTable<pregunta_CabeceraCalifica>();
			}
		}
		
		public System.Data.Linq.Table<pregunta_calificacion> pregunta_calificacions
		{
			get
			{
				return this.GetTable<pregunta_calificacion>();
			}
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_NP_actulizarNotasParciales")]
		public int sp_NP_actulizarNotasParciales([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Decimal(18,0)")] System.Nullable<decimal> nsp, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Decimal(18,2)")] System.Nullable<decimal> np, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Decimal(18,0)")] System.Nullable<decimal> parc)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), nsp, np, parc);
			return ((int)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_NP_validarHabilitarRectificaciones")]
		public ISingleResult<sp_NP_validarHabilitarRectificacionesResult> sp_NP_validarHabilitarRectificaciones([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Decimal(18,0)")] System.Nullable<decimal> mxp)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), mxp);
			return ((ISingleResult<sp_NP_validarHabilitarRectificacionesResult>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_NP_habilitarRectificaciones")]
		public int sp_NP_habilitarRectificaciones([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Decimal(18,0)")] System.Nullable<decimal> mxp, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Decimal(18,0)")] System.Nullable<decimal> pev)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), mxp, pev);
			return ((int)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_NP_validarPaseNotas")]
		public ISingleResult<sp_NP_validarPaseNotasResult> sp_NP_validarPaseNotas([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Decimal(18,0)")] System.Nullable<decimal> doc)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), doc);
			return ((ISingleResult<sp_NP_validarPaseNotasResult>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.fnValidaEncuestaDocente", IsComposable=true)]
		[return: global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Int")]
		public System.Nullable<int> fnValidaEncuestaDocente([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Decimal(18,0)")] System.Nullable<decimal> enc, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Decimal(18,0)")] System.Nullable<decimal> doc, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Decimal(18,0)")] System.Nullable<decimal> plec)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), enc, doc, plec);
			return ((System.Nullable<int>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_detalleEvaluacionParAsignada")]
		public ISingleResult<sp_detalleEvaluacionParAsignadaResult> sp_detalleEvaluacionParAsignada([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Decimal(18,0)")] System.Nullable<decimal> evaluador, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="VarChar(1)")] string tipo, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Decimal(18,0)")] System.Nullable<decimal> encuesta)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), evaluador, tipo, encuesta);
			return ((ISingleResult<sp_detalleEvaluacionParAsignadaResult>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_actualizaNotaEvaluacion")]
		public int sp_actualizaNotaEvaluacion([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Decimal(18,0)")] System.Nullable<decimal> cabc)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), cabc);
			return ((int)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.sp_evaluacionesParesPendientes")]
		public ISingleResult<sp_evaluacionesParesPendientesResult> sp_evaluacionesParesPendientes([global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Decimal(18,0)")] System.Nullable<decimal> evaluador, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="VarChar(1)")] string tipo, [global::System.Data.Linq.Mapping.ParameterAttribute(DbType="Decimal(18,0)")] System.Nullable<decimal> encuesta)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), evaluador, tipo, encuesta);
			return ((ISingleResult<sp_evaluacionesParesPendientesResult>)(result.ReturnValue));
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.v_listaDocentesInvestigadores")]
	public partial class v_listaDocentesInvestigadore
	{
		
		private decimal _doc_codigo;
		
		public v_listaDocentesInvestigadore()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_doc_codigo", DbType="Decimal(18,0) NOT NULL")]
		public decimal doc_codigo
		{
			get
			{
				return this._doc_codigo;
			}
			set
			{
				if ((this._doc_codigo != value))
				{
					this._doc_codigo = value;
				}
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.v_listaDocentesVinculadores")]
	public partial class v_listaDocentesVinculadore
	{
		
		private decimal _doc_codigo;
		
		public v_listaDocentesVinculadore()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_doc_codigo", DbType="Decimal(18,0) NOT NULL")]
		public decimal doc_codigo
		{
			get
			{
				return this._doc_codigo;
			}
			set
			{
				if ((this._doc_codigo != value))
				{
					this._doc_codigo = value;
				}
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.v_listaDocentesGestion")]
	public partial class v_listaDocentesGestion
	{
		
		private decimal _doc_codigo;
		
		public v_listaDocentesGestion()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_doc_codigo", DbType="Decimal(18,0) NOT NULL")]
		public decimal doc_codigo
		{
			get
			{
				return this._doc_codigo;
			}
			set
			{
				if ((this._doc_codigo != value))
				{
					this._doc_codigo = value;
				}
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.v_listaAsignacionPares")]
	public partial class v_listaAsignacionPare
	{
		
		private decimal _asipar_codigo;
		
		private System.Nullable<decimal> _asipar_evaluador;
		
		private string _asipar_tipo;
		
		public v_listaAsignacionPare()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_asipar_codigo", DbType="Decimal(18,0) NOT NULL")]
		public decimal asipar_codigo
		{
			get
			{
				return this._asipar_codigo;
			}
			set
			{
				if ((this._asipar_codigo != value))
				{
					this._asipar_codigo = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_asipar_evaluador", DbType="Decimal(18,0)")]
		public System.Nullable<decimal> asipar_evaluador
		{
			get
			{
				return this._asipar_evaluador;
			}
			set
			{
				if ((this._asipar_evaluador != value))
				{
					this._asipar_evaluador = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_asipar_tipo", DbType="VarChar(1)")]
		public string asipar_tipo
		{
			get
			{
				return this._asipar_tipo;
			}
			set
			{
				if ((this._asipar_tipo != value))
				{
					this._asipar_tipo = value;
				}
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Pregunta_encuestaCreada")]
	public partial class Pregunta_encuestaCreada
	{
		
		private decimal _enc_codigo;
		
		private string _enc_seleccion;
		
		public Pregunta_encuestaCreada()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_enc_codigo", DbType="Decimal(18,0) NOT NULL")]
		public decimal enc_codigo
		{
			get
			{
				return this._enc_codigo;
			}
			set
			{
				if ((this._enc_codigo != value))
				{
					this._enc_codigo = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_enc_seleccion", DbType="VarChar(MAX)")]
		public string enc_seleccion
		{
			get
			{
				return this._enc_seleccion;
			}
			set
			{
				if ((this._enc_seleccion != value))
				{
					this._enc_seleccion = value;
				}
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.v_numAutEvaInvestigacion")]
	public partial class v_numAutEvaInvestigacion
	{
		
		private decimal _doc_codigo;
		
		private System.Nullable<int> _por_evaluar;
		
		private System.Nullable<int> _evaluadas;
		
		public v_numAutEvaInvestigacion()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_doc_codigo", DbType="Decimal(18,0) NOT NULL")]
		public decimal doc_codigo
		{
			get
			{
				return this._doc_codigo;
			}
			set
			{
				if ((this._doc_codigo != value))
				{
					this._doc_codigo = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_por_evaluar", DbType="Int")]
		public System.Nullable<int> por_evaluar
		{
			get
			{
				return this._por_evaluar;
			}
			set
			{
				if ((this._por_evaluar != value))
				{
					this._por_evaluar = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_evaluadas", DbType="Int")]
		public System.Nullable<int> evaluadas
		{
			get
			{
				return this._evaluadas;
			}
			set
			{
				if ((this._evaluadas != value))
				{
					this._evaluadas = value;
				}
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.v_numAutEvaVinculacion")]
	public partial class v_numAutEvaVinculacion
	{
		
		private decimal _doc_codigo;
		
		private System.Nullable<int> _por_evaluar;
		
		private System.Nullable<int> _evaluadas;
		
		public v_numAutEvaVinculacion()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_doc_codigo", DbType="Decimal(18,0) NOT NULL")]
		public decimal doc_codigo
		{
			get
			{
				return this._doc_codigo;
			}
			set
			{
				if ((this._doc_codigo != value))
				{
					this._doc_codigo = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_por_evaluar", DbType="Int")]
		public System.Nullable<int> por_evaluar
		{
			get
			{
				return this._por_evaluar;
			}
			set
			{
				if ((this._por_evaluar != value))
				{
					this._por_evaluar = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_evaluadas", DbType="Int")]
		public System.Nullable<int> evaluadas
		{
			get
			{
				return this._evaluadas;
			}
			set
			{
				if ((this._evaluadas != value))
				{
					this._evaluadas = value;
				}
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.v_numAutEvaGestion")]
	public partial class v_numAutEvaGestion
	{
		
		private decimal _doc_codigo;
		
		private System.Nullable<int> _por_evaluar;
		
		private System.Nullable<int> _evaluadas;
		
		public v_numAutEvaGestion()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_doc_codigo", DbType="Decimal(18,0) NOT NULL")]
		public decimal doc_codigo
		{
			get
			{
				return this._doc_codigo;
			}
			set
			{
				if ((this._doc_codigo != value))
				{
					this._doc_codigo = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_por_evaluar", DbType="Int")]
		public System.Nullable<int> por_evaluar
		{
			get
			{
				return this._por_evaluar;
			}
			set
			{
				if ((this._por_evaluar != value))
				{
					this._por_evaluar = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_evaluadas", DbType="Int")]
		public System.Nullable<int> evaluadas
		{
			get
			{
				return this._evaluadas;
			}
			set
			{
				if ((this._evaluadas != value))
				{
					this._evaluadas = value;
				}
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.v_resEvaIntDocPorEncuesta")]
	public partial class v_resEvaIntDocPorEncuesta
	{
		
		private decimal _doc_codigo;
		
		private decimal _enc_codigo;
		
		private decimal _plec_codigo;
		
		public v_resEvaIntDocPorEncuesta()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_doc_codigo", DbType="Decimal(18,0) NOT NULL")]
		public decimal doc_codigo
		{
			get
			{
				return this._doc_codigo;
			}
			set
			{
				if ((this._doc_codigo != value))
				{
					this._doc_codigo = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_enc_codigo", DbType="Decimal(18,0) NOT NULL")]
		public decimal enc_codigo
		{
			get
			{
				return this._enc_codigo;
			}
			set
			{
				if ((this._enc_codigo != value))
				{
					this._enc_codigo = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_plec_codigo", DbType="Decimal(18,0) NOT NULL")]
		public decimal plec_codigo
		{
			get
			{
				return this._plec_codigo;
			}
			set
			{
				if ((this._plec_codigo != value))
				{
					this._plec_codigo = value;
				}
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.pregunta_CabeceraCalifica")]
	public partial class pregunta_CabeceraCalifica
	{
		
		private decimal _pxcab_codigo;
		
		private System.Nullable<decimal> _enc_codigo;
		
		private System.Nullable<decimal> _doc_codigo;
		
		private System.Nullable<decimal> _usu_codigo;
		
		private System.Nullable<decimal> _plec_codigo;
		
		private System.Nullable<System.DateTime> _pxcab_fechaIngreso;
		
		public pregunta_CabeceraCalifica()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_pxcab_codigo", DbType="Decimal(18,0) NOT NULL IDENTITY", AutoSync=AutoSync.OnInsert, IsPrimaryKey=true, IsDbGenerated=true)]
		public decimal pxcab_codigo
		{
			get
			{
				return this._pxcab_codigo;
			}
			set
			{
				if ((this._pxcab_codigo != value))
				{
					this._pxcab_codigo = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_enc_codigo", DbType="Decimal(18,0)")]
		public System.Nullable<decimal> enc_codigo
		{
			get
			{
				return this._enc_codigo;
			}
			set
			{
				if ((this._enc_codigo != value))
				{
					this._enc_codigo = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_doc_codigo", DbType="Decimal(18,0)")]
		public System.Nullable<decimal> doc_codigo
		{
			get
			{
				return this._doc_codigo;
			}
			set
			{
				if ((this._doc_codigo != value))
				{
					this._doc_codigo = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_usu_codigo", DbType="Decimal(18,0)")]
		public System.Nullable<decimal> usu_codigo
		{
			get
			{
				return this._usu_codigo;
			}
			set
			{
				if ((this._usu_codigo != value))
				{
					this._usu_codigo = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_plec_codigo", DbType="Decimal(18,0)")]
		public System.Nullable<decimal> plec_codigo
		{
			get
			{
				return this._plec_codigo;
			}
			set
			{
				if ((this._plec_codigo != value))
				{
					this._plec_codigo = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_pxcab_fechaIngreso", DbType="DateTime")]
		public System.Nullable<System.DateTime> pxcab_fechaIngreso
		{
			get
			{
				return this._pxcab_fechaIngreso;
			}
			set
			{
				if ((this._pxcab_fechaIngreso != value))
				{
					this._pxcab_fechaIngreso = value;
				}
			}
		}
	}
	
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.pregunta_calificacion")]
	public partial class pregunta_calificacion
	{
		
		private decimal _pxcal_codigo;
		
		private System.Nullable<decimal> _eva_codigo;
		
		private System.Nullable<decimal> _pxcal_calificacion;
		
		private System.Nullable<decimal> _pxcab_codigo;
		
		public pregunta_calificacion()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_pxcal_codigo", DbType="Decimal(18,0) NOT NULL IDENTITY", AutoSync=AutoSync.OnInsert, IsPrimaryKey=true, IsDbGenerated=true)]
		public decimal pxcal_codigo
		{
			get
			{
				return this._pxcal_codigo;
			}
			set
			{
				if ((this._pxcal_codigo != value))
				{
					this._pxcal_codigo = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_eva_codigo", DbType="Decimal(18,0)")]
		public System.Nullable<decimal> eva_codigo
		{
			get
			{
				return this._eva_codigo;
			}
			set
			{
				if ((this._eva_codigo != value))
				{
					this._eva_codigo = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_pxcal_calificacion", DbType="Decimal(18,2)")]
		public System.Nullable<decimal> pxcal_calificacion
		{
			get
			{
				return this._pxcal_calificacion;
			}
			set
			{
				if ((this._pxcal_calificacion != value))
				{
					this._pxcal_calificacion = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_pxcab_codigo", DbType="Decimal(18,0)")]
		public System.Nullable<decimal> pxcab_codigo
		{
			get
			{
				return this._pxcab_codigo;
			}
			set
			{
				if ((this._pxcab_codigo != value))
				{
					this._pxcab_codigo = value;
				}
			}
		}
	}
	
	public partial class sp_NP_validarHabilitarRectificacionesResult
	{
		
		private char _exper_rectificaciones;
		
		public sp_NP_validarHabilitarRectificacionesResult()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_exper_rectificaciones", DbType="Char(1) NOT NULL")]
		public char exper_rectificaciones
		{
			get
			{
				return this._exper_rectificaciones;
			}
			set
			{
				if ((this._exper_rectificaciones != value))
				{
					this._exper_rectificaciones = value;
				}
			}
		}
	}
	
	public partial class sp_NP_validarPaseNotasResult
	{
		
		private System.Nullable<int> _Pase;
		
		public sp_NP_validarPaseNotasResult()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Pase", DbType="Int")]
		public System.Nullable<int> Pase
		{
			get
			{
				return this._Pase;
			}
			set
			{
				if ((this._Pase != value))
				{
					this._Pase = value;
				}
			}
		}
	}
	
	public partial class sp_detalleEvaluacionParAsignadaResult
	{
		
		private System.Nullable<int> _por_evaluar;
		
		private System.Nullable<int> _evaluadas;
		
		public sp_detalleEvaluacionParAsignadaResult()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_por_evaluar", DbType="Int")]
		public System.Nullable<int> por_evaluar
		{
			get
			{
				return this._por_evaluar;
			}
			set
			{
				if ((this._por_evaluar != value))
				{
					this._por_evaluar = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_evaluadas", DbType="Int")]
		public System.Nullable<int> evaluadas
		{
			get
			{
				return this._evaluadas;
			}
			set
			{
				if ((this._evaluadas != value))
				{
					this._evaluadas = value;
				}
			}
		}
	}
	
	public partial class sp_evaluacionesParesPendientesResult
	{
		
		public sp_evaluacionesParesPendientesResult()
		{
		}
	}
}
#pragma warning restore 1591
