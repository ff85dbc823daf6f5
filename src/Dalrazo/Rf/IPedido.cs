using System;
using System.Collections.Generic;

namespace Dalrazo.Rf
{
    /// <summary>
    /// Pedido que se prepara en la pantalla RF.
    /// </summary>
    public interface IPedido
    {
        String Tipo { get; }

        Int32 Numero { get; }

        IEnumerable<ILineaPedido> Lineas { get; }
    }
}
