/*
 * Calls the stored procedure platos through Con. It either adds a dish with its price, name and
 * type and reports the outcome in a message box, or lists dishes into the public reader dr. The
 * add opens and closes the connection around its call. The listing leaves it open so dr can be
 * read, and Con must be closed before either method opens it again.
 */
using System;
using System.Data.Odbc;
using Microsoft.VisualBasic;
using System.Data;


namespace Datos
{
    public class Dplatos
    {
        public Conexion Con;//conexion

        public OdbcDataReader dr;// variable que guarda los resultados de la consulta

        public Dplatos()
        {
           Con = new Conexion();
        }
        //INSERT
        public bool AgregarPlatos(int pPrePlato, String pNomPLato, String pTipo)
        {
            try
            {
                try
                {

                    OdbcCommand comando = new OdbcCommand("{call platos (?,?,?,?,?)}", Con.cn);
                    comando.CommandType = CommandType.StoredProcedure;

                    // ODBC matches these to the five ? markers by order: selector 3, then 0 for
                    // the number, then price, name and type, which differs from the method's
                    // parameter order.
                    comando.Parameters.AddWithValue("@a", 3);
                    comando.Parameters.AddWithValue("@nro", 0);
                    comando.Parameters.AddWithValue("@pre", pPrePlato);
                    comando.Parameters.AddWithValue("@b", pNomPLato);
                    comando.Parameters.AddWithValue("@tip", pTipo);

                    Con.cn.Open();

                    comando.ExecuteNonQuery();
                    Interaction.MsgBox("AGREGADO CORRECTAMENTE", MsgBoxStyle.OkOnly, null);
                    return true;

                }

                catch (OdbcException ex)
                {


                    Interaction.MsgBox(ex.Message, MsgBoxStyle.OkOnly, null);
                    return false;
                }
                finally
                {
                    Con.cn.Close();
                }
            }
            catch (Exception ex)
            {
                // Non-ODBC exceptions end here, such as Open on a connection still open from a
                // listing; the finally has already closed the connection.
                Interaction.MsgBox("ERROR EN EL PRIMER CATCH", MsgBoxStyle.OkOnly, null);
            }
            return false;
            
        }
        //SELECT
        public bool dListaPlatos()
        {
            try
            {


                OdbcCommand comando = new OdbcCommand("{call platos (?,?,?,?,?)}", Con.cn);
                comando.CommandType = CommandType.StoredProcedure;

                comando.Parameters.AddWithValue("@a", 2);
                comando.Parameters.AddWithValue("@nro", 0);
                comando.Parameters.AddWithValue("@pre",0);
                comando.Parameters.AddWithValue("@b", 0);
                comando.Parameters.AddWithValue("@tip", 0);

                Con.cn.Open();

                dr = comando.ExecuteReader();

                return true;


            }

            catch (Exception ex)
            {

                return false;
            }
        }
    }
}
