using System;
using System.Data.Odbc;
using System.Data;

namespace Datos
{
    public class Dingdepla
    {
        public Conexion Con;//conexion

        /// <summary>
        /// Holds the reader from the last successful call; the connection stays open so the caller
        /// can read rows from it.
        /// </summary>
        public OdbcDataReader dr;// variable que guarda los resultados de la consulta

        public Dingdepla()
        {
          Con = new Conexion();
        }
   
        //SELECT
        public bool dListaIngreDePlato()
        {
            try
            {


                OdbcCommand comando = new OdbcCommand("{call ingredeplato (?)}", Con.cn);
                comando.CommandType = CommandType.StoredProcedure;

                // ODBC binds the ? placeholders by position, so this single value is the
                // procedure's only argument.
                comando.Parameters.AddWithValue("@a", 1);

                Con.cn.Open();

                dr = comando.ExecuteReader();

                return true;


            }

            catch (Exception ex)
            {

                // Any failure returns false and leaves dr unchanged.
                return false;
            }
        }
    }
}
