using System;

namespace Dalrazo.Rf.Objetos
{
    /// <summary>
    /// Lista de preparación de pedidos, con líneas de tipo T.
    /// </summary>
    public class ListaPreparacion<T> where T : LineaPreparacion
    {
        public String Tipo { get; private set; }

        public Int32 Numero { get; private set; }
    }
}
