/*
 * Loads a sales order for the RF screens inside one connector call. Obtener first checks that the
 * order header exists and returns null if it does not. It then reads the visual-unit parameter
 * once and maps each line row to a LineaPedidoVenta. The pending, prepared and available
 * quantities are wrapped with a converter from the article's first unit to that visual unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrazo.Datos;
using Dalrazo.Datos.Entidades;

namespace Dalrazo.Rf.Expedicion
{
    /// <summary>
    /// Pedido de venta con sus líneas.
    /// </summary>
    public class PedidoVenta : IPedido
    {
        private PedidoVenta(String tipo, Int32 numero, LineaPedidoVenta[] lineas)
        {
            Tipo = tipo;
            Numero = numero;
            Lineas = lineas;
        }

        public String Tipo { get; private set; }

        public Int32 Numero { get; private set; }

        public IEnumerable<ILineaPedido> Lineas { get; private set; }

        /// <summary>
        /// El pedido con sus líneas, cantidades en la unidad de SGA_GAUNITIP_VISUAL; null si no
        /// existe.
        /// </summary>
        public static PedidoVenta Obtener(IConector p_conector, IEmpresa p_empresa, String p_tipo, Int32 p_numero)
        {
            return p_conector.Ejecutar(contexto =>
            {
                // Only whether the header field comes back null matters here. A missing order
                // stops at this point with null.
                if (contexto.ObtenerCampoNumerico("GGPEDCAB", "GGCLIPR_COD", p_empresa.Grupo.Codigo, p_empresa.Codigo, "V", p_tipo, p_numero) == null)
                    return null;

                // The parameter defaults to UNI1 and is read once, then used for every line's
                // converter.
                var unidadVisual = contexto.ObtenerParametroDalrazo("SGA_GAUNITIP_VISUAL", p_empresa, "UNI1").Valor;
                // ToArray runs the Select while the context is still open. A lazy sequence would
                // otherwise query through the context after Ejecutar has returned.
                var lineas = contexto.Rf_sga_pkg.DAME_LINEAS_PEDIDO(p_empresa.Grupo.Codigo, p_empresa.Codigo, "V", p_tipo, p_numero).Select(r =>
                {
                    var articulo = new Articulo(r.GAART_COD, r.DESCRIP, r.GAUNITIP_COD_UNI1, r.GAUNITIP_COD_UNI2);
                    var conversor = contexto.ObtenerConversor(p_empresa.Grupo, articulo, articulo.PrimeraUnidad, unidadVisual);
                    // Null first-unit quantities count as 0, so an empty row shows 0 pending, 0
                    // prepared and 0 available.
                    return new LineaPedidoVenta(r.N_LIN, articulo, new Almacen(r.GALMACEN_COD),
                                                new Cantidad(r.C_PEND1 ?? 0, conversor),
                                                (Cantidad?)r.C_PEND2,
                                                new Cantidad(r.C_PREP1 ?? 0, conversor),
                                                new Cantidad(r.C_DISPO1 ?? 0, conversor));
                }).ToArray();

                return new PedidoVenta(p_tipo, p_numero, lineas);
            });
        }

        /// <summary>
        /// Gives type and number joined by a dash: type X with number 120 gives "X-120".
        /// </summary>
        public override String ToString()
        {
            return String.Format("{0}-{1}", Tipo, Numero);
        }
    }
}
