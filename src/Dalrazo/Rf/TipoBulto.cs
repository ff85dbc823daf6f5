/*
 * Immutable pair of a package type's code and description, set only in the constructor and
 * read-only afterward.
 */
using System;

namespace Dalrazo.Rf
{
    /// <summary>
    /// Tipo de bulto (palé, caja...).
    /// </summary>
    public class TipoBulto
    {
        public TipoBulto(String codigo, String descripcion)
        {
            Codigo = codigo;
            Descripcion = descripcion;
        }

        public String Codigo { get; private set; }

        public String Descripcion { get; private set; }
    }
}
