/*
 * Fluent definition of a value list. UtilidadesListaDeValores creates it with its elements, then
 * Titulo and Columna fill in what the list form reads, each returning the same instance. Columna
 * hands a fresh column to the caller's lambda and keeps whatever it returns, so columns appear in
 * the order added.
 */
using System;
using System.Collections.Generic;

namespace Dalrazo.Rf.Lov
{
    /// <summary>
    /// Definición de una lista de valores: los elementos, el título y las columnas.
    /// </summary>
    public class ListaDeValores<T>
    {
        internal ListaDeValores(IEnumerable<T> elementos)
        {
            Elementos = elementos;
            Columnas = new List<ColumnaListaDeValores<T>>();
        }

        internal IEnumerable<T> Elementos { get; private set; }
        internal String TextoTitulo { get; private set; }
        internal List<ColumnaListaDeValores<T>> Columnas { get; private set; }

        public ListaDeValores<T> Titulo(String titulo)
        {
            TextoTitulo = titulo;
            return this;
        }

        public ListaDeValores<T> SinCampoBusqueda()
        {
            return this;
        }

        public ListaDeValores<T> Columna(Func<ColumnaListaDeValores<T>, ColumnaListaDeValores<T>> definicion)
        {
            Columnas.Add(definicion(new ColumnaListaDeValores<T>()));
            return this;
        }
    }
}
