/*
 * Runs the purchase-related stored procedures on SQL Server through ADO.NET, one procedure per
 * method: payment request logging, collection approvals and reversals, discount, promotion and
 * insurance lookups, and delivery data. Each method gets a connection from
 * Conexion.getInstance().Conectar() (GetPriceDeliveryVD uses another connection factory), binds
 * named parameters, then opens, executes and closes the connection in finally. Every failure is
 * logged through RegistrarError. The writers, list readers and delivery methods then rethrow,
 * while the scalar lookups store the message in errores and return their default. Readers keep
 * only the last row read, so no rows means the initial default.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Modelos;
using static Modelos.Compra;
using Dapper;



namespace Datos
{
    public partial class CompraDatos
    {
        /// <summary>
        /// Logs one BBVA payment request by passing all eight arguments straight to
        /// USP_REGISTRO_REQUEST_BBVA through ExecuteNonQuery, and returns nothing. The operation
        /// date and time travel as strings exactly as received, while fechaWS goes as a DateTime,
        /// so the caller must supply whatever text format the procedure expects. A failure while
        /// running the command is logged and rethrown, so the caller learns that the request was
        /// not stored.
        /// </summary>
        public void RegistroRequestBBVA(int codOperacion, int numOperacion, string fechaOperacion, string horaOperacion,
                                       string codRespuesta, string ticket, DateTime fechaWS, string tipoRequest)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_REQUEST_BBVA", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@COD_OPERACION", codOperacion);
                cmd.Parameters.AddWithValue("@NUM_OPERACION", numOperacion);
                cmd.Parameters.AddWithValue("@FECHAOPERACION", fechaOperacion);
                cmd.Parameters.AddWithValue("@HORAOPERACION", horaOperacion);
                cmd.Parameters.AddWithValue("@COD_RESPONSE", codRespuesta);
                cmd.Parameters.AddWithValue("@TICKET", ticket);
                cmd.Parameters.AddWithValue("@FECHAWS", fechaWS);
                cmd.Parameters.AddWithValue("@TIPOREQUEST", tipoRequest);
                // The connection is opened only after every parameter is bound, so it stays open
                // just for the single ExecuteNonQuery.
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "RegistroRequestBBVA", "USP_REGISTRO_REQUEST_BBVA", ex.Message);
                // Rethrown after logging, so callers see the failure instead of a silent no-op.
                throw (ex);
            }
            finally { cn.Close(); }
        }

        /// <summary>
        /// Logs one ASBANC request and returns the ID the procedure reports for it. Unlike the BBVA
        /// variant, every value, including the operation number, is a string. The reader loop
        /// overwrites retorno on each row, so with several rows the last ID wins and with no rows
        /// the empty string it started with comes back. Convert.ToString also turns a NULL ID into
        /// an empty string instead of throwing. Errors are rethrown, so an empty result means the
        /// call succeeded but produced no usable ID.
        /// </summary>
        public string RegistroRequestASBANC(string numOperacion, string fechaOperacion, string horaOperacion,
                                            string canal_pago, string forma_pago, string banco, string ticket,
                                            string tipoRequest, string codRequest)
        {
            SqlConnection cn = null;
            SqlDataReader dr = null;
            string retorno = "";
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_REQUEST_ASBANC", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@NUM_OPERACION", numOperacion);
                cmd.Parameters.AddWithValue("@FECHAOPERACION", fechaOperacion);
                cmd.Parameters.AddWithValue("@HORAOPERACION", horaOperacion);
                cmd.Parameters.AddWithValue("@CANAL_PAGO", canal_pago);
                cmd.Parameters.AddWithValue("@FORMA_PAGO", forma_pago);
                cmd.Parameters.AddWithValue("@BANCO", banco);
                cmd.Parameters.AddWithValue("@TICKET", ticket);
                cmd.Parameters.AddWithValue("@TIPO_REQUEST", tipoRequest);
                cmd.Parameters.AddWithValue("@COD_REQUEST", codRequest);
                cn.Open();
                // ExecuteReader is used instead of ExecuteNonQuery because the procedure answers
                // with a result set carrying an ID column.
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    retorno = Convert.ToString(dr["ID"]);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "RegistroRequestASBANC", "USP_REGISTRO_REQUEST_ASBANC", ex.Message);
                throw (ex);
            }
            finally { cn.Close(); }
            return retorno;
        }

        /// <summary>
        /// Approves a collection payment identified only by its ticket, through
        /// USP_APROBACION_PAGO_RECAUDO. Success is signalled only by the absence of an exception. A
        /// ticket that matches nothing is not detected here, because the affected-row count from
        /// ExecuteNonQuery is discarded.
        /// </summary>
        public void ActualizaEstadoCompraRecaudo(string ticket)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_APROBACION_PAGO_RECAUDO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@TICKET", ticket);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizaEstadoCompraRecaudo", "USP_APROBACION_PAGO_RECAUDO", ex.Message);
                throw (ex);
            }
            finally { cn.Close(); }
        }

        /// <summary>
        /// Counterpart of ActualizaEstadoCompraRecaudo for a reversal. It takes the same single
        /// ticket parameter and uses the same log-and-rethrow handling, but runs
        /// USP_APROBACION_EXTORNO_RECAUDO, and it also ignores the affected-row count.
        /// </summary>
        public void ActualizaEstadoCompraExtornoRecaudo(string ticket)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_APROBACION_EXTORNO_RECAUDO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@TICKET", ticket);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ActualizaEstadoCompraExtornoRecaudo", "USP_APROBACION_EXTORNO_RECAUDO", ex.Message);
                throw (ex);
            }
            finally { cn.Close(); }
        }

        /// <summary>
        /// Returns the pending collections for one country as Recaudo objects, reading only the
        /// TICKET and NOMBRES columns. Any other property of Recaudo keeps its default. The list is
        /// created before the query, so a country with no pending rows yields an empty list, never
        /// null.
        /// </summary>
        public List<Recaudo> ListaPendientesRecaudo(string pais)
        {
            List<Recaudo> lista = new List<Recaudo>();
            SqlConnection cn = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PENDIENTES_RECAUDO", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // A CommandTimeout of 0 tells SqlCommand to wait without limit, so a slow
                // procedure blocks the caller instead of failing after the default 30 seconds.
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@PAIS", pais);

                cn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    Recaudo dato = new Recaudo();
                    // Calling ToString on a NULL column gives an empty string instead of throwing,
                    // so a missing ticket or name arrives as "".
                    dato.ticket = dr["TICKET"].ToString();
                    dato.nombres = dr["NOMBRES"].ToString();
                    lista.Add(dato);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ListaPendientesRecaudo", "USP_LISTA_PENDIENTES_RECAUDO", ex.Message);
                throw (ex);
            }
            finally { cn.Close(); }
            return lista;
        }

        /// <summary>
        /// Fetches the minimum purchase tiers for a package as MinimoCompra pairs of amount and
        /// points, one per result row, in the order the procedure returns them. The country is not
        /// a parameter: it is always sent as "01", so the caller cannot choose another one. Like
        /// the other list reader, it has no time limit and rethrows after logging.
        /// </summary>
        public List<MinimoCompra> MontoMinimoCompra(string idpackete)
        {
            List<MinimoCompra> lista = new List<MinimoCompra>();
            SqlConnection cn = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_CONSULTA_MINIMO_COMPRA", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@IDPACKETE", idpackete);
                cmd.Parameters.AddWithValue("@PAIS", "01");

                cn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    MinimoCompra dato = new MinimoCompra();
                    dato.monto = Convert.ToDouble(dr["MONTO"]);
                    dato.puntaje = Convert.ToDouble(dr["PUNTAJES"]);

                    lista.Add(dato);
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "MontoMinimoCompra", "USP_CONSULTA_MINIMO_COMPRA", ex.Message);
                throw (ex);
            }
            finally { cn.Close(); }
            return lista;
        }

        /// <summary>
        /// Returns the MSG column that USP_CONSULTA_MONTO_MINIMO_VD produces for a client and date,
        /// with the country fixed to "01", taking the value from the last row. It opens the
        /// scalar-lookup style used through Get_Count_Detail_Purchase. On failure it logs, keeps
        /// the message in errores and returns what it holds, which is "" unless a row was already
        /// read. Callers therefore cannot tell a failure from an empty message without checking
        /// errores.
        /// </summary>
        public string MontoMinimoVD(DateTime fecha, string idcliente)
        {
            SqlConnection conn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            string DESCUENTO = "";

            try
            {
                conn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_CONSULTA_MONTO_MINIMO_VD", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@FECHA", fecha);
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);
                cmd.Parameters.AddWithValue("@PAIS", "01");

                dr = null;

                conn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    DESCUENTO = Convert.ToString(dr["MSG"]);
                }
                // The reader is closed before leaving try, so the finally only has to handle the
                // connection and the command.
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "MontoMinimoVD", "USP_CONSULTA_MONTO_MINIMO_VD", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                // Close is called only when the connection actually reached Open, since a failure
                // before conn.Open() leaves it closed. Dispose then runs either way.
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
                cmd.Dispose();
            }
            return DESCUENTO;
        }

        /// <summary>
        /// Returns the DESCUENTO value that USP_CONSULTA_MONTO_PORCENTAJE_VD computes for a client,
        /// date and purchase amount, with the country fixed to "01". Example: if the procedure
        /// returns two rows with 5 and then 10, the loop leaves 10. With no rows the method returns
        /// 0. On a failure it also returns 0, or the last value read, and puts the error text in
        /// errores, so 0 alone does not tell "no discount" from a failed lookup.
        /// </summary>
        public double MontoPorcentajeVD(DateTime fecha, string idcliente, double montoCompra)
        {
            SqlConnection conn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            double DESCUENTO = 0;

            try
            {
                conn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_CONSULTA_MONTO_PORCENTAJE_VD", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@FECHA", fecha);
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);
                cmd.Parameters.AddWithValue("@MONTO", montoCompra);
                cmd.Parameters.AddWithValue("@PAIS", "01");

                dr = null;

                conn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    DESCUENTO = Convert.ToDouble(dr["DESCUENTO"]);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "MontoPorcentajeVD", "USP_CONSULTA_MONTO_PORCENTAJE_VD", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
                cmd.Dispose();
            }

            return DESCUENTO;
        }

        /// <summary>
        /// Counts a client's pending insurance entries through USP_CANT_PENDIENTES_SEGURO, taking
        /// CANTIDAD from the last row. No rows gives 0. A NULL count on the only row, or any other
        /// failure, also gives 0, after logging and setting errores.
        /// </summary>
        public int CantidadPendienteSeguros(string idcliente)
        {
            SqlConnection conn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            int CANT = 0;

            try
            {
                conn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_CANT_PENDIENTES_SEGURO", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);

                dr = null;

                conn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    CANT = Convert.ToInt32(dr["CANTIDAD"]);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "CantidadPendienteSeguros", "USP_CANT_PENDIENTES_SEGURO", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
                cmd.Dispose();
            }

            return CANT;
        }

        /// <summary>
        /// Same shape as CantidadPendienteSeguros, but for completed entries through
        /// USP_CANT_REALIZADAS_SEGURO. The two share the parameter, the column name and the
        /// zero-on-failure handling, so comparing their results cannot separate a failed lookup
        /// from a true zero without errores.
        /// </summary>
        public int CantidadRealizadasSeguros(string idcliente)
        {
            SqlConnection conn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            int CANT = 0;

            try
            {
                conn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_CANT_REALIZADAS_SEGURO", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);

                dr = null;

                conn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    CANT = Convert.ToInt32(dr["CANTIDAD"]);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "CantidadRealizadasSeguros", "USP_CANT_REALIZADAS_SEGURO", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
                cmd.Dispose();
            }

            return CANT;
        }

        /// <summary>
        /// Returns the Puntos_Disponibles value for a client from USP_PUNTOSDISPONIBLESBD_PROMO as
        /// a double. The last row wins, and 0 is returned when nothing is read or the call fails.
        /// Errors are logged under the label puntos_disponiblesBD, not the method name, which is
        /// the text to search for in the error log.
        /// </summary>
        public double PuntosDisponiblesBD(string idcliente)
        {

            SqlConnection conn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            double puntosDisponiblesBD = 0;

            try
            {
                conn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_PUNTOSDISPONIBLESBD_PROMO", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);

                dr = null;

                conn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    puntosDisponiblesBD = Convert.ToDouble(dr["Puntos_Disponibles"]);
                }
                dr.Close();




            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "puntos_disponiblesBD", "USP_PUNTOSDISPONIBLESBD_PROMO", ex.Message);

                errores = ex.Message;
            }
            finally
            {

                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
                cmd.Dispose();
            }


            return puntosDisponiblesBD;


        }

        public double PuntosDisponiblesBD2(string idcliente, int idperiodoEval)
        {

            SqlConnection conn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            double puntosDisponiblesBD = 0;

            try
            {
                conn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_PUNTOSDISPONIBLESBD2_PROMO", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);
                cmd.Parameters.AddWithValue("@IDPERIODO_EVAL", idperiodoEval);

                dr = null;

                conn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    puntosDisponiblesBD = Convert.ToDouble(dr["Puntos_Disponibles"]);
                }
                dr.Close();




            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "puntos_disponiblesBD2", "USP_PUNTOSDISPONIBLESBD2_PROMO", ex.Message);

                errores = ex.Message;
            }
            finally
            {

                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
                cmd.Dispose();
            }


            return puntosDisponiblesBD;


        }

        /// <summary>
        /// Returns the UnidadesProductoPromo count for a client from
        /// USP_UNIDADESSOLICITADASPRODUCTOBD_PROMO as an int, defaulting to 0 when there are no
        /// rows or the call fails. Convert.ToInt32 also throws if the column is NULL or holds a
        /// value outside the int range, and that too ends in the catch with the value held so far.
        /// </summary>
        public int UnidadesProductoPromoBD(string idcliente)
        {
            SqlConnection conn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            int valor = 0;

            try
            {
                conn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_UNIDADESSOLICITADASPRODUCTOBD_PROMO", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);

                dr = null;

                conn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    valor = Convert.ToInt32(dr["UnidadesProductoPromo"]);
                }
                dr.Close();




            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "UnidadesProductoPromo", "USP_UNIDADESSOLICITADASPRODUCTOBD_PROMO", ex.Message);

                errores = ex.Message;
            }
            finally
            {

                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
                cmd.Dispose();
            }


            return valor;




        }

        /// <summary>
        /// Per-product, per-period version of UnidadesProductoPromoBD. It adds the product and
        /// evaluation period, calls USP_UNIDADESSOLICITADASPRODUCTOBD_PROMO2 and reads the same
        /// UnidadesProductoPromo column, with the same zero default. Errors are logged under the
        /// label UnidadesProductoPromo, as in the other variant, so only the procedure name in the
        /// log tells the two apart.
        /// </summary>
        public int UnidadesProductoPromoBD2(string idcliente, string idproductoxpais, int idperiodoEval)
        {
            SqlConnection conn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            int valor = 0;

            try
            {
                conn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_UNIDADESSOLICITADASPRODUCTOBD_PROMO2", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Idcliente", idcliente);
                cmd.Parameters.AddWithValue("@Idproductoxpais", idproductoxpais);
                cmd.Parameters.AddWithValue("@IdperiodoEval", idperiodoEval);


                dr = null;

                conn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    valor = Convert.ToInt32(dr["UnidadesProductoPromo"]);
                }
                dr.Close();




            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "UnidadesProductoPromo", "USP_UNIDADESSOLICITADASPRODUCTOBD_PROMO2", ex.Message);

                errores = ex.Message;
            }
            finally
            {

                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
                cmd.Dispose();
            }


            return valor;




        }

        public string ObtenerLineaProducto(string idproductoxpais)
        {
            SqlConnection conn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            string idLinea = "";


            try
            {
                conn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_OBTENER_LINEA_IDPRODUCTO", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Idproducto", idproductoxpais);



                dr = null;

                conn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    idLinea = Convert.ToString(dr["idLinea"]);
                }
                dr.Close();




            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "IdLineaProductoPromo", "USP_OBTENER_LINEA_IDPRODUCTO", ex.Message);

                errores = ex.Message;
            }
            finally
            {

                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
                cmd.Dispose();
            }


            return idLinea;




        }

        /// <summary>
        /// Returns the MONTO reported by USP_MONTO_COMPRAS_PERIODO for a client. Only the client ID
        /// is sent, so any period logic lives in the procedure. The last row wins, and 0 covers no
        /// rows, a NULL amount and failures alike.
        /// </summary>
        public double MontoComprasPeriodo(string idcliente)
        {
            SqlConnection conn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            double MONTO = 0;

            try
            {
                conn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_MONTO_COMPRAS_PERIODO", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);

                dr = null;

                conn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    MONTO = Convert.ToDouble(dr["MONTO"]);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "MontoComprasPeriodo", "USP_MONTO_COMPRAS_PERIODO", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
                cmd.Dispose();
            }

            return MONTO;
        }

        /// <summary>
        /// Returns the integer val column from USP_VALIDACION_SEGURO_PERIODOS for a client. The
        /// meaning of each value is set by the procedure. A failure or an empty result also returns
        /// 0, so a 0 has to be read together with errores.
        /// </summary>
        public int ValidarSegurido_ComprasXperiodo(string idcliente)
        {
            SqlConnection conn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            int VALIDACION = 0;

            try
            {
                conn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("USP_VALIDACION_SEGURO_PERIODOS", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@IDCLIENTE", idcliente);

                dr = null;

                conn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    VALIDACION = Convert.ToInt32(dr["val"]);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "ValidarSegurido_ComprasXperiodo", "USP_VALIDACION_SEGURO_PERIODOS", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
                cmd.Dispose();
            }

            return VALIDACION;
        }

        /// <summary>
        /// Counts the detail lines recorded for a purchase ticket through
        /// GET_COUNT_PURCHASE_DETAIL_BY_TICKET. It follows the same log, keep-in-errores and
        /// return-what-was-read handling as the lookups above.
        /// </summary>
        public int Get_Count_Detail_Purchase(string ticket)
        {
            SqlConnection conn = null;
            SqlCommand cmd = null;
            SqlDataReader dr = null;
            int MONTO = 0;

            try
            {
                conn = Conexion.getInstance().Conectar();

                cmd = new SqlCommand("GET_COUNT_PURCHASE_DETAIL_BY_TICKET", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@TICKET", ticket);

                dr = null;

                conn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Convert.ToString turns a NULL CNT into "", which maps to 0 instead of
                    // letting Convert.ToInt32 throw. Example: CNT NULL gives 0, CNT 3 gives 3, and
                    // no row at all leaves the initial 0.
                    MONTO = Convert.ToString(dr["CNT"]) == "" ? 0 : Convert.ToInt32(dr["CNT"]);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "Get_Count_Detail_Purchase", "GET_COUNT_PURCHASE_DETAIL_BY_TICKET", ex.Message);
                errores = ex.Message;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
                conn.Dispose();
                cmd.Dispose();
            }

            return MONTO;
        }

        /// <summary>
        /// Reads the ADITIONAL_NOTE text for a ticket into a Data_Delivery_VD_For_Note, filling
        /// only aditionalNote. The object is created up front, so a ticket with no rows returns an
        /// instance whose note keeps its default. It runs with no command timeout and rethrows
        /// after logging.
        /// </summary>
        public Data_Delivery_VD_For_Note GetDataDeliveryForNote(string ticket)
        {
            Data_Delivery_VD_For_Note data = new Data_Delivery_VD_For_Note();
            SqlConnection cn = null;
            SqlDataReader dr = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_GET_DATA_DELIVERY_VD_FOR_NOTE", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@TICKET", ticket);

                cn.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    data.aditionalNote = dr["ADITIONAL_NOTE"].ToString();
                }
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "GetDataDeliveryForNote", "USP_GET_DATA_DELIVERY_VD_FOR_NOTE", ex.Message);
                throw (ex);
            }
            finally { cn.Close(); }
            return data;
        }

        /// <summary>
        /// Prices a delivery from the department, province, district and order weight held in data,
        /// returning Precio_Delivery from the last row, or 0 when the procedure returns nothing.
        /// The connection comes from a different factory than Conexion, yet errors are still logged
        /// through Conexion.RegistrarError before being rethrown.
        /// </summary>
        public double GetPriceDeliveryVD(Modelos.Cliente.Data_For_Delivery_Calculation data)
        {
            SqlConnection connection = null;
            SqlDataReader dr = null;
            double valor = 0;

            try
            {
                connection = GarveLor.Dapper.Connection.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_GET_PRICE_DELIVERY_FOR_VD", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@dep", data.departamento);
                cmd.Parameters.AddWithValue("@prov", data.provincia);
                cmd.Parameters.AddWithValue("@dist", data.distrito);
                cmd.Parameters.AddWithValue("@peso_pedido", data.peso);

                connection.Open();
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    valor = Convert.ToDouble(dr["Precio_Delivery"]);
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "GetPriceDeliveryVD", "USP_GET_PRICE_DELIVERY_FOR_VD", ex.Message);
                throw (ex);
            }
            finally
            {
                // This finally both closes and disposes the connection, closing only if it reached
                // Open, as the scalar lookups do.
                if (connection.State == ConnectionState.Open)
                {
                    connection.Close();
                }
                connection.Dispose();
            }
            return valor;
        }

        /// <summary>
        /// Stores the delivery address and ubigeo for a ticket through
        /// USP_REGISTER_DIRECTION_DELIVERY, reading all three values from the DirectionDelivery
        /// object. It returns nothing and rethrows after logging.
        /// </summary>
        public void RegistroDireccionDelivery(DirectionDelivery data)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTER_DIRECTION_DELIVERY", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@TICKET", data.ticket);
                cmd.Parameters.AddWithValue("@DIRECCION_DELIVERY", data.direccion);
                cmd.Parameters.AddWithValue("@UBIGEO", data.ubigeo);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "RegistroDireccionDelivery", "USP_REGISTER_DIRECTION_DELIVERY", ex.Message);
                throw (ex);
            }
            finally { cn.Close(); }
        }

        public void UpdatePaymenteMethodPurchase(string ticket, string paymentMethod)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("UpdatePaymenteMethodPurchase", cn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@Ticket", ticket);
                cmd.Parameters.AddWithValue("@PaymentMethod", paymentMethod);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Conexion.getInstance().RegistrarError("CompraDatos", "RegistroDireccionDelivery", "UpdatePaymenteMethodPurchase", ex.Message);
                throw (ex);
            }
            finally { cn.Close(); }
        }
    }
}
