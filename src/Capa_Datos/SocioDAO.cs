/*
 * Reads member network data from SQL Server stored procedures and maps each result row into
 * DatosSocios, its nested RangoProximo and TablaCalificada types, Cliente or
 * DirectCustumerStructure objects. Every method gets a fresh SqlConnection from
 * Conexion.getInstance().Conectar(). Most read rows with a SqlDataReader. Most failures are logged
 * through Conexion.RegistrarError and swallowed, so callers get whatever was built before the
 * failure: an empty or partial list, or 0. The exceptions are Tabla_Calificada_Lineas, which
 * rethrows, and ListDirectsCustomers, which uses Dapper without a catch. ListarCantidadDirectos
 * builds the network figures by calling the single-count methods once per row it reads.
 */
using Modelos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Dapper;
using System.Linq;

namespace Datos
{
	/// <summary>
	/// Reached through getInstance because the constructor is private; the instance holds no
	/// connection of its own.
	/// </summary>
	public class SocioDAO
	{
		/// <summary>
		/// The single shared instance. It is created on the first getInstance call and reused
		/// afterwards.
		/// </summary>
		private static SocioDAO daoCliente;
		/// <summary>
		/// Holds the message of the most recent exception caught by CantNuevosSociosPatrocinio or
		/// one of the six CantSociosRed* methods. The list-returning methods leave it untouched.
		/// </summary>
		private string errores;
		private SocioDAO() { }

		/// <summary>
		/// Lazily creates the instance on the first call. Later calls return that same object, so
		/// every caller shares the errores field.
		/// </summary>
		public static SocioDAO getInstance()
		{
			if (daoCliente == null)
			{
				daoCliente = new SocioDAO();
				return daoCliente;
			}
			return daoCliente;
		}

		/// <summary>
		/// Returns document number and name pairs from USP_ListarUpLine for the given document, one
		/// DatosSocios per row. Only Documento and NombreCompleto are filled. A failure is logged
		/// and yields the rows read so far.
		/// </summary>
		public List<DatosSocios> ListarUpline(string numDocumento)
		{
			List<DatosSocios> socios = new List<DatosSocios>();

			SqlConnection conexion = null;
			SqlCommand comando = null;
			SqlDataReader lector = null;

			try
			{
				conexion = Conexion.getInstance().Conectar();

				comando = new SqlCommand("USP_ListarUpLine", conexion);

				comando.CommandType = CommandType.StoredProcedure;
				// AddWithValue infers the SQL type from the .NET value, so the document goes in as
				// a string parameter.
				comando.Parameters.AddWithValue("@numeroDoc", numDocumento);

				lector = null;
				conexion.Open();
				lector = comando.ExecuteReader();

				// Each Read advances one row. ToString on a NULL column does not throw here,
				// unlike the Convert.ToInt32 mappings in the other methods.
				while (lector.Read())
				{
					DatosSocios socio = new DatosSocios();

					socio.Documento = lector["NumeroDoc"].ToString();
					socio.NombreCompleto = lector["Nombre"].ToString();

					socios.Add(socio);
				}

				// The reader is closed before the finally block closes the connection, on the
				// success path only.
				lector.Close();

			}
			catch (Exception ex)
			{
				// Logs the class, method and procedure names with the message, then falls through
				// so the method still returns the list.
				Conexion.getInstance().RegistrarError("SocioDAO", "ListarUpline", "USP_ListarUpLine", ex.Message);
			}
			finally
			{
				// Close is guarded by State because the connection may never have been opened when
				// the failure came earlier. Dispose runs either way.
				if (conexion.State == System.Data.ConnectionState.Open)
					conexion.Close();

				conexion.Dispose();
				comando.Dispose();
			}

			return socios;
		}

		public List<DatosSocios> ListarRetencionGenerada(string numDocumento, int IDP)
		{
			List<DatosSocios> socios = new List<DatosSocios>();

			SqlConnection conexion = null;
			SqlCommand comando = null;
			SqlDataReader lector = null;

			try
			{
				conexion = Conexion.getInstance().Conectar();

				comando = new SqlCommand("USP_LISTA_CANT_RETENCION", conexion);

				comando.CommandType = CommandType.StoredProcedure;
				comando.Parameters.AddWithValue("@DNI", numDocumento);
				comando.Parameters.AddWithValue("@IDP", IDP);

				lector = null;
				conexion.Open();
				lector = comando.ExecuteReader();

				while (lector.Read())
				{
					DatosSocios socio = new DatosSocios();

					// Convert.ToInt32 throws InvalidCastException on a NULL column. The row is
					// then lost, the error is logged, and only earlier rows are returned.
					socio.CantSocios = Convert.ToInt32(lector["SOCIO_DIRECTO_TOTAL"]);
					socio.CantCI = Convert.ToInt32(lector["CI_DIRECTO_TOTAL"]);
					socio.CantCON = Convert.ToInt32(lector["CONSULTOR_DIRECTO_TOTAL"]);

					socio.CantSociosDirectos = Convert.ToInt32(lector["SOCIO_DIRECTO_ACTIVO"]);
					socio.CantCIDirectos = Convert.ToInt32(lector["CI_DIRECTO_ACTIVO"]);
					socio.CantCONDirectos = Convert.ToInt32(lector["CONSULTOR_DIRECTO_ACTIVO"]);

					socio.NuevoSocios = Convert.ToInt32(lector["SOCIO_DIRECTO_NUEVO"]);
					socio.NuevoCI = Convert.ToInt32(lector["CI_DIRECTO_NUEVO"]);
					socio.NuevoCON = Convert.ToInt32(lector["CONSULTOR_DIRECTO_NUEVO"]);


					// The network counts fill the same *Red properties that ListarCantidadDirectos
					// computes with separate procedure calls, so both methods return the same
					// shape.
					socio.CantSociosRed = Convert.ToInt32(lector["SOCIO_RED_TOTAL"]);
					socio.CantCIRed = Convert.ToInt32(lector["CI_RED_TOTAL"]);
					socio.CantCONRed = Convert.ToInt32(lector["CONSULTOR_RED_TOTAL"]);

					socio.CantSociosRedActivos = Convert.ToInt32(lector["SOCIO_RED_ACTIVO"]);
					socio.CantCIRedActivos = Convert.ToInt32(lector["CI_RED_ACTIVO"]);
					socio.CantCONRedActivos = Convert.ToInt32(lector["CONSULTOR_RED_ACTIVO"]);

					socio.CantNuevosSociosRed = Convert.ToInt32(lector["SOCIO_RED_NUEVO"]);
					socio.CantNuevosCIRed = Convert.ToInt32(lector["CI_RED_NUEVO"]);
					socio.CantNuevosCONRed = Convert.ToInt32(lector["CONSULTOR_RED_NUEVO"]);

					socios.Add(socio);
				}

				lector.Close();

			}
			catch (Exception ex)
			{
				Conexion.getInstance().RegistrarError("SocioDAO", "ListarRetencionGenerada", "USP_LISTA_CANT_RETENCION", ex.Message);
			}
			finally
			{
				if (conexion.State == System.Data.ConnectionState.Open)
					conexion.Close();

				conexion.Dispose();
				comando.Dispose();
			}

			return socios;
		}

		/// <summary>
		/// Period-wide figures with no document filter. Each row of USP_RETENCION_PERIODO_HISTORICO
		/// gives totals, new and active counts for the three categories. Active counts go into the
		/// Activo* properties, not the *Directos ones used elsewhere.
		/// </summary>
		public List<DatosSocios> ListarRetencionGeneral(int IDP)
		{
			List<DatosSocios> socios = new List<DatosSocios>();

			SqlConnection conexion = null;
			SqlCommand comando = null;
			SqlDataReader lector = null;

			try
			{
				conexion = Conexion.getInstance().Conectar();

				comando = new SqlCommand("USP_RETENCION_PERIODO_HISTORICO", conexion);

				comando.CommandType = CommandType.StoredProcedure;
				comando.Parameters.AddWithValue("@IDP", IDP);

				lector = null;
				conexion.Open();
				lector = comando.ExecuteReader();

				while (lector.Read())
				{
					DatosSocios socio = new DatosSocios();

					// A NULL in any of these nine columns stops the mapping, as in
					// ListarRetencionGenerada.
					socio.CantSocios = Convert.ToInt32(lector["TOTAL_SOCIOS"]);
					socio.CantCI = Convert.ToInt32(lector["TOTAL_CI"]);
					socio.CantCON = Convert.ToInt32(lector["TOTAL_CON"]);

					socio.NuevoSocios = Convert.ToInt32(lector["NUEVO_SOCIOS"]);
					socio.NuevoCI = Convert.ToInt32(lector["NUEVO_CI"]);
					socio.NuevoCON = Convert.ToInt32(lector["NUEVO_CON"]);

					socio.ActivoSocios = Convert.ToInt32(lector["ACT_SOCIOS"]);
					socio.ActivoCI = Convert.ToInt32(lector["ACT_CI"]);
					socio.ActivoCON = Convert.ToInt32(lector["ACT_CON"]);

					socios.Add(socio);
				}

				lector.Close();

			}
			catch (Exception ex)
			{
				Conexion.getInstance().RegistrarError("SocioDAO", "ListarRetencionGeneral", "USP_RETENCION_PERIODO_HISTORICO", ex.Message);
			}
			finally
			{
				if (conexion.State == System.Data.ConnectionState.Open)
					conexion.Close();

				conexion.Dispose();
				comando.Dispose();
			}

			return socios;
		}

		/// <summary>
		/// Direct counts come from USP_OBTENER_CANT_SOCIOS_DIRECTOS. The nine network counts per
		/// row come from six other procedures, each called through its own method and connection.
		/// One returned row therefore costs ten round trips: this reader plus nine counts.
		/// </summary>
		public List<DatosSocios> ListarCantidadDirectos(string numDocumento, int IDP)
		{
			List<DatosSocios> socios = new List<DatosSocios>();

			SqlConnection conexion = null;
			SqlCommand comando = null;
			SqlDataReader lector = null;

			try
			{
				conexion = Conexion.getInstance().Conectar();

				comando = new SqlCommand("USP_OBTENER_CANT_SOCIOS_DIRECTOS", conexion);

				comando.CommandType = CommandType.StoredProcedure;
				comando.Parameters.AddWithValue("@DNI", numDocumento);
				comando.Parameters.AddWithValue("@IDP", IDP);

				lector = null;
				conexion.Open();
				lector = comando.ExecuteReader();

				while (lector.Read())
				{
					DatosSocios socio = new DatosSocios();

					// The value is turned into a string first and then parsed, so a NULL column
					// fails the parse and ends the loop through the catch block.
					socio.CantSocios = Convert.ToInt32(lector["SOCIOS_DIRECTOS"].ToString());
					socio.CantCI = Convert.ToInt32(lector["CI_DIRECTOS"].ToString());
					socio.CantCON = Convert.ToInt32(lector["CON_DIRECTOS"].ToString());

					socio.CantSociosDirectos = Convert.ToInt32(lector["SOCIOS_ACTIVOS"].ToString());
					socio.CantCIDirectos = Convert.ToInt32(lector["CI_ACTIVOS"].ToString());
					socio.CantCONDirectos = Convert.ToInt32(lector["CON_ACTIVOS"].ToString());

					socio.NuevoSocios = Convert.ToInt32(lector["NUEVOS_SOCIOS"].ToString());
					socio.NuevoCI = Convert.ToInt32(lector["NUEVOS_CI"].ToString());
					socio.NuevoCON = Convert.ToInt32(lector["NUEVOS_CON"].ToString());

					// Code "01" goes to the non-patrocinador procedures, while "03" and "05" go to
					// the *Patrocinador variants. The same split is repeated for active and new
					// counts. A failing count method logs its own error and returns 0, so that
					// field reads 0 without interrupting this loop.
					socio.CantSociosRed = this.CantSociosRed(numDocumento, IDP, "01");
					socio.CantCIRed = this.CantSociosRedPatrocinador(numDocumento, IDP, "03");
					socio.CantCONRed = this.CantSociosRedPatrocinador(numDocumento, IDP, "05");

					socio.CantSociosRedActivos = this.CantSociosRedActivos(numDocumento, IDP, "01");
					socio.CantCIRedActivos = this.CantSociosRedActivosPatrocinador(numDocumento, IDP, "03");
					socio.CantCONRedActivos = this.CantSociosRedActivosPatrocinador(numDocumento, IDP, "05");

					socio.CantNuevosSociosRed = this.CantSociosRedNuevos(numDocumento, IDP, "01");
					socio.CantNuevosCIRed = this.CantSociosRedNuevosPatrocinador(numDocumento, IDP, "03");
					socio.CantNuevosCONRed = this.CantSociosRedNuevosPatrocinador(numDocumento, IDP, "05");
					// The outer reader stays open while the nested calls run. This works because
					// each nested call uses a separate connection.
					socios.Add(socio);
				}

				lector.Close();

			}
			catch (Exception ex)
			{
				Conexion.getInstance().RegistrarError("SocioDAO", "ListarCantidadDirectos", "USP_OBTENER_CANT_SOCIOS_DIRECTOS", ex.Message);
			}
			finally
			{
				if (conexion.State == System.Data.ConnectionState.Open)
					conexion.Close();

				conexion.Dispose();
				comando.Dispose();
			}

			return socios;
		}

		/// <summary>
		/// Returns one count from USP_NUEVOS_DIRECTOS_PATROCINIO for a trimmed document. It returns
		/// 0 when no row comes back or when the call fails; the failure message is also stored in
		/// errores.
		/// </summary>
		public int CantNuevosSociosPatrocinio(string documento)
		{
			SqlConnection conexion = null;
			SqlCommand comando = null;
			SqlDataReader lector = null;

			int cantidad = 0;
			try
			{
				conexion = Conexion.getInstance().Conectar();
				comando = new SqlCommand("USP_NUEVOS_DIRECTOS_PATROCINIO", conexion);

				comando.CommandType = CommandType.StoredProcedure;
				// Trimming means a document with stray spaces, such as " 123 ", is sent as "123".
				comando.Parameters.AddWithValue("@DOCUMENTO", documento.Trim());

				lector = null;
				conexion.Open();
				lector = comando.ExecuteReader();

				while (lector.Read())
				{
					// The loop keeps overwriting cantidad, so the last row wins. If the procedure
					// returns rows with 3 and then 5, the result is 5.
					cantidad = lector["CANTIDAD"] == null ? 0 : Convert.ToInt32(lector["CANTIDAD"]);
				}

				lector.Close();

			}
			catch (Exception ex)
			{
				Conexion.getInstance().RegistrarError("SocioDAO", "CantNuevosSociosPatrocinio", "USP_NUEVOS_DIRECTOS_PATROCINIO", ex.Message);
				this.errores = ex.Message;
			}
			finally
			{
				if (conexion.State == System.Data.ConnectionState.Open)
					conexion.Close();

				conexion.Dispose();
				comando.Dispose();
			}

			return cantidad;
		}

		public int CantSociosRed(string documento, int IDP, string TC)
		{
			SqlConnection conexion = null;
			SqlCommand comando = null;
			SqlDataReader lector = null;

			int cantidad = 0;
			try
			{
				conexion = Conexion.getInstance().Conectar();
				comando = new SqlCommand("USP_OBTENER_CANT_SOCIOS_RED", conexion);

				comando.CommandType = CommandType.StoredProcedure;
				comando.Parameters.AddWithValue("@DNI", documento.Trim());
				comando.Parameters.AddWithValue("@IDP", IDP);
				// TC selects the member category counted by the procedure; callers pass fixed
				// codes such as "01".
				comando.Parameters.AddWithValue("@TC", TC);

				lector = null;
				conexion.Open();
				lector = comando.ExecuteReader();

				while (lector.Read())
				{
					// A NULL CANTIDAD throws here and ends in the catch block, so the method
					// returns the initial 0.
					cantidad = Convert.ToInt32(lector["CANTIDAD"]);
				}

				lector.Close();

			}
			catch (Exception ex)
			{
				Conexion.getInstance().RegistrarError("SocioDAO", "CantSociosRed", "USP_OBTENER_CANT_SOCIOS_RED", ex.Message);
				this.errores = ex.Message;
			}
			finally
			{
				if (conexion.State == System.Data.ConnectionState.Open)
					conexion.Close();

				conexion.Dispose();
				comando.Dispose();
			}

			return cantidad;
		}

		/// <summary>
		/// Same pattern, using the patrocinador variant of the network count procedure.
		/// </summary>
		public int CantSociosRedPatrocinador(string documento, int IDP, string TC)
		{
			SqlConnection conexion = null;
			SqlCommand comando = null;
			SqlDataReader lector = null;

			int cantidad = 0;
			try
			{
				conexion = Conexion.getInstance().Conectar();
				comando = new SqlCommand("USP_OBTENER_CANT_SOCIOS_RED_PATROCINADOR", conexion);

				comando.CommandType = CommandType.StoredProcedure;
				comando.Parameters.AddWithValue("@DNI", documento.Trim());
				comando.Parameters.AddWithValue("@IDP", IDP);
				comando.Parameters.AddWithValue("@TC", TC);

				lector = null;
				conexion.Open();
				lector = comando.ExecuteReader();

				while (lector.Read())
				{
					cantidad = Convert.ToInt32(lector["CANTIDAD"]);
				}

				lector.Close();

			}
			catch (Exception ex)
			{
				Conexion.getInstance().RegistrarError("SocioDAO", "CantSociosRedPatrocinador", "USP_OBTENER_CANT_SOCIOS_RED_PATROCINADOR", ex.Message);
				this.errores = ex.Message;
			}
			finally
			{
				if (conexion.State == System.Data.ConnectionState.Open)
					conexion.Close();

				conexion.Dispose();
				comando.Dispose();
			}

			return cantidad;
		}

		/// <summary>
		/// Same pattern, counting active members of the network for the given category code.
		/// </summary>
		public int CantSociosRedActivos(string documento, int IDP, string TC)
		{
			SqlConnection conexion = null;
			SqlCommand comando = null;
			SqlDataReader lector = null;

			int cantidad = 0;
			try
			{
				conexion = Conexion.getInstance().Conectar();
				comando = new SqlCommand("USP_OBTENER_CANT_SOCIOS_RED_ACTIVOS", conexion);

				comando.CommandType = CommandType.StoredProcedure;
				comando.Parameters.AddWithValue("@DNI", documento.Trim());
				comando.Parameters.AddWithValue("@IDP", IDP);
				comando.Parameters.AddWithValue("@TC", TC);

				lector = null;
				conexion.Open();
				lector = comando.ExecuteReader();

				while (lector.Read())
				{
					cantidad = Convert.ToInt32(lector["CANTIDAD"]);
				}

				lector.Close();

			}
			catch (Exception ex)
			{
				Conexion.getInstance().RegistrarError("SocioDAO", "CantSociosRedActivos", "USP_OBTENER_CANT_SOCIOS_RED_ACTIVOS", ex.Message);
				this.errores = ex.Message;
			}
			finally
			{
				if (conexion.State == System.Data.ConnectionState.Open)
					conexion.Close();

				conexion.Dispose();
				comando.Dispose();
			}

			return cantidad;
		}

		/// <summary>
		/// Same pattern, using the patrocinador variant of the active count.
		/// </summary>
		public int CantSociosRedActivosPatrocinador(string documento, int IDP, string TC)
		{
			SqlConnection conexion = null;
			SqlCommand comando = null;
			SqlDataReader lector = null;

			int cantidad = 0;
			try
			{
				conexion = Conexion.getInstance().Conectar();
				comando = new SqlCommand("USP_OBTENER_CANT_SOCIOS_RED_PATROCINADOR_ACTIVOS", conexion);

				comando.CommandType = CommandType.StoredProcedure;
				comando.Parameters.AddWithValue("@DNI", documento.Trim());
				comando.Parameters.AddWithValue("@IDP", IDP);
				comando.Parameters.AddWithValue("@TC", TC);

				lector = null;
				conexion.Open();
				lector = comando.ExecuteReader();

				while (lector.Read())
				{
					cantidad = Convert.ToInt32(lector["CANTIDAD"]);
				}

				lector.Close();

			}
			catch (Exception ex)
			{
				Conexion.getInstance().RegistrarError("SocioDAO", "CantSociosRedActivosPatrocinador", "USP_OBTENER_CANT_SOCIOS_RED_PATROCINADOR_ACTIVOS", ex.Message);
				this.errores = ex.Message;
			}
			finally
			{
				if (conexion.State == System.Data.ConnectionState.Open)
					conexion.Close();

				conexion.Dispose();
				comando.Dispose();
			}

			return cantidad;
		}

		/// <summary>
		/// Same pattern, counting members new in the period for the given category code.
		/// </summary>
		public int CantSociosRedNuevos(string documento, int IDP, string TC)
		{
			SqlConnection conexion = null;
			SqlCommand comando = null;
			SqlDataReader lector = null;

			int cantidad = 0;
			try
			{
				conexion = Conexion.getInstance().Conectar();
				comando = new SqlCommand("USP_OBTENER_CANT_SOCIOS_RED_NUEVOS", conexion);

				comando.CommandType = CommandType.StoredProcedure;
				comando.Parameters.AddWithValue("@DNI", documento.Trim());
				comando.Parameters.AddWithValue("@IDP", IDP);
				comando.Parameters.AddWithValue("@TC", TC);

				lector = null;
				conexion.Open();
				lector = comando.ExecuteReader();

				while (lector.Read())
				{
					cantidad = Convert.ToInt32(lector["CANTIDAD"]);
				}

				lector.Close();

			}
			catch (Exception ex)
			{
				Conexion.getInstance().RegistrarError("SocioDAO", "CantSociosRedNuevos", "USP_OBTENER_CANT_SOCIOS_RED_NUEVOS", ex.Message);
				this.errores = ex.Message;
			}
			finally
			{
				if (conexion.State == System.Data.ConnectionState.Open)
					conexion.Close();

				conexion.Dispose();
				comando.Dispose();
			}

			return cantidad;
		}

		/// <summary>
		/// Same pattern, using the patrocinador variant of the new-member count.
		/// </summary>
		public int CantSociosRedNuevosPatrocinador(string documento, int IDP, string TC)
		{
			SqlConnection conexion = null;
			SqlCommand comando = null;
			SqlDataReader lector = null;

			int cantidad = 0;
			try
			{
				conexion = Conexion.getInstance().Conectar();
				comando = new SqlCommand("USP_OBTENER_CANT_SOCIOS_RED_NUEVOS_PATROCINADOR", conexion);

				comando.CommandType = CommandType.StoredProcedure;
				comando.Parameters.AddWithValue("@DNI", documento.Trim());
				comando.Parameters.AddWithValue("@IDP", IDP);
				comando.Parameters.AddWithValue("@TC", TC);

				lector = null;
				conexion.Open();
				lector = comando.ExecuteReader();

				while (lector.Read())
				{
					cantidad = Convert.ToInt32(lector["CANTIDAD"]);
				}

				lector.Close();

			}
			catch (Exception ex)
			{
				Conexion.getInstance().RegistrarError("SocioDAO", "CantSociosRedNuevosPatrocinador", "USP_OBTENER_CANT_SOCIOS_RED_NUEVOS_PATROCINADOR", ex.Message);
				this.errores = ex.Message;
			}
			finally
			{
				if (conexion.State == System.Data.ConnectionState.Open)
					conexion.Close();

				conexion.Dispose();
				comando.Dispose();
			}

			return cantidad;
		}

		/// <summary>
		/// Reads USP_DATOS_RED_INICIO for a client id and period. The unnamed columns CANT1, CANT2
		/// and CANT3 map in that order to total, new and active counts.
		/// </summary>
		public List<DatosSocios> Datos_Index(string idcliente, int idp)
		{
			List<DatosSocios> socios = new List<DatosSocios>();

			SqlConnection conexion = null;
			SqlCommand comando = null;
		    SqlDataReader lector = null;

			try
			{
				conexion = Conexion.getInstance().Conectar();

				comando = new SqlCommand("USP_DATOS_RED_INICIO", conexion);

				comando.CommandType = CommandType.StoredProcedure;
				comando.Parameters.AddWithValue("@IDCLIENTE", idcliente);
				comando.Parameters.AddWithValue("@IDP", idp);
				// A CommandTimeout of 0 removes the ADO.NET time limit, so the call waits until
				// the procedure finishes.
				comando.CommandTimeout = 0;

				lector = null;
				conexion.Open();
				lector = comando.ExecuteReader();

				while (lector.Read())
				{
					DatosSocios socio = new DatosSocios();

					// Only these three properties are set; the rest of DatosSocios keeps its
					// defaults.
					socio.CantSocios = Convert.ToInt32(lector["CANT1"]);
					socio.NuevoSocios = Convert.ToInt32(lector["CANT2"]);
					socio.ActivoSocios = Convert.ToInt32(lector["CANT3"]);
					
					socios.Add(socio);
				}

				lector.Close();

			}
			catch (Exception ex)
			{
				Conexion.getInstance().RegistrarError("SocioDAO", "Datod_Index", "USP_DATOS_RED_INICIO", ex.Message);
			}
			finally
			{
				if (conexion.State == System.Data.ConnectionState.Open)
					conexion.Close();

				conexion.Dispose();
				comando.Dispose();
			}

			return socios;
		}

		/// <summary>
		/// Returns the requirements read for a rank id from USP_EVALUACION_RANGO_PROXIMO, one
		/// RangoProximo per row.
		/// </summary>
		public List<DatosSocios.RangoProximo> Datos_Rango_Proximo(int idRango)
		{
			List<DatosSocios.RangoProximo> socios = new List<DatosSocios.RangoProximo>();

			SqlConnection conexion = null;
			SqlCommand comando = null;
			SqlDataReader lector = null;

			try
			{
				conexion = Conexion.getInstance().Conectar();

				comando = new SqlCommand("USP_EVALUACION_RANGO_PROXIMO", conexion);

				comando.CommandType = CommandType.StoredProcedure;
				comando.Parameters.AddWithValue("@IDRANGO", idRango);

				lector = null;
				conexion.Open();
				lector = comando.ExecuteReader();

				while (lector.Read())
				{
					DatosSocios.RangoProximo socio = new DatosSocios.RangoProximo();

					// All four values are kept as strings through Convert.ToString, so a NULL
					// column does not throw as it does in the integer mappings.
					socio.PuntosPersonales = Convert.ToString(lector["PP"]);
					socio.ActivosDirectos = Convert.ToString(lector["ACTIVOS"]);
					socio.LineaCalificada = Convert.ToString(lector["RANGOUPLINE"]);
					socio.VQ_Proximo = Convert.ToString(lector["PUNTAJERANGO"]);

					socios.Add(socio);
				}

				lector.Close();

			}
			catch (Exception ex)
			{
				Conexion.getInstance().RegistrarError("SocioDAO", "Datos_Rango_Proximo", "USP_EVALUACION_RANGO_PROXIMO", ex.Message);
			}
			finally
			{
				if (conexion.State == System.Data.ConnectionState.Open)
					conexion.Close();

				conexion.Dispose();
				comando.Dispose();
			}

			return socios;
		}

		/// <summary>
		/// Returns a single TablaCalificada holding the obtained count (CANTIDAD) and the required
		/// count (NUM_CALIFICADA). If several rows come back, the last one wins. With no rows the
		/// object keeps its default values.
		/// </summary>
		public DatosSocios.TablaCalificada Tabla_Calificada_Lineas(string Idcliente, int Idrango, int Idp)
		{
			SqlConnection cn = null;
			SqlDataReader lector = null;
			DatosSocios.TablaCalificada Eval = new DatosSocios.TablaCalificada();
			try
			{
				cn = Conexion.getInstance().Conectar();
				SqlCommand sqlCmd = new SqlCommand("USP_GET_LINEA_CALIFICADA_CALIFICACION", cn)
				{
					CommandType = CommandType.StoredProcedure
				};
				sqlCmd.Parameters.AddWithValue("@IDCLIENTE", Idcliente);
				sqlCmd.Parameters.AddWithValue("@IDRANGO", Idrango);
				sqlCmd.Parameters.AddWithValue("@IDP", Idp);
				cn.Open();
				lector = sqlCmd.ExecuteReader();
				while (lector.Read())
				{
					// Each row overwrites both fields, so only the final row's pair survives.
					Eval.Eval_Obtenida = Convert.ToInt32(lector["CANTIDAD"]);
					Eval.Eval_Calificada = Convert.ToInt32(lector["NUM_CALIFICADA"]);
				}
			}
			catch (Exception ex)
			{
				Conexion.getInstance().RegistrarError("PuntosComisionesDAO", "Tabla_Calificada_Lineas", "USP_GET_LINEA_CALIFICADA_CALIFICACION", ex.Message);
				// Unlike the other reader methods, failures reach the caller after being logged.
				throw ex;
			}
			finally
			{
				// Only Close runs here: the command and reader are not disposed explicitly, and
				// the connection is closed even on the error path.
				cn.Close();
			}
			return Eval;
		}

		/// <summary>
		/// Same mapping as Datos_Tabla_Calificada but calls USP_EVAL_TABLA_CALIFICADA_VISTA. Each
		/// row gives a RESPUESTA text and the required and obtained evaluation counts.
		/// </summary>
		public List<DatosSocios.TablaCalificada> Datos_Tabla_Calificada_Vista(int idRango, int idp, string documento)
		{
			List<DatosSocios.TablaCalificada> socios = new List<DatosSocios.TablaCalificada>();

			SqlConnection conexion = null;
			SqlCommand comando = null;
			SqlDataReader lector = null;

			try
			{
				conexion = Conexion.getInstance().Conectar();

				comando = new SqlCommand("USP_EVAL_TABLA_CALIFICADA_VISTA", conexion);

				comando.CommandType = CommandType.StoredProcedure;
				comando.Parameters.AddWithValue("@IDRANGO", idRango);
				comando.Parameters.AddWithValue("@IDP", idp);
				comando.Parameters.AddWithValue("@DOCUMENTO", documento.Trim());
				comando.CommandTimeout = 0;

				lector = null;
				conexion.Open();
				lector = comando.ExecuteReader();

				while (lector.Read())
				{
					DatosSocios.TablaCalificada socio = new DatosSocios.TablaCalificada();

					socio.Respuesta = Convert.ToString(lector["RESPUESTA"]);
					socio.Eval_Calificada = Convert.ToInt32(lector["EVAL_CALIFICADA"]);
					socio.Eval_Obtenida = Convert.ToInt32(lector["EVAL_OBTENIDA"]);

					socios.Add(socio);
				}

				lector.Close();

			}
			catch (Exception ex)
			{
				Conexion.getInstance().RegistrarError("SocioDAO", "Datos_Tabla_Calificada", "USP_EVAL_TABLA_CALIFICADA_VISTA", ex.Message);
			}
			finally
			{
				if (conexion.State == System.Data.ConnectionState.Open)
					conexion.Close();

				conexion.Dispose();
				comando.Dispose();
			}

			return socios;
		}

        /// <summary>
        /// Evaluates rank requirements for a trimmed document in a period through
        /// USP_EVAL_TABLA_CALIFICADA, with no command time limit. Failures are logged and return
        /// the rows gathered before them.
        /// </summary>
        public List<DatosSocios.TablaCalificada> Datos_Tabla_Calificada(int idRango, int idp, string documento)
        {
            List<DatosSocios.TablaCalificada> socios = new List<DatosSocios.TablaCalificada>();

            SqlConnection conexion = null;
            SqlCommand comando = null;
            SqlDataReader lector = null;

            try
            {
                conexion = Conexion.getInstance().Conectar();

                comando = new SqlCommand("USP_EVAL_TABLA_CALIFICADA", conexion);

                comando.CommandType = CommandType.StoredProcedure;
                comando.Parameters.AddWithValue("@IDRANGO", idRango);
                comando.Parameters.AddWithValue("@IDP", idp);
                comando.Parameters.AddWithValue("@DOCUMENTO", documento.Trim());
                comando.CommandTimeout = 0;

                lector = null;
                conexion.Open();
                lector = comando.ExecuteReader();

                while (lector.Read())
                {
                    DatosSocios.TablaCalificada socio = new DatosSocios.TablaCalificada();

                    socio.Respuesta = Convert.ToString(lector["RESPUESTA"]);
					socio.Eval_Calificada = Convert.ToInt32(lector["EVAL_CALIFICADA"]);
					socio.Eval_Obtenida = Convert.ToInt32(lector["EVAL_OBTENIDA"]);

					socios.Add(socio);
                }

                lector.Close();

            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("SocioDAO", "Datos_Tabla_Calificada", "USP_EVAL_TABLA_CALIFICADA", ex.Message);
            }
            finally
            {
                if (conexion.State == System.Data.ConnectionState.Open)
                    conexion.Close();

                conexion.Dispose();
                comando.Dispose();
            }

            return socios;
        }

		/// <summary>
		/// Reads the client type and upline for a client id from
		/// USP_LISTA_ACTUALIZACION_DATOS_PREREGISTRO. Each row becomes a Cliente with only those
		/// two fields set.
		/// </summary>
		public List<Cliente> ListarActualizacionDatosPreregistro(string idcliente)
		{
			List<Cliente> socios = new List<Cliente>();

			SqlConnection conexion = null;
			SqlCommand comando = null;
			SqlDataReader lector = null;

			try
			{
				conexion = Conexion.getInstance().Conectar();

				comando = new SqlCommand("USP_LISTA_ACTUALIZACION_DATOS_PREREGISTRO", conexion);

				comando.CommandType = CommandType.StoredProcedure;
				comando.Parameters.AddWithValue("@IDCLIENTE", idcliente);

				lector = null;
				conexion.Open();
				lector = comando.ExecuteReader();

				while (lector.Read())
				{
					Cliente socio = new Cliente();

					// The model properties are lower-case here, unlike the DatosSocios mappings.
					socio.tipoCliente = lector["TipoCliente"].ToString();
					socio.upline = lector["Upline"].ToString();

					socios.Add(socio);
				}

				lector.Close();

			}
			catch (Exception ex)
			{
				Conexion.getInstance().RegistrarError("SocioDAO", "ListarUpline", "USP_LISTA_ACTUALIZACION_DATOS_PREREGISTRO", ex.Message);
			}
			finally
			{
				if (conexion.State == System.Data.ConnectionState.Open)
					conexion.Close();

				conexion.Dispose();
				comando.Dispose();
			}

			return socios;
		}

		/// <summary>
		/// The declared return type is object, but the value is always a
		/// List&lt;DirectCustumerStructure&gt;, so callers must cast to use it as a list.
		/// </summary>
		public object ListDirectsCustomers(string idsocio, int idp)
		{
			List<DirectCustumerStructure> completeStructure = new List<DirectCustumerStructure>();
			var param = new
			{
				IDSOCIO = idsocio,
				IDP = idp
			};
			using (SqlConnection conexion = Conexion.getInstance().Conectar())
			{
				// Dapper opens the closed connection, maps columns to DirectCustumerStructure
				// properties by name, and closes it again. The anonymous object's property names
				// become the @IDSOCIO and @IDP parameters. The timeout is 420 seconds.
				completeStructure = conexion.Query<DirectCustumerStructure>("USP_LIST_STRUCTURE_CLIENTS", param, commandType: CommandType.StoredProcedure, commandTimeout: 420).ToList();
			}
			// No catch surrounds the query, so a database error propagates after using has
			// disposed the connection.
			return completeStructure;
		}
	}

}
