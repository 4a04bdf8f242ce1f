#pragma warning disable 1591

namespace Datos
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;

	public partial class lqHorarioDataContext : System.Data.Linq.DataContext
	{
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();

		partial void OnCreated();

		public lqHorarioDataContext(string connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}

		public System.Data.Linq.Table<edificio> edificios
		{
			get
			{
				return this.GetTable<edificio>();
			}
		}
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.edificio")]
	public partial class edificio
	{
		private string _edi_nombre;

		private decimal _uni_codigo;

		public edificio()
		{
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_edi_nombre", DbType="VarChar(100)")]
		public string edi_nombre
		{
			get
			{
				return this._edi_nombre;
			}
			set
			{
				if ((this._edi_nombre != value))
				{
					this._edi_nombre = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_uni_codigo", DbType="Decimal(18,0) NOT NULL")]
		public decimal uni_codigo
		{
			get
			{
				return this._uni_codigo;
			}
			set
			{
				if ((this._uni_codigo != value))
				{
					this._uni_codigo = value;
				}
			}
		}
	}
}
#pragma warning restore 1591
