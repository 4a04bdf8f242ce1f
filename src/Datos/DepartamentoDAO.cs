/*
 * Reads department lists from SQL Server stored procedures and maps each row to a Departamento.
 * One lazily created DepartamentoDAO is shared through getInstance. Each of its three methods
 * takes a new connection from Conexion.getInstance().Conectar(), opens it, reads every row and
 * closes it in finally. On failure each method logs the class, method, procedure name and message
 * through RegistrarError and then rethrows, so callers receive the exception rather than a partial
 * list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Modelos;

namespace Datos
{
    public class DepartamentoDAO
    {
        private static DepartamentoDAO daoDepartamento;

        /// <summary>
        /// Private, so instances come only from getInstance.
        /// </summary>
        private DepartamentoDAO()
        {
        }

        public static DepartamentoDAO getInstance()
        {
            if (daoDepartamento == null) daoDepartamento = new DepartamentoDAO();

            return daoDepartamento;
        }

        public List<Departamento> ListaDepartamento(string pais)
        {
            //declaramos la conexion
            SqlConnection cn = null;
            SqlDataReader dr = null;

            //declaramos la lista de departamentos
            List<Departamento> ListaDepartamento = new List<Departamento>();

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cd = new SqlCommand("USP_LISTADODEPARTAMENTO", cn);
                cd.CommandType = CommandType.StoredProcedure;
                cd.Parameters.AddWithValue("@PAIS", pais);
                cn.Open();
                dr = cd.ExecuteReader();
                while(dr.Read())
                {
                    Departamento departamento = new Departamento();
                    // A column missing from the result raises IndexOutOfRangeException, which is
                    // logged and rethrown below.
                    departamento.Codigo = dr["Codigo"].ToString();
                    departamento.Nombre = dr["Nombre"].ToString();
                    ListaDepartamento.Add(departamento);
                }
            }
            catch (Exception e)
            {
                //Registrar el error
                Conexion.getInstance().RegistrarError("DepartamentoDAO", "ListaDepartamento", "USP_LISTADODEPARTAMENTO", e.Message);
                throw e;
            }
            finally
            {
                //cerramos la conexion
                cn.Close();
            }

            return ListaDepartamento;
        }

        /// <summary>
        /// Returns the departments from USP_GETDEPARTAMENTO with no parameter, and unlike the other
        /// two methods it also fills CodigoPais.
        /// </summary>
        public List<Departamento> GetDepartamento()
        {
            //declaramos la conexion
            SqlConnection cn = null;
            SqlDataReader dr = null;

            //declaramos la lista de departamentos
            List<Departamento> ListaDepartamento = new List<Departamento>();

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cd = new SqlCommand("USP_GETDEPARTAMENTO", cn);
                cd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                // The reader itself is never closed; closing cn in finally is what ends it.
                dr = cd.ExecuteReader();
                while (dr.Read())
                {
                    Departamento departamento = new Departamento();
                    departamento.Codigo = dr["Codigo"].ToString();
                    departamento.CodigoPais = dr["CodigoPais"].ToString();
                    departamento.Nombre = dr["Nombre"].ToString();
                    ListaDepartamento.Add(departamento);
                }
            }
            catch (Exception e)
            {
                //Registrar el error
                Conexion.getInstance().RegistrarError("DepartamentoDAO", "GetDepartamento", "USP_GETDEPARTAMENTO", e.Message);
                throw e;
            }
            finally
            {
                //cerramos la conexion
                cn.Close();
            }

            return ListaDepartamento;
        }

        
        public List<Departamento> ListaDepartamento_YW(string pais)
        {
            //declaramos la conexion
            SqlConnection cn = null;
            SqlDataReader dr = null;

            //declaramos la lista de departamentos
            List<Departamento> ListaDepartamento = new List<Departamento>();

            try
            {
                cn = Conexion.getInstance().Conectar();
                SqlCommand cd = new SqlCommand("USP_LISTA_DEPARTAMENTO_YW", cn);
                cd.CommandType = CommandType.StoredProcedure;
                cd.Parameters.AddWithValue("@PAIS", pais);
                cn.Open();
                dr = cd.ExecuteReader();
                while (dr.Read())
                {
                    Departamento departamento = new Departamento();
                    departamento.Codigo = dr["Codigo"].ToString();
                    departamento.Nombre = dr["Nombre"].ToString();
                    ListaDepartamento.Add(departamento);
                }
            }
            catch (Exception e)
            {
                //Registrar el error
                Conexion.getInstance().RegistrarError("DepartamentoDAO", "ListaDepartamento_YW", "USP_LISTA_DEPARTAMENTO_YW", e.Message);
                // The finally block still closes the connection before this rethrown exception
                // reaches the caller.
                throw e;
            }
            finally
            {
                //cerramos la conexion
                cn.Close();
            }

            return ListaDepartamento;
        }
    }
}
