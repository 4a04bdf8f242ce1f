/*
 * Calls the stored procedure empleados through Con. It either adds an employee and reports the
 * result in a message box, or lists employees into the public reader dr. Adding opens and closes
 * the connection, but listing leaves it open so dr can be read. Later Open calls on the same Con
 * fail until it is closed.
 */
using System;
using System.Data.Odbc;
using Microsoft.VisualBasic;
using System.Data;


namespace Datos
{
    public class Dempleados
    {
        public Conexion Con;

        public OdbcDataReader dr;

        public Dempleados()
        {
           Con = new Conexion();
        }

        public bool AgregarEmpleados(string pci, int ptelefono, int pmovil, int pnumss,string pnombre, string papellido)
        {
            try
            {
                try
                {

                    OdbcCommand comando = new OdbcCommand("{call empleados (?,?,?,?,?,?,?)}", Con.cn);
                    comando.CommandType = CommandType.StoredProcedure;

                    comando.Parameters.AddWithValue("@a", 3);
                    // Values go in the procedure's positional order, not the method's: the text
                    // pci fills the second slot, then name, surname, pnumss, ptelefono and pmovil;
                    // ODBC ignores the names.
                    comando.Parameters.AddWithValue("@nro", pci);
                    comando.Parameters.AddWithValue("@nom", pnombre);
                    comando.Parameters.AddWithValue("@ape", papellido);
                    comando.Parameters.AddWithValue("@nross", pnumss);
                    comando.Parameters.AddWithValue("@tel", ptelefono);
                    comando.Parameters.AddWithValue("@cel", pmovil);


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
                // Only non-ODBC exceptions get here, such as Open on a connection that is already
                // open; the method then returns false.
                Interaction.MsgBox("ERROR EN EL PRIMER CATCH", MsgBoxStyle.OkOnly, null);
            }
            return false;
            
        }

     

        public bool dListaEmpleados()
        {
            try
            {


                OdbcCommand comando = new OdbcCommand("{call empleados (?,?,?,?,?,?,?)}", Con.cn);
                comando.CommandType = CommandType.StoredProcedure;

                // 2 is the listing selector; every other slot gets 0 so all seven markers are
                // bound.
                comando.Parameters.AddWithValue("@a", 2);
                comando.Parameters.AddWithValue("@nro", 0);
                comando.Parameters.AddWithValue("@nom", 0);
                comando.Parameters.AddWithValue("@ape", 0);
                comando.Parameters.AddWithValue("@nross", 0);
                comando.Parameters.AddWithValue("@tel", 0);
                comando.Parameters.AddWithValue("@cel", 0);


                Con.cn.Open();

                dr = comando.ExecuteReader();

                return true;


            }

            catch (Exception ex)
            {

                // Any failure gives false with no message and leaves dr as it was.
                return false;
            }
        }
    }
}
