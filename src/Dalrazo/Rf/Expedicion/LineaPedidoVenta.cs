/*
 * Sales-order line that adds nothing to LineaPedido and passes every value to its constructor
 * unchanged. PedidoVenta builds these from the rows it reads.
 */
using System;
using Dalrazo.Datos.Entidades;

namespace Dalrazo.Rf.Expedicion
{
    /// <summary>
    /// Línea de un pedido de venta.
    /// </summary>
    public class LineaPedidoVenta : LineaPedido
    {
        public LineaPedidoVenta(Int32 numero, Articulo articulo, Almacen almacen, Cantidad cantidadPendiente, Cantidad? cantidadPendiente2,
            Cantidad cantidadPreparada, Cantidad cantidadDisponible)
            : base(numero, articulo, almacen, cantidadPendiente, cantidadPendiente2, cantidadPreparada, cantidadDisponible)
        {
        }
    }
}
