/*
 * Describes one value-list column through chained calls, each returning the same instance.
 * FormularioListaDeValores reads the internal properties to build the grid column and to format
 * every cell.
 */
using System;

namespace Dalrazo.Rf.Lov
{
    /// <summary>
    /// Columna de una lista de valores, definida encadenando sus métodos.
    /// </summary>
    public class ColumnaListaDeValores<T>
    {
        internal Func<T, Object> Valor { get; private set; }
        internal String Cabecera { get; private set; }
        /// <summary>
        /// Width in pixels before the list form widens it; it stays 60 if Ancho is never called.
        /// </summary>
        internal Int32 AnchoPixeles { get; private set; } = 60;
        internal AlineacionColumna AlineacionValor { get; private set; }

        public ColumnaListaDeValores<T> Selector(Func<T, Object> selector)
        {
            Valor = selector;
            return this;
        }

        public ColumnaListaDeValores<T> Titulo(String titulo)
        {
            Cabecera = titulo;
            return this;
        }

        public ColumnaListaDeValores<T> Ancho(Int32 ancho, UnidadAncho unidad)
        {
            AnchoPixeles = ancho;
            return this;
        }

        public ColumnaListaDeValores<T> Alineacion(AlineacionColumna alineacion)
        {
            AlineacionValor = alineacion;
            return this;
        }
    }
}
