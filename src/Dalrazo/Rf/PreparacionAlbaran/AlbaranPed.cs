/*
 * Immutable delivery note of an order, shown as one row of the note list. An entry with a null
 * Tipo stands for a new note.
 */
using System;

namespace Dalrazo.Rf.PreparacionAlbaran
{
    /// <summary>
    /// Albarán de un pedido.
    /// </summary>
    public class AlbaranPed
    {
        public AlbaranPed(String tipo, Int32 numero, String estado, DateTime fecha)
        {
            Tipo = tipo;
            Numero = numero;
            Estado = estado;
            Fecha = fecha;
        }

        public String Tipo { get; private set; }

        public Int32 Numero { get; private set; }

        public String Estado { get; private set; }

        public DateTime Fecha { get; private set; }
    }
}
