/*
 * Maps rows of the database view dbo.v_Docentes_Curso_Min to objects that LINQ to SQL queries
 * return. Each of the four VarChar(256) columns is held in a private field and exposed through a
 * string property. No key or change-notification members are declared, so instances serve as plain
 * query results.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;

namespace Datos
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.v_Docentes_Curso_Min")]
	public partial class v_Docentes_Curso_Min
	{
		private string _Plec_Codigo;
		
		private string _MxParID;
		
		private string _Curso;
		
		private string _Cedula;
		
		public v_Docentes_Curso_Min()
		{
		}
		
		/// <summary>
		/// Storage names the backing field, so LINQ to SQL fills _Plec_Codigo directly when it
		/// reads rows instead of calling the setter. The other three columns work the same way.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Plec_Codigo", DbType="VarChar(256)")]
		public string Plec_Codigo
		{
			get
			{
				return this._Plec_Codigo;
			}
			set
			{
				// The check compares string values. Because no change event is raised either way,
				// the only effect of the check is to skip a redundant assignment.
				if ((this._Plec_Codigo != value))
				{
					this._Plec_Codigo = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_MxParID", DbType="VarChar(256)")]
		public string MxParID
		{
			get
			{
				return this._MxParID;
			}
			set
			{
				if ((this._MxParID != value))
				{
					this._MxParID = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Curso", DbType="VarChar(256)")]
		public string Curso
		{
			get
			{
				return this._Curso;
			}
			set
			{
				if ((this._Curso != value))
				{
					this._Curso = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Cedula", DbType="VarChar(256)")]
		public string Cedula
		{
			get
			{
				return this._Cedula;
			}
			set
			{
				// A null Cedula can be stored here, since the column has no NOT NULL constraint
				// and the setter does no validation.
				if ((this._Cedula != value))
				{
					this._Cedula = value;
				}
			}
		}
	}
}
