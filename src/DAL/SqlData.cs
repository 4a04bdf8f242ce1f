using System;
using System.Data;
using System.Data.SqlClient;

namespace Datos
{
    public class SqlData
    {
        //By default Timeout is 30 seconds
        private const int Timeout = 30;

        /// <summary>
        /// This function updates the command, with the defined parameters,
        /// converting null values to DBNull.Value
        /// </summary>
        /// <param name="command">The SqlCommand to which append the parameters</param>
        /// <param name="pars">The parameters to set</param>
        private static void attachParameters(SqlCommand command, SqlParameter[] pars)
        {
            // A null pars adds nothing, and null entries inside it are skipped.
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (pars != null)
            {
                foreach (SqlParameter p in pars)
                {
                    if (p != null)
                    {
                        // Null input values become DBNull.Value so the procedure receives SQL
                        // NULL. Output and return-value parameters are left null, and this change
                        // is made on the caller's own SqlParameter objects.
                        if ((p.Direction == ParameterDirection.InputOutput || p.Direction == ParameterDirection.Input) &&
                            (p.Value == null))
                        {
                            p.Value = DBNull.Value;
                        }
                        else
                        {
                            // Only DbType.String values are uppercased, through ToString, and the
                            // parameter named "@varFormulario" keeps its case. AnsiString and
                            // other types pass through unchanged.
                            if (p.DbType == DbType.String && p.Value != null && p.ParameterName != "@varFormulario")
                            {
                                p.Value = p.Value.ToString().ToUpper();
                            }
                        }
                        // A SqlParameter can belong to only one command's collection, so the same
                        // array cannot be passed to a second call while the first command still
                        // holds it.
                        command.Parameters.Add(p);
                    }
                }
            }
        }

        /// <summary>
        /// This function is for internal use only, prepares the given SqlCommand
        /// </summary>
        /// <param name="command">The command to prepare</param>
        /// <param name="connection">A valid SqlConnection, on which to execute this command</param>
        /// <param name="transaction">A valid SqlTransaction, or 'null'</param>
        /// <param name="spname">Stored procedure name</param>
        /// <param name="pars">An array of SqlParameters to be associated with the command or 'null' if no parameters are required</param>
        private static void prepareCommand(SqlCommand command, SqlConnection connection, SqlTransaction transaction,
            string spname, int timeout, params SqlParameter[] pars)
        {
            command.Connection = connection;
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = spname;
            // A timeout of 0 waits with no limit, and a negative value throws.
            command.CommandTimeout = timeout;

            if (transaction != null)
            {
                // The transaction must belong to the connection assigned above; every caller
                // passes transaction.Connection.
                command.Transaction = transaction;
            }
            if (pars != null)
            {
                attachParameters(command, pars);
            }
        }

        /// <summary>
        /// Execute a stored procedure via a SqlCommand, and returns a resultset
        /// </summary>
        public static SqlDataReader Reader(string connectionString, string spname)
        {
            return Reader(connectionString, spname, SqlData.Timeout, null);
        }

        public static SqlDataReader Reader(string connectionString, string spname, params SqlParameter[] pars)
        {
            return Reader(connectionString, spname, SqlData.Timeout, pars);
        }

        /// <summary>
        /// Execute a stored procedure via a SqlCommand, and returns a resultset
        /// </summary>
        /// <param name="connectionString">The connection to be used</param>
        /// <param name="spname">Stored procedure name</param>
        /// <param name="timeout">The timeout</param>
        /// <param name="pars">An array of SqlParameters to be associated with the command or 'null' if no parameters are required</param>
        /// <returns>A SqlDataReader object</returns>
        public static SqlDataReader Reader(string connectionString, string spname, int timeout, params SqlParameter[] pars)
        {
            SqlConnection conn = new SqlConnection(connectionString);
            SqlCommand cmd = new SqlCommand();

            prepareCommand(cmd, conn, (SqlTransaction)null, spname, timeout, pars);
            try
            {
                conn.Open();
                // CloseConnection ties the connection to the reader: disposing the reader closes
                // it, so the caller must always dispose the reader. SingleResult exposes only the
                // first result set.
                return cmd.ExecuteReader(CommandBehavior.CloseConnection|CommandBehavior.SingleResult);
            }
            catch
            {
                // No reader owns the connection yet when Open or ExecuteReader fails, so it is
                // closed here before rethrowing.
                if (conn.State != ConnectionState.Closed) conn.Close();
                throw;
            }
        }



        public static DataTable ReaderQuery(string connectionString, string query)
        {
            DataSet ds = new DataSet();

            SqlConnection myConnection;

            using (myConnection = new SqlConnection(connectionString))
            {
                myConnection.Open();

                // The query runs as plain text with no parameters and the default 30-second
                // timeout.
                SqlCommand myCommand = new SqlCommand(query, myConnection);
                SqlDataAdapter myAdapter = new SqlDataAdapter(myCommand);

                // Further result sets get the names "dtPromocion1", "dtPromocion2" and so on, so
                // only the first one is returned. The table stays usable after the connection is
                // disposed.
                myAdapter.Fill(ds, "dtPromocion");
            }
            return ds.Tables["dtPromocion"];
        }



        public static DataTable GetData(string strProcedimiento, string connectionString, SqlParameter[] pars)
        {
            var dtResultado = new DataTable();

            using (var cnn = new SqlConnection(connectionString))
            {
                try
                {
                    cnn.Open();
                    var da = new SqlDataAdapter(strProcedimiento, cnn);
                    da.SelectCommand.CommandType = CommandType.StoredProcedure;
                    if (pars != null)
                    {
                        foreach (SqlParameter p in pars)
                        {
                            // Unlike attachParameters, a null entry here throws and strings keep
                            // their case. Null input values still become DBNull.Value.
                            if ((p.Direction == ParameterDirection.InputOutput || p.Direction == ParameterDirection.Input) &&
                                (p.Value == null))
                            {
                                p.Value = DBNull.Value;
                            }
                            da.SelectCommand.Parameters.Add(p);
                        }
                    }
                    // The adapter's default command timeout of 30 seconds applies here, not a
                    // caller-supplied value.
                    da.Fill(dtResultado);
                }
                catch (Exception)
                {
                    // Rethrowing with throw keeps the original stack trace, and the using block
                    // still disposes the connection.
                    throw;
                }
            }

            return dtResultado;
        }

        /// <summary>
        /// Execute a stored procedure via a SqlCommand, and returns a resultset
        /// </summary>
        /// <param name="connectionString">The connection to be used</param>
        /// <param name="spname">Stored procedure name</param>
        /// <param name="pars">An array of SqlParameters to be associated with the command or 'null' if no parameters are required</param>
        /// <returns>A SqlDataReader object</returns>
        public static SqlDataReader ReaderMultiple(string connectionString, string spname, params SqlParameter[] pars)
        {
            return ReaderMultiple(connectionString, spname, SqlData.Timeout, pars);
        }

        /// <summary>
        /// Execute a stored procedure via a SqlCommand, and returns a resultset
        /// </summary>
        /// <param name="connectionString">The connection to be used</param>
        /// <param name="spname">Stored procedure name</param>
        /// <param name="timeout">The timeout</param>
        /// <param name="pars">An array of SqlParameters to be associated with the command or 'null' if no parameters are required</param>
        /// <returns>A SqlDataReader object</returns>
        public static SqlDataReader ReaderMultiple(string connectionString, string spname, int timeout, params SqlParameter[] pars)
        {
            SqlConnection conn = new SqlConnection(connectionString);
            SqlCommand cmd = new SqlCommand();

            prepareCommand(cmd, conn, (SqlTransaction)null, spname, timeout, pars);
            try
            {
                conn.Open();
                // SingleResult is left out so the caller can move through every result set with
                // NextResult. Disposing the reader still closes the connection.
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                if (conn.State != ConnectionState.Closed) conn.Close();
                throw;
            }
        }

        /// <summary>
        /// Execute a stored procedure via a SqlCommand, inside a transaction, and returns a resultset
        /// </summary>
        public static SqlDataReader Reader(SqlTransaction transaction, string spname, params SqlParameter[] pars)
        {
            return Reader(transaction, spname, SqlData.Timeout, pars);
        }

        /// <summary>
        /// Execute a stored procedure via a SqlCommand, inside a transaction, and returns a resultset
        /// </summary>
        /// <param name="transaction">The transaction to be used</param>
        /// <param name="spname">Stored procedure name</param>
        /// <param name="timeout">The timeout</param>
        /// <param name="pars">An array of SqlParameters to be associated with the command or 'null' if no parameters are required</param>
        /// <returns>A SqlDataReader object</returns>
        public static SqlDataReader Reader(SqlTransaction transaction, string spname, int timeout, params SqlParameter[] pars)
        {
            if (transaction == null) throw new ArgumentNullException("transaction");
            // After Commit or Rollback the transaction's Connection is null, so a finished
            // transaction is rejected here.
            if (transaction.Connection == null) throw new ArgumentException
                 ("The transaction was rollbacked or commited, please provide an open transaction.", "transaction");

            SqlCommand cmd = new SqlCommand();
            prepareCommand(cmd, transaction.Connection, transaction, spname, timeout, pars);
            // The connection belongs to the transaction's owner, so CloseConnection is not used.
            // The caller must close this reader before running other commands on that connection
            // or ending the transaction.
            return cmd.ExecuteReader(CommandBehavior.SingleResult);
        }



        /// <summary>
        /// Execute a stored procedure via a SqlCommand, and returns the first colum of the first row in the resultset
        /// </summary>
        public static Object Scalar(string connectionString, string spname)
        {
            return Scalar(connectionString, spname, SqlData.Timeout, null);
        }

        public static Object Scalar(string connection, string spname, params SqlParameter[] pars)
        {
            return Scalar(connection, spname, SqlData.Timeout, pars);
        }

        /// <summary>
        /// Execute a stored procedure via a SqlCommand, and returns the first colum of the first row in the resultset
        /// </summary>
        /// <param name="connectionString">The connection to be used</param>
        /// <param name="spname">Stored procedure name</param>
        /// <param name="timeout">The timeout</param>
        /// <param name="pars">An array of SqlParameters to be associated with the command or 'null' if no parameters are required</param>
        /// <returns>The first column of the first row</returns>
        public static Object Scalar(string connectionString, string spname, int timeout, params SqlParameter[] pars)
        {
            SqlConnection conn = new SqlConnection(connectionString);
            SqlCommand cmd = new SqlCommand();

            prepareCommand(cmd, conn, (SqlTransaction)null, spname, timeout, pars);
            try
            {
                conn.Open();
                // This is null when the procedure returns no rows, and DBNull.Value when the first
                // cell is SQL NULL.
                Object ret = cmd.ExecuteScalar();
                // The connection is not inside a using block, so it is closed explicitly on
                // success and in the catch on failure.
                conn.Close();
                return ret;
            }
            catch
            {
                if (conn.State != ConnectionState.Closed) conn.Close();
                throw;
            }
        }

        /// <summary>
        /// Execute a stored procedure via a SqlCommand, inside a transaction and returns the first
        /// colum of the first row in the resultset
        /// </summary>
        public static Object Scalar(SqlTransaction transaction, string spname, params SqlParameter[] pars)
        {
            return Scalar(transaction, spname, SqlData.Timeout, pars);
        }

        /// <summary>
        /// Execute a stored procedure via a SqlCommand, inside a transaction and returns the first
        /// colum of the first row in the resultset
        /// </summary>
        /// <param name="transaction">The transaction to be used</param>
        /// <param name="spname">Stored procedure name</param>
        /// <param name="timeout">The timeout</param>
        /// <param name="pars">An array of SqlParameters to be associated with the command or 'null' if no parameters are required</param>
        /// <returns>The first column of the first row</returns>
        public static Object Scalar(SqlTransaction transaction, string spname, int timeout, params SqlParameter[] pars)
        {
            if (transaction == null)
            {
                throw new ArgumentNullException("transaction");
            }
            if (transaction.Connection == null)
            {
                throw new ArgumentException("The transaction was rollbacked or commited, please provide an open transaction.", "transaction");
            }

            SqlCommand cmd = new SqlCommand();
            prepareCommand(cmd, transaction.Connection, transaction, spname, timeout, pars);

            // The transaction's connection stays open for further commands, so it is not closed
            // here.
            Object ret = cmd.ExecuteScalar();

            return ret;
        }

        /// <summary>
        /// Execute a stored procedure via a SqlCommand and returns the number of affected rows
        /// </summary>
        public static int NonQuery(string connectionString, string spname)
        {
            return NonQuery(connectionString, spname, SqlData.Timeout, null);
        }

        public static int NonQuery(string connectionString, string spname, params SqlParameter[] pars)
        {
            return NonQuery(connectionString, spname, SqlData.Timeout, pars);
        }

        /// <summary>
        /// Execute a stored procedure via a SqlCommand and returns the number of affected rows
        /// </summary>
        /// <param name="connectionString">The connection string to be used</param>
        /// <param name="spname">Stored procedure name</param>
        /// <param name="timeout">The timeout</param>
        /// <param name="pars">An array of SqlParameters to be associated with the command or 'null' if no parameters are required</param>
        public static int NonQuery (string connectionString, string spname, int timeout, params SqlParameter[] pars)
        {
            SqlConnection conn = new SqlConnection(connectionString);
            SqlCommand cmd = new SqlCommand();

            prepareCommand(cmd, conn, (SqlTransaction)null, spname, timeout, pars);
            try
            {
                conn.Open();
                // This is the total of rows affected, or -1 when the procedure runs with SET
                // NOCOUNT ON.
                int ret = Convert.ToInt32(cmd.ExecuteNonQuery());
                conn.Close();
                return ret;
            }
            catch
            {
                if (conn.State != ConnectionState.Closed) conn.Close();
                throw;
            }
        }

        /// <summary>
        /// Execute a stored procedure via a SqlCommand, within a transaction, and returns the number of affected rows
        /// </summary>
        public static int NonQuery(SqlTransaction tran, string spname, params SqlParameter[] pars)
        {
            return NonQuery(tran, spname, SqlData.Timeout, pars);
        }

        /// <summary>
        /// Execute a stored procedure via a SqlCommand, within a transaction, and returns the number of affected rows
        /// </summary>
        /// <param name="transaction">The transaction to be used</param>
        /// <param name="spname">Stored procedure name</param>
        /// <param name="timeout">The timeout</param>
        /// <param name="pars">An array of SqlParameters to be associated with the command or 'null' if no parameters are required</param>
        public static int NonQuery(SqlTransaction transaction, string spname, int timeout, params SqlParameter[] pars)
        {
            if (transaction == null)
            {
                throw new ArgumentNullException("transaction");
            }
            if (transaction.Connection == null)
            {
                throw new ArgumentException("The transaction was rollbacked or commited, please provide an open transaction.", "transaction");
            }

            SqlCommand cmd = new SqlCommand();
            prepareCommand(cmd, transaction.Connection, transaction, spname, timeout, pars);

            int ret = Convert.ToInt32(cmd.ExecuteNonQuery());

            return ret;
        }
    }
}
