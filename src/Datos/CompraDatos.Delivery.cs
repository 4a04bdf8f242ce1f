/*
 * Saves, updates and reads a ticket's delivery data through SQL Server stored procedures called
 * with Dapper. Each method opens its own connection from the "TiendaDb" connection string, sends
 * the ticket and any other values as named parameters, runs one procedure and closes the
 * connection, so no state is kept between calls. These methods do not call one another, so the
 * caller decides the order, such as reading a ticket's weight before writing its delivery price.
 */
using Dapper;
using Modelos;
using System;
using System.Data.SqlClient;
using System.Linq;

namespace Datos
{
    public partial class CompraDatos
    {
        /// <summary>
        /// Inserts the delivery address and recipient for a ticket by passing all ten DataDelivery
        /// fields to usp_SaveDataDeliveryTicket.
        /// </summary>
        public void SaveDataDeliveryTicket(DataDelivery dataDelivery)
        {
            // Declared outside the using block so the finally block can reach it. It stays null if
            // the connection-string lookup or the constructor throws, for example when "TiendaDb"
            // is missing from the configuration.
            SqlConnection db = null;
            try
            {
                using (db = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["TiendaDb"].ConnectionString))
                {
                    var dParams = new DynamicParameters();
                    dParams.Add("@Ticket", dataDelivery.Ticket);
                    dParams.Add("@PaisId", dataDelivery.PaisId);
                    dParams.Add("@DepartamentoId", dataDelivery.DepartamentoId);
                    dParams.Add("@ProvinciaId", dataDelivery.ProvinciaId);
                    dParams.Add("@DistritoId", dataDelivery.DistritoId);
                    dParams.Add("@Direccion", dataDelivery.Direccion);
                    // Parameter names are matched by name against the procedure's parameters, so
                    // each one must be spelled exactly as the procedure declares it.
                    dParams.Add("@Refererencia", dataDelivery.Refererencia);
                    dParams.Add("@Nombres_ApellidosDestinatario", dataDelivery.Nombres_ApellidosDestinatario);
                    dParams.Add("@DocumentoDestinatario", dataDelivery.DocumentoDestinatario);
                    dParams.Add("@CelularDestinatario", dataDelivery.CelularDestinatario);

                    // A commandTimeout of 0 lets the command wait with no time limit instead of
                    // the ADO.NET default.
                    db.Execute("[dbo].[usp_SaveDataDeliveryTicket]", dParams, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception)
            {
                // A bare throw rethrows the exception with its original stack trace, so callers
                // see the database error itself.
                throw;
            }
            finally
            {
                // Runs on success and on failure. The using block has already disposed the
                // connection by this point.
                if (db != null)
                    db.Close();
            }
        }

        /// <summary>
        /// Sends the same ten parameters as SaveDataDeliveryTicket and differs only in calling
        /// usp_UpdateDataDeliveryTicket.
        /// </summary>
        public void UpdateDataDeliveryTicket(DataDelivery dataDelivery)
        {
            SqlConnection db = null;
            try
            {
                using (db = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["TiendaDb"].ConnectionString))
                {
                    var dParams = new DynamicParameters();
                    dParams.Add("@Ticket", dataDelivery.Ticket);
                    dParams.Add("@PaisId", dataDelivery.PaisId);
                    dParams.Add("@DepartamentoId", dataDelivery.DepartamentoId);
                    dParams.Add("@ProvinciaId", dataDelivery.ProvinciaId);
                    dParams.Add("@DistritoId", dataDelivery.DistritoId);
                    dParams.Add("@Direccion", dataDelivery.Direccion);
                    dParams.Add("@Refererencia", dataDelivery.Refererencia);
                    dParams.Add("@Nombres_ApellidosDestinatario", dataDelivery.Nombres_ApellidosDestinatario);
                    dParams.Add("@DocumentoDestinatario", dataDelivery.DocumentoDestinatario);
                    dParams.Add("@CelularDestinatario", dataDelivery.CelularDestinatario);

                    db.Execute("[dbo].[usp_UpdateDataDeliveryTicket]", dParams, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (db != null)
                    db.Close();
            }
        }

        /// <summary>
        /// Returns the delivery price the procedure reports for the ticket.
        /// </summary>
        public double GetPriceDeliveryByTicket(string ticket)
        {
            double total = 0;
            SqlConnection db = null;
            try
            {
                using (db = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["TiendaDb"].ConnectionString))
                {
                    var dParams = new DynamicParameters();
                    dParams.Add("@Ticket", ticket);
                    // Only the first column of the first row is read. If the procedure returns no
                    // rows, FirstOrDefault gives 0, so a caller cannot tell "no data" apart from a
                    // price of 0.
                    total = db.Query<double>("[dbo].[usp_GetPriceDeliveryByTicket]", dParams, buffered: true, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (db != null)
                    db.Close();
            }

            return total;
        }

        /// <summary>
        /// Returns the total product weight for the ticket, read the same way as the delivery
        /// price.
        /// </summary>
        public double GetWeightProductsByTicket(string ticket)
        {
            double total = 0;
            SqlConnection db = null;
            try
            {
                using (db = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["TiendaDb"].ConnectionString))
                {
                    var dParams = new DynamicParameters();
                    dParams.Add("@Ticket", ticket);
                    // If there are no rows this yields 0, and any extra rows are ignored.
                    total = db.Query<double>("[dbo].[usp_GetWeightProductsByTicket]", dParams, buffered: true, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure).FirstOrDefault();
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (db != null)
                    db.Close();
            }

            return total;
        }

        /// <summary>
        /// Writes the given delivery amount for the ticket through usp_UpdatePriceForDelivery.
        /// </summary>
        public void UpdatePriceForDelivery(string ticket, double delivery)
        {
            SqlConnection db = null;
            try
            {
                using (db = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["TiendaDb"].ConnectionString))
                {
                    var dParams = new DynamicParameters();
                    dParams.Add("@Ticket", ticket);
                    // A C# double is sent as a SQL float, so the procedure decides any rounding to
                    // a money or decimal column.
                    dParams.Add("@Delivery", delivery);
                    db.Execute("[dbo].[usp_UpdatePriceForDelivery]", dParams, commandTimeout: 0, commandType: System.Data.CommandType.StoredProcedure);
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (db != null)
                    db.Close();
            }
        }
    }
}
