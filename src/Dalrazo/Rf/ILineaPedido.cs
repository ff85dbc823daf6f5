using System;
using Dalrazo.Datos.Entidades;

namespace Dalrazo.Rf
{
    /// <summary>
    /// Línea de un pedido, con sus cantidades en la unidad de visualización.
    /// </summary>
    public interface ILineaPedido
    {
        Int32 Numero { get; }

        Articulo Articulo { get; }

        Almacen Almacen { get; }

        Cantidad CantidadPendiente { get; }

        Cantidad? CantidadPendiente2 { get; }

        Cantidad CantidadPreparada { get; }

        Cantidad CantidadDisponible { get; }

        DetalleUbicaciones DetalleUbicaciones { get; }
    }
}
