using System;

namespace Dalrazo.Rf.Objetos
{
    /// <summary>
    /// Línea de una lista de preparación.
    /// </summary>
    public class LineaPreparacion
    {
        public Int32 Numero { get; private set; }
    }
}
