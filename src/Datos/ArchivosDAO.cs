/*
 * Calls stored procedures for promotion and prize PDFs, banner and popup images, information and
 * marketing documents, collection (recaudo) files and logistics reports. Reads map each result row
 * onto a model object, and writes send model fields or plain arguments as named parameters. Each
 * method gets a SqlConnection from Conexion.getInstance().Conectar(), builds a StoredProcedure
 * command, adds parameters with AddWithValue, opens, executes, and closes in finally. On an
 * exception it passes the class name, a method name, the procedure name and the message to
 * Conexion's RegistrarError, then rethrows, so callers still see the failure. The only state
 * shared between calls is the static singleton reference.
 */
using Modelos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using static Modelos.ArchivosPDF;
using static Modelos.Model_ReporteLogistico;

namespace Datos
{
    /// <summary>
    /// Holds no per-call data; every method opens and closes its own connection, so one instance
    /// can serve any number of callers in sequence.
    /// </summary>
    public class ArchivosDAO
    {
        /// <summary>
        /// The shared instance handed out by getInstance; it stays null until the first getInstance
        /// call.
        /// </summary>
        private static ArchivosDAO daoArchivos;
        /// <summary>
        /// Private so that the only way to obtain an ArchivosDAO is through getInstance.
        /// </summary>
        private ArchivosDAO()
        {
        }

        /// <summary>
        /// Returns the shared instance, creating it on first use; every later call returns the same
        /// reference.
        /// </summary>
        public static ArchivosDAO getInstance()
        {
            // The check runs on every call, but construction happens only while the field is still
            // null.
            if (daoArchivos == null)
            {
                daoArchivos = new ArchivosDAO();
            }
            return daoArchivos;
        }


        /// <summary>
        /// Runs USP_LISTA_PROMOCIONES_PDF without parameters and turns each row into an
        /// ArchivosPDF, keeping the order the procedure returns. A result with no rows gives an
        /// empty list, not null.
        /// </summary>
        public List<Modelos.ArchivosPDF> ListarPromocionesPDF()
        {
            List<Modelos.ArchivosPDF> response = new List<Modelos.ArchivosPDF>();
            // Declared before the try so that the finally block can close it.
            SqlConnection cn = null;
            SqlDataReader lector = null;
            try
            {
                // Open is called further down, so the connection is expected to come back from
                // Conectar not yet open.
                cn = Conexion.getInstance().Conectar();
                // Building the command needs no open connection; parameters, when a method has
                // any, are attached before Open for the same reason.
                SqlCommand cmd = new SqlCommand("USP_LISTA_PROMOCIONES_PDF", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // A failure to reach the server throws here and goes through the same catch and
                // log path as a failing procedure.
                cn.Open();
                // The reader works only while the connection is open, so every row is consumed
                // inside the try before finally closes it.
                lector = cmd.ExecuteReader();
                // Read returns false once rows run out; each true pass builds a separate item, so
                // list entries never share an object.
                while (lector.Read())
                {
                    ArchivosPDF item = new ArchivosPDF();
                    // Convert.ToInt32 throws on a DBNull ID_DATOS, aborting the whole list; the
                    // string columns below use ToString, which turns DBNull into an empty string
                    // instead.
                    item.ID_DATOS = Convert.ToInt32(lector["ID_DATOS"]);
                    // The promotion name comes from NOMBRE_PROMO; the prize listings fill the same
                    // Nombre property from NOMBRE_PREMIO.
                    item.Nombre = lector["NOMBRE_PROMO"].ToString();
                    item.Vigencia = lector["VIGENCIA"].ToString();
                    item.Archivo = lector["ARCHIVO"].ToString();
                    item.Pais = lector["PAIS"].ToString();
                    // CodPais comes from the column named Codigo, while Pais holds the PAIS
                    // column, so each item carries both forms of the country.
                    item.CodPais = lector["Codigo"].ToString();
                    response.Add(item);
                }
            }
            catch (Exception mensaje)
            {
                // Arguments are class name, method name, procedure name and exception message, in
                // that order, as in every other catch of this class.
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ListarPromocionesPDF", "USP_LISTA_PROMOCIONES_PDF", mensaje.Message);

                // Because the exception propagates, the caller never receives a partial list; rows
                // read before the failure are discarded.
                throw mensaje;
            }
            finally
            {
                // Runs on success and on failure, so the connection is released either way.
                cn.Close();
            }
            // Reached only when every row was read without error.
            return response;
        }

        public List<Modelos.ArchivosPDF> ListarPromocionesPDF_Pais(string pais)
        {
            List<Modelos.ArchivosPDF> response = new List<Modelos.ArchivosPDF>();
            SqlConnection cn = null;
            SqlDataReader lector = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                // The object initializer sets CommandType in the same statement that creates the
                // command.
                SqlCommand cmd = new SqlCommand("USP_LISTA_PROMOCIONES_PDF_PAIS", cn) { CommandType = CommandType.StoredProcedure };
                // AddWithValue infers the SQL type from the CLR type, so a string argument goes as
                // nvarchar.
                cmd.Parameters.AddWithValue("@PAIS", pais);
                cn.Open();
                lector = cmd.ExecuteReader();
                while (lector.Read())
                {
                    ArchivosPDF item = new ArchivosPDF();
                    // A DBNull ID here also throws and aborts the filtered list.
                    item.ID_DATOS = Convert.ToInt32(lector["ID_DATOS"]);
                    item.Nombre = lector["NOMBRE_PROMO"].ToString();
                    item.Vigencia = lector["VIGENCIA"].ToString();
                    item.Archivo = lector["ARCHIVO"].ToString();
                    item.Pais = lector["PAIS"].ToString();
                    item.CodPais = lector["Codigo"].ToString();
                    response.Add(item);
                }
            }
            catch (Exception mensaje)
            {
                // The method name recorded here is ListarPromocionesPDF, the same as the
                // unfiltered listing, so the procedure name is what separates the two in error
                // entries.
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ListarPromocionesPDF", "USP_LISTA_PROMOCIONES_PDF_PAIS", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                // Closed in finally exactly as in the unfiltered listing.
                cn.Close();
            }
            return response;
        }


        /// <summary>
        /// Inserts a promotion by sending name, validity, file and country as strings to
        /// USP_REGISTRAR_PROMOCIONES_PDF. Nothing is returned, so the caller gets no new ID back;
        /// it has to list again to see one.
        /// </summary>
        public void RegistroPromocionPDF(string nombre, string vigencia, string archivo, string pais)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRAR_PROMOCIONES_PDF", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@NOMBRE_PROMO", nombre);
                // Vigencia is passed as the caller's string, with no parsing or format check in
                // this method.
                cmd.Parameters.AddWithValue("@VIGENCIA", vigencia);
                // Only the Archivo value is stored with the record; this method writes no file
                // itself.
                cmd.Parameters.AddWithValue("@ARCHIVO", archivo);
                cmd.Parameters.AddWithValue("@PAIS", pais);
                cn.Open();
                // The affected-row count from ExecuteNonQuery is discarded, so the call returns
                // normally whenever the procedure itself raises no error.
                cmd.ExecuteNonQuery();
            }
            catch (Exception mensaje)
            {
                // Logged under RegistroPromocionPDF and its procedure before the exception is
                // rethrown to the caller.
                Conexion.getInstance().RegistrarError("ArchivosDAO", "RegistroPromocionPDF", "USP_REGISTRAR_PROMOCIONES_PDF", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Updates the promotion whose ID equals IdDatos. The argument order differs from
        /// RegistroPromocionPDF: IdDatos comes fourth and country last, so callers must follow this
        /// signature rather than the insert's.
        /// </summary>
        public void ActualizarPromocionPDF(string nombre, string vigencia, string archivo, int IdDatos, string pais)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_PROMOCIONES_PDF", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@NOMBRE_PROMO", nombre);
                cmd.Parameters.AddWithValue("@VIGENCIA", vigencia);
                cmd.Parameters.AddWithValue("@ARCHIVO", archivo);
                // IdDatos is an int, so AddWithValue sends it as int; all other parameters here
                // are strings.
                cmd.Parameters.AddWithValue("@ID_DATOS", IdDatos);
                cmd.Parameters.AddWithValue("@PAIS", pais);
                cn.Open();
                // If no row has that ID, the update still completes without an exception, because
                // the row count is not checked.
                cmd.ExecuteNonQuery();
            }
            catch (Exception mensaje)
            {

                // Logged under ActualizarPromocionPDF before rethrowing.
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ActualizarPromocionPDF", "USP_ACTUALIZAR_PROMOCIONES_PDF", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
        }


        /// <summary>
        /// Prize counterpart of ListarPromocionesPDF: it fills the same ArchivosPDF model and only
        /// the name column differs.
        /// </summary>
        public List<Modelos.ArchivosPDF> ListarPremiosPDF()
        {
            List<Modelos.ArchivosPDF> response = new List<Modelos.ArchivosPDF>();
            SqlConnection cn = null;
            SqlDataReader lector = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PREMIOS_PDF", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                lector = cmd.ExecuteReader();
                while (lector.Read())
                {
                    ArchivosPDF item = new ArchivosPDF();
                    item.ID_DATOS = Convert.ToInt32(lector["ID_DATOS"]);
                    // NOMBRE_PREMIO fills Nombre, so promotion and prize items look the same to
                    // callers.
                    item.Nombre = lector["NOMBRE_PREMIO"].ToString();
                    item.Vigencia = lector["VIGENCIA"].ToString();
                    item.Archivo = lector["ARCHIVO"].ToString();
                    item.Pais = lector["PAIS"].ToString();
                    // CodPais again comes from the Codigo column.
                    item.CodPais = lector["Codigo"].ToString();
                    response.Add(item);
                }
            }
            catch (Exception mensaje)
            {
                // Logged under ListarPremiosPDF with the unfiltered procedure name.
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ListarPremiosPDF", "USP_LISTA_PREMIOS_PDF", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
            return response;
        }

        public List<Modelos.ArchivosPDF> ListarPremiosPDF_Pais(string pais)
        {
            List<Modelos.ArchivosPDF> response = new List<Modelos.ArchivosPDF>();
            SqlConnection cn = null;
            SqlDataReader lector = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_PREMIOS_PDF_PAIS", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@PAIS", pais);
                cn.Open();
                lector = cmd.ExecuteReader();
                while (lector.Read())
                {
                    ArchivosPDF item = new ArchivosPDF();
                    // A DBNull ID throws here, as in the unfiltered prize list.
                    item.ID_DATOS = Convert.ToInt32(lector["ID_DATOS"]);
                    item.Nombre = lector["NOMBRE_PREMIO"].ToString();
                    item.Vigencia = lector["VIGENCIA"].ToString();
                    item.Archivo = lector["ARCHIVO"].ToString();
                    item.Pais = lector["PAIS"].ToString();
                    item.CodPais = lector["Codigo"].ToString();
                    response.Add(item);
                }
            }
            catch (Exception mensaje)
            {
                // The method name recorded is ListarPremiosPDF, shared with the unfiltered prize
                // list; the procedure name tells them apart.
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ListarPremiosPDF", "USP_LISTA_PREMIOS_PDF_PAIS", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
            return response;
        }


        public void RegistroPremioPDF(string nombre, string vigencia, string archivo, string pais)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRAR_PREMIOS_PDF", cn) { CommandType = CommandType.StoredProcedure };
                // The parameter name must match the procedure's declared name exactly, or SQL
                // Server reports an unexpected parameter.
                cmd.Parameters.AddWithValue("@NOMBRE_PREMIO", nombre);
                cmd.Parameters.AddWithValue("@VIGENCIA", vigencia);
                cmd.Parameters.AddWithValue("@ARCHIVO", archivo);
                cmd.Parameters.AddWithValue("@PAIS", pais);
                cn.Open();
                // The row count is ignored here too.
                cmd.ExecuteNonQuery();
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "RegistroPremioPDF", "USP_REGISTRAR_PREMIOS_PDF", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Updates a prize by IdDatos with the same argument order as ActualizarPromocionPDF: name,
        /// validity, file, ID, country.
        /// </summary>
        public void ActualizarPremioPDF(string nombre, string vigencia, string archivo, int IdDatos, string pais)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_PREMIOS_PDF", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@NOMBRE_PREMIO", nombre);
                cmd.Parameters.AddWithValue("@VIGENCIA", vigencia);
                cmd.Parameters.AddWithValue("@ARCHIVO", archivo);
                // IdDatos selects the row; it is the only int parameter in this call.
                cmd.Parameters.AddWithValue("@ID_DATOS", IdDatos);
                cmd.Parameters.AddWithValue("@PAIS", pais);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception mensaje)
            {
                // Logged under ActualizarPremioPDF before rethrowing.
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ActualizarPremioPDF", "USP_ACTUALIZAR_PREMIOS_PDF", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
        }


        /// <summary>
        /// Lists every banner image with its page type and four audience flags, taken from
        /// TC_SOCIO, TC_C_INTELIGENTE, TC_CONSULTOR and TC_CONSULTOR_MLM.
        /// </summary>
        public List<Modelos.ArchivosPDF.ImagenesBanners> ListarImagenesBanners()
        {
            List<Modelos.ArchivosPDF.ImagenesBanners> response = new List<Modelos.ArchivosPDF.ImagenesBanners>();
            SqlConnection cn = null;
            SqlDataReader lector = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_BANNERS_IMAGENES", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                lector = cmd.ExecuteReader();
                while (lector.Read())
                {
                    Modelos.ArchivosPDF.ImagenesBanners item = new Modelos.ArchivosPDF.ImagenesBanners();
                    item.ID_DATOS = Convert.ToInt32(lector["ID_DATOS"]);
                    // The banner name comes from NOMBRE_BANNER.
                    item.Nombre = lector["NOMBRE_BANNER"].ToString();
                    item.Archivo = lector["ARCHIVO"].ToString();
                    item.CodPais = lector["Codigo"].ToString();
                    item.Pais = lector["PAIS"].ToString();
                    // TYPE_PAGE is kept as text exactly as stored; no value is checked here.
                    item.TipoPagina = lector["TYPE_PAGE"].ToString();
                    // Convert.ToBoolean accepts a bit value or a number; 0 gives false and any
                    // other number gives true, so 1 gives true. A DBNull in any of the four flag
                    // columns throws and aborts the whole listing.
                    item.Socio = Convert.ToBoolean(lector["TC_SOCIO"]);
                    item.Inteligente = Convert.ToBoolean(lector["TC_C_INTELIGENTE"]);
                    item.Consultor = Convert.ToBoolean(lector["TC_CONSULTOR"]);
                    item.ConsultorMLM = Convert.ToBoolean(lector["TC_CONSULTOR_MLM"]);
                    response.Add(item);
                }
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ListarImagenesBanners", "USP_LISTA_BANNERS_IMAGENES", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
            return response;
        }

        /// <summary>
        /// Country-filtered banners. Only ID, name, file, country code and country are read, so
        /// TipoPagina and the four flags keep whatever initial values the model gives them in these
        /// items.
        /// </summary>
        public List<Modelos.ArchivosPDF.ImagenesBanners> ListarImagenesBannersPais(string pais)
        {
            List<Modelos.ArchivosPDF.ImagenesBanners> response = new List<Modelos.ArchivosPDF.ImagenesBanners>();
            SqlConnection cn = null;
            SqlDataReader lector = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_BANNERS_IMAGENES_PAIS", cn) { CommandType = CommandType.StoredProcedure };
                // The country string is sent as @PAIS; the procedure decides which banners match.
                cmd.Parameters.AddWithValue("@PAIS", pais);
                cn.Open();
                lector = cmd.ExecuteReader();
                while (lector.Read())
                {
                    Modelos.ArchivosPDF.ImagenesBanners item = new Modelos.ArchivosPDF.ImagenesBanners();
                    item.ID_DATOS = Convert.ToInt32(lector["ID_DATOS"]);
                    item.Nombre = lector["NOMBRE_BANNER"].ToString();
                    item.Archivo = lector["ARCHIVO"].ToString();
                    item.CodPais = lector["Codigo"].ToString();
                    item.Pais = lector["PAIS"].ToString();
                    response.Add(item);
                }
            }
            catch (Exception mensaje)
            {
                // Recorded with the method name ListarImagenesBanners; the procedure name
                // USP_LISTA_BANNERS_IMAGENES_PAIS marks it as the filtered call.
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ListarImagenesBanners", "USP_LISTA_BANNERS_IMAGENES_PAIS", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
            return response;
        }


        /// <summary>
        /// Inserts a banner from a model object. Datos.ID_DATOS is not sent, so the insert takes no
        /// ID from the caller. A null Datos throws at the first property read, inside the try, so
        /// it is logged and rethrown like any database error.
        /// </summary>
        public void RegistroImagenBanner(Modelos.ArchivosPDF.ImagenesBanners Datos)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRAR_BANNERS_IMAGENES", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@NOMBRE_BANNER", Datos.Nombre);
                cmd.Parameters.AddWithValue("@ARCHIVO", Datos.Archivo);
                cmd.Parameters.AddWithValue("@PAIS", Datos.Pais);
                // TipoPagina is sent as given, as is every other field here.
                cmd.Parameters.AddWithValue("@TYPE_PAGE", Datos.TipoPagina);
                // The four flags are bools, which AddWithValue sends as bit parameters.
                cmd.Parameters.AddWithValue("@TC_SOCIO", Datos.Socio);
                cmd.Parameters.AddWithValue("@TC_C_INTELIGENTE", Datos.Inteligente);
                cmd.Parameters.AddWithValue("@TC_CONSULTOR", Datos.Consultor);
                cmd.Parameters.AddWithValue("@TC_CONSULTOR_MLM", Datos.ConsultorMLM);
                cn.Open();
                // The row count is discarded; a successful return does not confirm that a row was
                // added.
                cmd.ExecuteNonQuery();
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "RegistroImagenBanner", "USP_REGISTRAR_BANNERS_IMAGENES", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
        }


        public void RegistroVoucher(int idPedido, string voucher)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_VOUCHER_PDF", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@IDSOLICITUD", idPedido);
                // No check on the voucher string happens here; an empty string is sent as is.
                cmd.Parameters.AddWithValue("@VOUCHER", voucher);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception mensaje)
            {
                // Logged under RegistroVoucher with USP_REGISTRO_VOUCHER_PDF.
                Conexion.getInstance().RegistrarError("ArchivosDAO", "RegistroVoucher", "USP_REGISTRO_VOUCHER_PDF", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
        }


        public void ActualizarImagenBanner(Modelos.ArchivosPDF.ImagenesBanners Datos)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_BANNERS_IMAGENES", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@NOMBRE_BANNER", Datos.Nombre);
                cmd.Parameters.AddWithValue("@ARCHIVO", Datos.Archivo);
                // ID_DATOS is the field that RegistroImagenBanner leaves out; here it identifies
                // the row.
                cmd.Parameters.AddWithValue("@ID_DATOS", Datos.ID_DATOS);
                cmd.Parameters.AddWithValue("@PAIS", Datos.Pais);
                cmd.Parameters.AddWithValue("@TYPE_PAGE", Datos.TipoPagina);
                cmd.Parameters.AddWithValue("@TC_SOCIO", Datos.Socio);
                cmd.Parameters.AddWithValue("@TC_C_INTELIGENTE", Datos.Inteligente);
                cmd.Parameters.AddWithValue("@TC_CONSULTOR", Datos.Consultor);
                cmd.Parameters.AddWithValue("@TC_CONSULTOR_MLM", Datos.ConsultorMLM);
                cn.Open();
                // The row count is ignored, so an ID that matches nothing raises no error.
                cmd.ExecuteNonQuery();
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ActualizarImagenBanner", "USP_ACTUALIZAR_BANNERS_IMAGENES", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Deletes a banner by ID through USP_ELIMINAR_BANNERS_IMAGENES; an ID that matches nothing
        /// raises no error here, because the row count is ignored.
        /// </summary>
        public void EliminarImagenBanner(int IdDatos)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ELIMINAR_BANNERS_IMAGENES", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@ID_DATOS", IdDatos);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception mensaje)
            {

                // Logged under EliminarImagenBanner before rethrowing.
                Conexion.getInstance().RegistrarError("ArchivosDAO", "EliminarImagenBanner", "USP_ELIMINAR_BANNERS_IMAGENES", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
        }


        /// <summary>
        /// Lists information documents: the name comes from NOMBRE_ARCHIVO, and TIPO_ARCHIVO and
        /// CODIGO_CLASS are kept as text alongside country and country code.
        /// </summary>
        public List<Modelos.ArchivosPDF.DocumentosInformacion> ListarDocumentosInformacion()
        {
            List<Modelos.ArchivosPDF.DocumentosInformacion> response = new List<Modelos.ArchivosPDF.DocumentosInformacion>();
            SqlConnection cn = null;
            SqlDataReader lector = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_DOCUMENTOS_INFORMACION", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                lector = cmd.ExecuteReader();
                while (lector.Read())
                {
                    Modelos.ArchivosPDF.DocumentosInformacion item = new Modelos.ArchivosPDF.DocumentosInformacion();
                    item.ID_DATOS = Convert.ToInt32(lector["ID_DATOS"]);
                    item.Nombre = lector["NOMBRE_ARCHIVO"].ToString();
                    item.Archivo = lector["ARCHIVO"].ToString();
                    // TipoArchivo is plain text as stored; a DBNull becomes an empty string.
                    item.TipoArchivo = lector["TIPO_ARCHIVO"].ToString();
                    // CodigoClass is copied as text; nothing here reads or checks it.
                    item.CodigoClass = lector["CODIGO_CLASS"].ToString();
                    item.Pais = lector["PAIS"].ToString();
                    item.CodPais = lector["Codigo"].ToString();
                    response.Add(item);
                }
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ListarDocumentosInformacion", "USP_LISTA_DOCUMENTOS_INFORMACION", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
            return response;
        }

        public List<Modelos.ArchivosPDF.DocumentosInformacion> ListarDocumentosInformacionPais(string pais)
        {
            List<Modelos.ArchivosPDF.DocumentosInformacion> response = new List<Modelos.ArchivosPDF.DocumentosInformacion>();
            SqlConnection cn = null;
            SqlDataReader lector = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_DOCUMENTOS_INFORMACION_PAIS", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@PAIS", pais);
                cn.Open();
                lector = cmd.ExecuteReader();
                while (lector.Read())
                {
                    Modelos.ArchivosPDF.DocumentosInformacion item = new Modelos.ArchivosPDF.DocumentosInformacion();
                    item.ID_DATOS = Convert.ToInt32(lector["ID_DATOS"]);
                    item.Nombre = lector["NOMBRE_ARCHIVO"].ToString();
                    item.Archivo = lector["ARCHIVO"].ToString();
                    item.TipoArchivo = lector["TIPO_ARCHIVO"].ToString();
                    item.CodigoClass = lector["CODIGO_CLASS"].ToString();
                    item.Pais = lector["PAIS"].ToString();
                    item.CodPais = lector["Codigo"].ToString();
                    response.Add(item);
                }
            }
            catch (Exception mensaje)
            {
                // The method name recorded is ListarDocumentosInformacion, shared with the
                // unfiltered list; the procedure name differs.
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ListarDocumentosInformacion", "USP_LISTA_DOCUMENTOS_INFORMACION_PAIS", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
            return response;
        }


        /// <summary>
        /// Inserts an information document from five strings: name, file, file type, class code and
        /// country. No ID is sent or returned.
        /// </summary>
        public void RegistroDocumentosInformacion(string nombre, string archivo, string tipoArchivo, string codigoClass, string pais)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRAR_DOCUMENTOS_INFORMACION", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@NOMBRE_ARCHIVO", nombre);
                cmd.Parameters.AddWithValue("@ARCHIVO", archivo);
                cmd.Parameters.AddWithValue("@TIPO_ARCHIVO", tipoArchivo);
                // codigoClass is sent as the caller's string, with no check.
                cmd.Parameters.AddWithValue("@CODIGO_CLASS", codigoClass);
                cmd.Parameters.AddWithValue("@PAIS", pais);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "RegistroDocumentosInformacion", "USP_REGISTRAR_DOCUMENTOS_INFORMACION", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Updates an information document. IdDatos is the fifth argument, between the class code
        /// and the country, so the order differs from the insert.
        /// </summary>
        public void ActualizarDocumentosInformacion(string nombre, string archivo, string tipoArchivo, string codigoClass, int IdDatos, string pais)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_DOCUMENTOS_INFORMACION", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@NOMBRE_ARCHIVO", nombre);
                cmd.Parameters.AddWithValue("@ARCHIVO", archivo);
                cmd.Parameters.AddWithValue("@TIPO_ARCHIVO", tipoArchivo);
                cmd.Parameters.AddWithValue("@CODIGO_CLASS", codigoClass);
                // IdDatos selects the row to change.
                cmd.Parameters.AddWithValue("@ID_DATOS", IdDatos);
                cmd.Parameters.AddWithValue("@PAIS", pais);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ActualizarDocumentosInformacion", "USP_ACTUALIZAR_DOCUMENTOS_INFORMACION", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
        }


        /// <summary>
        /// Deletes an information document by ID; the row count is ignored, so an unknown ID raises
        /// nothing.
        /// </summary>
        public void EliminarDocumentosInformacion(int IdDatos)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ELIMINAR_DOCUMENTOS_INFORMACION", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@ID_DATOS", IdDatos);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "EliminarDocumentosInformacion", "USP_ELIMINAR_DOCUMENTOS_INFORMACION", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
        }



        /// <summary>
        /// Lists marketing documents by reading only ID, NOMBRE, ARCHIVO and TIPO_ARCHIVO.
        /// CodigoClass and the package flags are not read here; ListarDetallesDocumentosMarketing
        /// supplies them for one document at a time.
        /// </summary>
        public List<Modelos.ArchivosPDF.DocumentosMarketing> ListarDocumentosMarketing()
        {
            List<Modelos.ArchivosPDF.DocumentosMarketing> response = new List<Modelos.ArchivosPDF.DocumentosMarketing>();
            SqlConnection cn = null;
            SqlDataReader lector = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_DOCUMENTOS_MARKETING", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                lector = cmd.ExecuteReader();
                while (lector.Read())
                {
                    Modelos.ArchivosPDF.DocumentosMarketing item = new Modelos.ArchivosPDF.DocumentosMarketing();
                    item.ID_DATOS = Convert.ToInt32(lector["ID_DATOS"]);
                    // This listing reads a column named NOMBRE, unlike the NOMBRE_ARCHIVO column
                    // used for information documents.
                    item.Nombre = lector["NOMBRE"].ToString();
                    item.Archivo = lector["ARCHIVO"].ToString();
                    item.TipoArchivo = lector["TIPO_ARCHIVO"].ToString();
                    response.Add(item);
                }
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ListarDocumentosMarketing", "USP_LISTA_DOCUMENTOS_MARKETING", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
            return response;
        }

        /// <summary>
        /// Returns the package visibility of one document by ID. Items carry CodigoClass and twelve
        /// flags but not ID_DATOS, Nombre or Archivo, so a screen needing both the document and its
        /// flags combines this with ListarDocumentosMarketing. Every row returned is added to the
        /// list.
        /// </summary>
        public List<Modelos.ArchivosPDF.DocumentosMarketing> ListarDetallesDocumentosMarketing(int idDatos)
        {
            List<Modelos.ArchivosPDF.DocumentosMarketing> response = new List<Modelos.ArchivosPDF.DocumentosMarketing>();
            SqlConnection cn = null;
            SqlDataReader lector = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_DETALLES_MARKETING", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@ID_DATOS", idDatos);
                cn.Open();
                lector = cmd.ExecuteReader();
                while (lector.Read())
                {
                    Modelos.ArchivosPDF.DocumentosMarketing item = new Modelos.ArchivosPDF.DocumentosMarketing();
                    // CodigoClass is the only text column read in this method.
                    item.CodigoClass = lector["CODIGO_CLASS"].ToString();
                    // Each flag goes through Convert.ToBoolean; a DBNull in any of the twelve
                    // columns throws and aborts the call.
                    item.Paq_Basico = Convert.ToBoolean(lector["PAQ_BASICO"]);
                    item.Paq_Profesional = Convert.ToBoolean(lector["PAQ_PROFESIONAL"]);
                    item.Paq_Empresarial = Convert.ToBoolean(lector["PAQ_EMPRESARIAL"]);
                    item.Paq_Millonario = Convert.ToBoolean(lector["PAQ_MILLONARIO"]);
                    item.Paq_Imperial = Convert.ToBoolean(lector["PAQ_IMPERIAL"]);
                    // The columns CONSULTOR, C_INTELIGENTE, CONSULTOR_MLM and NETWORKER have no
                    // PAQ_ prefix, although the model properties do.
                    item.Paq_Consultor = Convert.ToBoolean(lector["CONSULTOR"]);
                    item.Paq_C_Inteligente = Convert.ToBoolean(lector["C_INTELIGENTE"]);
                    // PAQ_20, PAQ_25 and PAQ_30 are read as plain booleans like the named
                    // packages.
                    item.Paq_20 = Convert.ToBoolean(lector["PAQ_20"]);
                    item.Paq_25 = Convert.ToBoolean(lector["PAQ_25"]);
                    item.Paq_30 = Convert.ToBoolean(lector["PAQ_30"]);
                    item.Paq_ConsultorMLM = Convert.ToBoolean(lector["CONSULTOR_MLM"]);
                    item.Paq_Networker = Convert.ToBoolean(lector["NETWORKER"]);
                    response.Add(item);
                }
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ListarDetallesDocumentosMarketing", "USP_LISTA_DETALLES_MARKETING", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
            return response;
        }


        public List<Modelos.ArchivosPDF.DocumentosMarketing> ListarDocumentosMarketingSocios(string paquete)
        {
            List<Modelos.ArchivosPDF.DocumentosMarketing> response = new List<Modelos.ArchivosPDF.DocumentosMarketing>();
            SqlConnection cn = null;
            SqlDataReader lector = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_DOC_MARKETING_X_PAQUETE", cn) { CommandType = CommandType.StoredProcedure };
                // The package is sent as the caller's text, with no mapping to the twelve flag
                // names in this method.
                cmd.Parameters.AddWithValue("@PAQUETE", paquete);
                cn.Open();
                lector = cmd.ExecuteReader();
                while (lector.Read())
                {
                    Modelos.ArchivosPDF.DocumentosMarketing item = new Modelos.ArchivosPDF.DocumentosMarketing();
                    item.ID_DATOS = Convert.ToInt32(lector["ID_DATOS"]);
                    item.Nombre = lector["NOMBRE"].ToString();
                    item.Archivo = lector["ARCHIVO"].ToString();
                    item.TipoArchivo = lector["TIPO_ARCHIVO"].ToString();
                    item.CodigoClass = lector["CODIGO_CLASS"].ToString();
                    response.Add(item);
                }
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ListarDocumentosMarketingSocios", "USP_LISTA_DOC_MARKETING_X_PAQUETE", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
            return response;
        }


        /// <summary>
        /// Inserts a marketing document with all twelve package flags. The parameter names mirror
        /// the columns read in ListarDetallesDocumentosMarketing, so a new package flag has to be
        /// added to this method, ActualizarDocumentosMarketing and that listing alike.
        /// </summary>
        public void RegistroDocumentosMarketing(Modelos.ArchivosPDF.DocumentosMarketing objDatos)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_DOCUMENTOS_MARKETING", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@NOMBRE", objDatos.Nombre);
                cmd.Parameters.AddWithValue("@ARCHIVO", objDatos.Archivo);
                cmd.Parameters.AddWithValue("@TIPO_ARCHIVO", objDatos.TipoArchivo);
                cmd.Parameters.AddWithValue("@CODIGO_CLASS", objDatos.CodigoClass);
                // Each flag is a bool, sent as a bit parameter.
                cmd.Parameters.AddWithValue("@PAQ_BASICO", objDatos.Paq_Basico);
                cmd.Parameters.AddWithValue("@PAQ_PROFESIONAL", objDatos.Paq_Profesional);
                cmd.Parameters.AddWithValue("@PAQ_EMPRESARIAL", objDatos.Paq_Empresarial);
                cmd.Parameters.AddWithValue("@PAQ_MILLONARIO", objDatos.Paq_Millonario);
                cmd.Parameters.AddWithValue("@PAQ_IMPERIAL", objDatos.Paq_Imperial);
                // Paq_Consultor goes to @CONSULTOR and Paq_ConsultorMLM to @CONSULTOR_MLM,
                // following the unprefixed column names.
                cmd.Parameters.AddWithValue("@CONSULTOR", objDatos.Paq_Consultor);
                cmd.Parameters.AddWithValue("@CONSULTOR_MLM", objDatos.Paq_ConsultorMLM);
                cmd.Parameters.AddWithValue("@C_INTELIGENTE", objDatos.Paq_C_Inteligente);
                // Paq_Networker goes to @NETWORKER, again without the PAQ_ prefix.
                cmd.Parameters.AddWithValue("@NETWORKER", objDatos.Paq_Networker);
                cmd.Parameters.AddWithValue("@PAQ_20", objDatos.Paq_20);
                cmd.Parameters.AddWithValue("@PAQ_25", objDatos.Paq_25);
                cmd.Parameters.AddWithValue("@PAQ_30", objDatos.Paq_30);

                // Open comes only after all sixteen parameters are attached.
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "RegistroDocumentosMarketing", "USP_REGISTRO_DOCUMENTOS_MARKETING", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
        }

        public void ActualizarDocumentosMarketing(Modelos.ArchivosPDF.DocumentosMarketing objDatos)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_DOCUMENTOS_MARKETING", cn) { CommandType = CommandType.StoredProcedure };
                // objDatos.ID_DATOS must hold the ID of an existing document; a value that matches
                // nothing produces no error here.
                cmd.Parameters.AddWithValue("@ID_DATOS", objDatos.ID_DATOS);
                cmd.Parameters.AddWithValue("@NOMBRE", objDatos.Nombre);
                cmd.Parameters.AddWithValue("@ARCHIVO", objDatos.Archivo);
                cmd.Parameters.AddWithValue("@TIPO_ARCHIVO", objDatos.TipoArchivo);
                cmd.Parameters.AddWithValue("@CODIGO_CLASS", objDatos.CodigoClass);
                cmd.Parameters.AddWithValue("@PAQ_BASICO", objDatos.Paq_Basico);
                cmd.Parameters.AddWithValue("@PAQ_PROFESIONAL", objDatos.Paq_Profesional);
                cmd.Parameters.AddWithValue("@PAQ_EMPRESARIAL", objDatos.Paq_Empresarial);
                cmd.Parameters.AddWithValue("@PAQ_MILLONARIO", objDatos.Paq_Millonario);
                cmd.Parameters.AddWithValue("@PAQ_IMPERIAL", objDatos.Paq_Imperial);
                cmd.Parameters.AddWithValue("@CONSULTOR", objDatos.Paq_Consultor);
                cmd.Parameters.AddWithValue("@CONSULTOR_MLM", objDatos.Paq_ConsultorMLM);
                cmd.Parameters.AddWithValue("@C_INTELIGENTE", objDatos.Paq_C_Inteligente);
                cmd.Parameters.AddWithValue("@NETWORKER", objDatos.Paq_Networker);
                cmd.Parameters.AddWithValue("@PAQ_20", objDatos.Paq_20);
                cmd.Parameters.AddWithValue("@PAQ_25", objDatos.Paq_25);
                cmd.Parameters.AddWithValue("@PAQ_30", objDatos.Paq_30);
                cn.Open();
                // The row count is discarded.
                cmd.ExecuteNonQuery();
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ActualizarDocumentosMarketing", "USP_ACTUALIZAR_DOCUMENTOS_MARKETING", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
        }


        /// <summary>
        /// Deletes a marketing document by ID; the procedure name USP_ELIMINAR_DOCUMENTO_MARKETING
        /// is singular, unlike the other marketing procedures, and must be spelled that way here.
        /// </summary>
        public void EliminarDocumentosMarketing(int IdDatos)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ELIMINAR_DOCUMENTO_MARKETING", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@ID_DATOS", IdDatos);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "EliminarDocumentosMarketing", "USP_ELIMINAR_DOCUMENTO_MARKETING", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
        }



        /// <summary>
        /// Records one collection-file event. The caller does not supply the state; it is derived
        /// from Accion before the parameters are sent.
        /// </summary>
        public void RegistroArchivosRecaudo(Modelos.ArchivosPDF.ArchivosRecaudo objDatos)
        {
            SqlConnection cn = null;
            // Starts empty and is always replaced before it is sent.
            string estado = "";
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_ARCHIVOS_RECAUDO", cn) { CommandType = CommandType.StoredProcedure };
                // The comparison is exact and case-sensitive: Accion "SUBIDA" gives "Pendiente",
                // while "subida", an empty string, null or any other value gives "Realizado".
                estado = objDatos.Accion == "SUBIDA" ? "Pendiente" : "Realizado";
                cmd.Parameters.AddWithValue("@NOMBRE", objDatos.Nombre);
                // Fecha is a string parsed by Convert.ToDateTime with the current culture, so an
                // ambiguous day-month order depends on the server's settings; an unparsable string
                // throws FormatException and goes through the catch, and null becomes
                // DateTime.MinValue.
                cmd.Parameters.AddWithValue("@FECHA", Convert.ToDateTime(objDatos.Fecha));
                cmd.Parameters.AddWithValue("@ACCION", objDatos.Accion);
                cmd.Parameters.AddWithValue("@PAIS", objDatos.Pais);
                // The derived state goes as @ESTADO next to the caller's Accion, so both are
                // stored.
                cmd.Parameters.AddWithValue("@ESTADO", estado);
                // Banco is sent as given.
                cmd.Parameters.AddWithValue("@BANCO", objDatos.Banco);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "RegistroArchivosRecaudo", "USP_REGISTRO_ARCHIVOS_RECAUDO", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
        }

        /// <summary>
        /// Lists every collection-file record. Fecha comes back through ToString, so if FECHA is a
        /// date column its text follows the current culture's format, not necessarily the format
        /// the caller used when registering.
        /// </summary>
        public List<Modelos.ArchivosPDF.ArchivosRecaudo> ListarArchivosRecaudo()
        {
            List<Modelos.ArchivosPDF.ArchivosRecaudo> response = new List<Modelos.ArchivosPDF.ArchivosRecaudo>();
            SqlConnection cn = null;
            SqlDataReader lector = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_ARCHIVOS_RECAUDO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                lector = cmd.ExecuteReader();
                while (lector.Read())
                {
                    Modelos.ArchivosPDF.ArchivosRecaudo item = new Modelos.ArchivosPDF.ArchivosRecaudo();
                    // This model's key is ID, not ID_DATOS; Convert.ToInt32 throws on a DBNull
                    // value.
                    item.ID = Convert.ToInt32(lector["ID"]);
                    item.Nombre = lector["NOMBRE"].ToString();
                    item.Fecha = lector["FECHA"].ToString();
                    item.Accion = lector["ACCION"].ToString();
                    item.Pais = lector["PAIS"].ToString();
                    // Estado holds the stored text, such as the "Pendiente" or "Realizado" that
                    // RegistroArchivosRecaudo writes.
                    item.Estado = lector["ESTADO"].ToString();
                    item.Banco = lector["BANCO"].ToString();
                    response.Add(item);
                }
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ListarArchivosRecaudo", "USP_LISTA_ARCHIVOS_RECAUDO", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
            return response;
        }

        /// <summary>
        /// Deletes a collection-file record by ID; an unknown ID raises nothing, because the row
        /// count is ignored.
        /// </summary>
        public void EliminarArchivoRecaudo(int ID)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ELIMINAR_ARCHIVO_RECAUDO", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@ID", ID);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "EliminarArchivoRecaudo", "USP_ELIMINAR_ARCHIVO_RECAUDO", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
        }


        /// <summary>
        /// Lists logistics report entries from the RG procedure. ID is kept as a string, unlike the
        /// int IDs elsewhere in this class, so a DBNull ID becomes an empty string instead of
        /// throwing.
        /// </summary>
        public List<Modelos.Model_ReporteLogistico.Estructura> ListarReporteLogistico_RG()
        {
            List<Modelos.Model_ReporteLogistico.Estructura> response = new List<Modelos.Model_ReporteLogistico.Estructura>();
            SqlConnection cn = null;
            SqlDataReader lector = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_REPORTE_LOGISTICO_RG", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                lector = cmd.ExecuteReader();
                while (lector.Read())
                {
                    Modelos.Model_ReporteLogistico.Estructura item = new Modelos.Model_ReporteLogistico.Estructura();
                    item.ID = lector["ID"].ToString();
                    item.Nombre = lector["NOMBRE"].ToString();
                    // Fecha is text produced by ToString, formatted as described for the
                    // collection records.
                    item.Fecha = lector["FECHA"].ToString();
                    response.Add(item);
                }
            }
            catch (Exception mensaje)
            {
                // Both logistics listings are recorded under the method name
                // ListarReporteLogistico; the procedure name tells RG from PD.
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ListarReporteLogistico", "USP_LISTA_REPORTE_LOGISTICO_RG", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
            return response;
        }

        /// <summary>
        /// Same mapping as ListarReporteLogistico_RG; the two differ only in the procedure they
        /// call.
        /// </summary>
        public List<Modelos.Model_ReporteLogistico.Estructura> ListarReporteLogistico_PD()
        {
            List<Modelos.Model_ReporteLogistico.Estructura> response = new List<Modelos.Model_ReporteLogistico.Estructura>();
            SqlConnection cn = null;
            SqlDataReader lector = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_REPORTE_LOGISTICO_PD", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                lector = cmd.ExecuteReader();
                while (lector.Read())
                {
                    Modelos.Model_ReporteLogistico.Estructura item = new Modelos.Model_ReporteLogistico.Estructura();
                    item.ID = lector["ID"].ToString();
                    item.Nombre = lector["NOMBRE"].ToString();
                    item.Fecha = lector["FECHA"].ToString();
                    response.Add(item);
                }
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ListarReporteLogistico", "USP_LISTA_REPORTE_LOGISTICO_PD", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
            return response;
        }

        /// <summary>
        /// Estructura resolves to Model_ReporteLogistico.Estructura through the using static
        /// directive. Inserts one report entry with name, parsed date, user and type.
        /// </summary>
        public void RegistroReporteLogistico(Estructura objDatos)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_REPORTE_LOGISTICO", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@NOMBRE", objDatos.Nombre);
                // The same culture-dependent Convert.ToDateTime parsing applies as in
                // RegistroArchivosRecaudo: an unparsable string throws and null gives
                // DateTime.MinValue.
                cmd.Parameters.AddWithValue("@FECHA", Convert.ToDateTime(objDatos.Fecha));
                cmd.Parameters.AddWithValue("@USUARIO", objDatos.Usuario);
                // Tipo is sent as given; no value is checked here.
                cmd.Parameters.AddWithValue("@TIPO", objDatos.Tipo);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "RegistroReporteLogistico", "USP_REGISTRO_REPORTE_LOGISTICO", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
        }


        /// <summary>
        /// Lists popup images. Its column names differ from the other image listings: ID_DATOS
        /// comes from ID, Pais from NOMBREPAIS and CodPais from CODPAIS, and Estado is read as a
        /// boolean.
        /// </summary>
        public List<Modelos.ArchivosPDF.ImagenesPopup> ListarPopup()
        {
            List<Modelos.ArchivosPDF.ImagenesPopup> response = new List<Modelos.ArchivosPDF.ImagenesPopup>();
            SqlConnection cn = null;
            SqlDataReader lector = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_LISTA_IMAGENES_POPUP", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                lector = cmd.ExecuteReader();
                while (lector.Read())
                {
                    Modelos.ArchivosPDF.ImagenesPopup item = new Modelos.ArchivosPDF.ImagenesPopup();
                    // A DBNull ID throws, as in the other int conversions.
                    item.ID_DATOS = Convert.ToInt32(lector["ID"]);
                    item.Nombre = lector["NOMBRE"].ToString();
                    item.Archivo = lector["ARCHIVO"].ToString();
                    item.Pais = lector["NOMBREPAIS"].ToString();
                    item.CodPais = lector["CODPAIS"].ToString();
                    // A DBNull ESTADO throws through Convert.ToBoolean and aborts the listing.
                    item.Estado = Convert.ToBoolean(lector["ESTADO"]);
                    response.Add(item);
                }
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ListarPopup", "USP_LISTA_IMAGENES_POPUP", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
            return response;
        }

        /// <summary>
        /// Inserts a popup with name, file, country and state; no ID is sent.
        /// </summary>
        public void RegistroPopup(Modelos.ArchivosPDF.ImagenesPopup Datos)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_REGISTRO_IMAGENES_POPUP", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@NOMBRE", Datos.Nombre);
                cmd.Parameters.AddWithValue("@ARCHIVO", Datos.Archivo);
                cmd.Parameters.AddWithValue("@PAIS", Datos.Pais);
                // Estado is a bool, sent as a bit parameter.
                cmd.Parameters.AddWithValue("@ESTADO", Datos.Estado);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "RegistroPopup", "USP_REGISTRO_IMAGENES_POPUP", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
        }

        public void ActualizarPopup(Modelos.ArchivosPDF.ImagenesPopup objDatos)
        {
            SqlConnection cn = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_ACTUALIZAR_IMAGENES_POPUP", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@ID", objDatos.ID_DATOS);
                cmd.Parameters.AddWithValue("@NOMBRE", objDatos.Nombre);
                cmd.Parameters.AddWithValue("@ARCHIVO", objDatos.Archivo);
                cmd.Parameters.AddWithValue("@PAIS", objDatos.Pais);
                cmd.Parameters.AddWithValue("@ESTADO", objDatos.Estado);
                cn.Open();
                cmd.ExecuteNonQuery();
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "ActualizarPopup", "USP_ACTUALIZAR_IMAGENES_POPUP", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
        }


        /// <summary>
        /// Returns the ARCHIVO value of the last row USP_GET_POPUP_ACTIVO yields. With rows "a.png"
        /// then "b.png", the loop overwrites and returns "b.png"; with no rows the initial empty
        /// string is returned.
        /// </summary>
        public string GetPopupActivo()
        {
            String response = "";
            SqlConnection cn = null;
            SqlDataReader lector = null;
            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cmd = new SqlCommand("USP_GET_POPUP_ACTIVO", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                lector = cmd.ExecuteReader();
                while (lector.Read())
                {
                    // Each pass replaces the previous value, so only the final row counts; a
                    // DBNull ARCHIVO also yields an empty string.
                    response = lector["ARCHIVO"].ToString();
                }
            }
            catch (Exception mensaje)
            {
                Conexion.getInstance().RegistrarError("ArchivosDAO", "GetPopupActivo", "USP_GET_POPUP_ACTIVO", mensaje.Message);

                throw mensaje;
            }
            finally
            {
                cn.Close();
            }
            // Reached only when the reader finished without an exception.
            return response;
        }



    }
}
