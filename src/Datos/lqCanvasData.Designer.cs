namespace Datos
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Reflection;
	using System.Linq.Expressions;

	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="CanvasDataLevel1")]
	public partial class lqCanvasDataContext : System.Data.Linq.DataContext
	{
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();

		partial void OnCreated();

    public lqCanvasDataContext() : 
				base(global::Datos.Properties.Settings.Default.CanvasDataLevel1ConnectionString, mappingSource)
		{
			OnCreated();
		}

    public lqCanvasDataContext(string connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}

    public lqCanvasDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}

    public lqCanvasDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}

    public lqCanvasDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}

	  public System.Data.Linq.Table<v_Docentes_Curso_Min> v_Docentes_Curso_Mins
		{
			get
			{
				return this.GetTable<v_Docentes_Curso_Min>();
			}
    }

    [global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.p_PeriodosLectivosDocente")]
    public ISingleResult<p_PeriodosLectivosDocenteResult> p_PeriodosLectivosDocente([global::System.Data.Linq.Mapping.ParameterAttribute(Name="Cedula", DbType="VarChar(256)")] string cedula)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), cedula);
			return ((ISingleResult<p_PeriodosLectivosDocenteResult>)(result.ReturnValue));
		}
	}

}
#pragma warning restore 1591
