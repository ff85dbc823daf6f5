/*
 * Calls the database function named in the Nombre attribute: DESCRIP builds a typed delegate from
 * the transaction's connection, invokes it with a code and rethrows any failure as a
 * DalrazoException tagged with that name.
 */
using System;
using System.Data;
using Dalrazo.Bd40;
using Dalrazo.Bd40.Funciones;

// ReSharper disable InconsistentNaming
namespace Dalrazo.Sga.Expedicion.Bd
{
    public static class Ggmenvio_pkg
    {
        [Nombre("GGMENVIO_PKG.DESCRIP")]
        [return: VARCHAR2(4000)]
        public delegate string __DESCRIP(IDbTransaction p_transaccion, [VARCHAR2(4)]string p_ggmenvio_cod);

        public static string DESCRIP(IDbTransaction p_transaccion, string p_ggmenvio_cod)
        {
            var conexion = p_transaccion.Connection;
            __DESCRIP funcion;
            try
            {
                // Creating the delegate and invoking it fail separately, but both map to the same
                // exception, keeping only the original message.
                funcion = Funcion.Crear<__DESCRIP>(conexion, null);
            }
            catch (Exception ex)
            {
                throw new DalrazoException(ex.Message, "GGMENVIO_PKG.DESCRIP");
            }
            try
            {
                // The transaction goes along with the code, so the call runs inside it.
                return funcion.Invoke(p_transaccion, p_ggmenvio_cod);
            }
            catch (Exception ex)
            {
                throw new DalrazoException(ex.Message, "GGMENVIO_PKG.DESCRIP");
            }
        }
    }
} // Dalrazo.Sga.Expedicion.Bd
