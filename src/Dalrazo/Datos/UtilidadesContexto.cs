using System;
using System.Data;
using Dalrazo.Bd.ConversionUnidades;
using Dalrazo.Datos.Entidades;

namespace Dalrazo.Datos
{
    /// <summary>
    /// Métodos de extensión del contexto.
    /// </summary>
    public static class UtilidadesContexto
    {
        /// <summary>
        /// Conversor de las cantidades del artículo en la unidad indicada a la unidad de visualización
        /// (SGA_GAUNITIP_VISUAL), sobre la transacción del contexto.
        /// </summary>
        public static IConversorUnidadesArticulo ObtenerConversor(this IContexto p_contexto, Grupo p_grupo, Articulo p_articulo, String p_gaunitip_ori, String p_paramSGA_GAUNITIP_VISUAL)
        {
            return Conversor.Obtener(p_contexto.Transaccion, p_grupo.Codigo, p_articulo.Codigo, p_gaunitip_ori, p_paramSGA_GAUNITIP_VISUAL);
        }

        public static Decimal? ObtenerCampoNumerico(this IContexto p_contexto, String p_tabla, String p_campo, params Object[] p_clave)
        {
            var valor = ObtenerCampo(p_contexto, p_tabla, p_campo, p_clave);
            return valor == null ? (Decimal?)null : Convert.ToDecimal(valor);
        }

        public static DateTime? ObtenerCampoFecha(this IContexto p_contexto, String p_tabla, String p_campo, params Object[] p_clave)
        {
            var valor = ObtenerCampo(p_contexto, p_tabla, p_campo, p_clave);
            return valor == null ? (DateTime?)null : Convert.ToDateTime(valor);
        }

        /// <summary>
        /// Lee un campo de la fila de la tabla con la clave primaria dada; null si no existe la fila
        /// o el campo está vacío.
        /// </summary>
        internal static Object ObtenerCampo(IContexto p_contexto, String p_tabla, String p_campo, params Object[] p_clave)
        {
            using (var comando = CrearComando(p_contexto, CommandType.TableDirect, p_tabla))
            {
                foreach (var valorClave in p_clave)
                {
                    var parametro = comando.CreateParameter();
                    parametro.Value = valorClave ?? DBNull.Value;
                    comando.Parameters.Add(parametro);
                }

                using (var lector = comando.ExecuteReader())
                {
                    if (!lector.Read() || lector[p_campo] is DBNull)
                        return null;
                    return lector[p_campo];
                }
            }
        }

        internal static IDbCommand CrearComando(this IContexto p_contexto, CommandType p_tipo, String p_texto)
        {
            var comando = p_contexto.Transaccion.Connection.CreateCommand();
            comando.Transaction = p_contexto.Transaccion;
            comando.CommandType = p_tipo;
            comando.CommandText = p_texto;
            return comando;
        }
    }
}
