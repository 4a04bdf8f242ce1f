/*
 * Calls the stored procedure ingredientes through Con. It either adds an ingredient by name and
 * reports the result in a message box, or lists rows into dr. The add opens and closes the
 * connection, while the listing leaves it open for reading dr, so it must be closed before Con is
 * opened again.
 */
using System;
using System.Data.Odbc;
using Microsoft.VisualBasic;
using System.Data;
using System.Data.SqlClient;

namespace Datos
{
    public class Dingredientes
    {
        public Conexion Con;//conexion

        public OdbcDataReader dr;// variable que guarda los resultados de la consulta

        public Dingredientes()
        {
           Con = new Conexion();
        }
        //INSERT
        public bool AgregarIngredientes(String pnombreingre)
        {
            try
            {
                try
                {

                    OdbcCommand comando = new OdbcCommand("{call ingredientes (?,?,?)}", Con.cn);
                    comando.CommandType = CommandType.StoredProcedure;

                    // These are bound by position to the three ? markers: 3 is this method's
                    // selector, 0 fills the number slot, and the name goes last.
                    comando.Parameters.AddWithValue("@a", 3);
                    comando.Parameters.AddWithValue("@nro", 0);
                    comando.Parameters.AddWithValue("@b", pnombreingre);
        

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
                // Catches what the inner handler lets through, such as Open failing because a
                // listing left the connection open; false is returned below.
                Interaction.MsgBox("ERROR EN EL PRIMER CATCH", MsgBoxStyle.OkOnly, null);
            }
            return false;
            
        }
      //SELECT
        public bool dListaIngredientes()
        {
            try
            {


                OdbcCommand comando = new OdbcCommand("{call ingredientes (?,?,?)}", Con.cn);
                comando.CommandType = CommandType.StoredProcedure;

                comando.Parameters.AddWithValue("@a", 2);
                comando.Parameters.AddWithValue("@nro", 0);
                comando.Parameters.AddWithValue("@b", 0);


                Con.cn.Open();

                // No close follows, since dr reads through this open connection.
                dr = comando.ExecuteReader();

                return true;


            }

            catch (Exception ex)
            {

                // Failures return false silently.
                return false;
            }
        }

   

    }
}
