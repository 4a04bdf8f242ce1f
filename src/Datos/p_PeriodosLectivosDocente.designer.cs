#pragma warning disable 1591

namespace Datos
{
	
	
	public partial class p_PeriodosLectivosDocenteResult
	{
		
		private string _plec_codigo;
		
		private string _Periodo;
		
		private string _enrollment_term_id;
		
		public p_PeriodosLectivosDocenteResult()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_plec_codigo", DbType="VarChar(256)")]
		public string plec_codigo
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Periodo", DbType="VarChar(256)")]
		public string Periodo
		{
			get
			{
				return this._Periodo;
			}
			set
			{
				if ((this._Periodo != value))
				{
					this._Periodo = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_enrollment_term_id", DbType="VarChar(50)")]
		public string enrollment_term_id
		{
			get
			{
				return this._enrollment_term_id;
			}
			set
			{
				if ((this._enrollment_term_id != value))
				{
					this._enrollment_term_id = value;
				}
			}
		}
	}
}
#pragma warning restore 1591
