using System;
using Dalrazo.Datos.Entidades;

namespace Dalrazo.Rf
{
    /// <summary>
    /// Order line as the RF screens show it. The quantities are fixed once built, and only
    /// DetalleUbicaciones can change afterwards.
    /// </summary>
    public class LineaPedido : ILineaPedido
    {
        public LineaPedido(Int32 numero, Articulo articulo, Almacen almacen, Cantidad cantidadPendiente, Cantidad? cantidadPendiente2,
            Cantidad cantidadPreparada, Cantidad cantidadDisponible)
        {
            Numero = numero;
            Articulo = articulo;
            Almacen = almacen;
            CantidadPendiente = cantidadPendiente;
            CantidadPendiente2 = cantidadPendiente2;
            CantidadPreparada = cantidadPreparada;
            CantidadDisponible = cantidadDisponible;
        }

        public Int32 Numero { get; private set; }

        public Articulo Articulo { get; private set; }

        public Almacen Almacen { get; private set; }

        public Cantidad CantidadPendiente { get; private set; }

        public Cantidad? CantidadPendiente2 { get; private set; }

        public Cantidad CantidadPreparada { get; private set; }

        public Cantidad CantidadDisponible { get; private set; }

        /// <summary>
        /// Not set by the constructor, so it is null until assigned.
        /// </summary>
        public DetalleUbicaciones DetalleUbicaciones { get; set; }

        public override String ToString()
        {
            // Shows only the line number.
            return Numero.ToString();
        }
    }
}
