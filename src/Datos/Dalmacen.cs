/*
 * Calls the stored procedure almacen through the connection in Con. It either adds a record and
 * reports the result in a message box, or lists records into the public reader dr. Adding opens
 * and closes the connection itself, while listing leaves it open so dr stays readable.
 */
using System;
using System.Data.Odbc;
using Microsoft.VisualBasic;
using System.Data;


namespace Datos
{
    public class Dalmacen
    {
        public Conexion Con;

        public OdbcDataReader dr;

        public Dalmacen()
        {
           Con = new Conexion();
        }

        public bool AgregarAlmacen(String pNomAlmacen, String pDescAlmacen)
        {
            try
            {
                try
                {

                    OdbcCommand comando = new OdbcCommand("{call almacen (?,?,?,?)}", Con.cn);
                    comando.CommandType = CommandType.StoredProcedure;

                    // ODBC binds the ? markers by position, so this Add order decides each slot,
                    // whatever the names say; 3 is the selector this adding method passes, and 0
                    // fills the unused number.
                    comando.Parameters.AddWithValue("@a", 3);
                    comando.Parameters.AddWithValue("@nro", 0);
                    comando.Parameters.AddWithValue("@b", pNomAlmacen);
                    comando.Parameters.AddWithValue("@c", pDescAlmacen);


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
                // Reached by non-ODBC errors, such as Open failing on a connection that a listing
                // left open; the finally above has already closed it, and false is returned.
                Interaction.MsgBox("ERROR EN EL PRIMER CATCH", MsgBoxStyle.OkOnly, null);
            }
            return false;
            
        }

     

        public bool dListaAlmacen()
        {
            try
            {


                OdbcCommand comando = new OdbcCommand("{call almacen (?,?,?,?)}", Con.cn);
                comando.CommandType = CommandType.StoredProcedure;

                comando.Parameters.AddWithValue("@a", 2);
                comando.Parameters.AddWithValue("@nro", 0);
                comando.Parameters.AddWithValue("@b", 0);
                comando.Parameters.AddWithValue("@c", 0);


                Con.cn.Open();

                // Con.cn stays open so the reader can be used; any further Open on it throws until
                // it is closed.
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
