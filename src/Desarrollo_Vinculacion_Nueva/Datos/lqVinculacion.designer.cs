namespace Datos
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.ComponentModel;

	public partial class lqVinculacionDataContext : System.Data.Linq.DataContext
	{
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();

		partial void OnCreated();

		public lqVinculacionDataContext(string connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}

		public System.Data.Linq.Table<TB_VINC_Actividades> TB_VINC_Actividades
		{
			get
			{
				return this.GetTable<TB_VINC_Actividades>();
			}
		}

		public System.Data.Linq.Table<V_VINC_participantesXproyecto> V_VINC_participantesXproyecto
		{
			get
			{
				return this.GetTable<V_VINC_participantesXproyecto>();
			}
		}
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.TB_VINC_Actividades")]
	public partial class TB_VINC_Actividades : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

		private decimal _vaxe_codigo;

		private System.Nullable<int> _vaxe_estado;

		private string _vaxe_observaciones;

		public TB_VINC_Actividades()
		{
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_vaxe_codigo", AutoSync=AutoSync.OnInsert, DbType="Decimal(18,0) NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public decimal vaxe_codigo
		{
			get
			{
				return this._vaxe_codigo;
			}
			set
			{
				if ((this._vaxe_codigo != value))
				{
					this.SendPropertyChanging();
					this._vaxe_codigo = value;
					this.SendPropertyChanged("vaxe_codigo");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_vaxe_estado", DbType="Int")]
		public System.Nullable<int> vaxe_estado
		{
			get
			{
				return this._vaxe_estado;
			}
			set
			{
				if ((this._vaxe_estado != value))
				{
					this.SendPropertyChanging();
					this._vaxe_estado = value;
					this.SendPropertyChanged("vaxe_estado");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_vaxe_observaciones", DbType="VarChar(MAX)")]
		public string vaxe_observaciones
		{
			get
			{
				return this._vaxe_observaciones;
			}
			set
			{
				if ((this._vaxe_observaciones != value))
				{
					this.SendPropertyChanging();
					this._vaxe_observaciones = value;
					this.SendPropertyChanged("vaxe_observaciones");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.V_VINC_participantesXproyecto")]
	public partial class V_VINC_participantesXproyecto
	{
		private decimal _pv_codigo;

		private string _nombre;

		private string _cedula;

		private decimal _vpxp_codigo;

		public V_VINC_participantesXproyecto()
		{
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_pv_codigo", DbType="Decimal(18,0) NOT NULL")]
		public decimal pv_codigo
		{
			get
			{
				return this._pv_codigo;
			}
			set
			{
				if ((this._pv_codigo != value))
				{
					this._pv_codigo = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_nombre", DbType="VarChar(MAX)")]
		public string nombre
		{
			get
			{
				return this._nombre;
			}
			set
			{
				if ((this._nombre != value))
				{
					this._nombre = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_cedula", DbType="VarChar(20)")]
		public string cedula
		{
			get
			{
				return this._cedula;
			}
			set
			{
				if ((this._cedula != value))
				{
					this._cedula = value;
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_vpxp_codigo", DbType="Decimal(18,0) NOT NULL")]
		public decimal vpxp_codigo
		{
			get
			{
				return this._vpxp_codigo;
			}
			set
			{
				if ((this._vpxp_codigo != value))
				{
					this._vpxp_codigo = value;
				}
			}
		}
	}
}
